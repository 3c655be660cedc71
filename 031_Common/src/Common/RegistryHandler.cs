using System;
using System.Globalization; // CultureInfo
using System.IO;
using System.Windows.Forms; // MessageBox
using Microsoft.Win32;

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{
	/// <summary>
	///  Registry related functionality
	/// </summary>
	public class RegistryHandler
	{
        // What paths do we need from the registry? The Install path is needed when reading the PDP version text file
        public enum KeySelector { Install, Config, Export, Archive, EngineerProject = Config, PDPInstallPath = Install, InstallationPath = Install, GeConfig = Archive }; 

        // These strings are defined in the installer, so they should never really need to be touched.
		private const string swkey	= "SOFTWARE";
		private const string sikey  = "Siemens";
		private const string sgkey  = "SIGUARD PDP";
		private const string ipval	= "InstallPath";
		private const string cpval	= "ConfigPath";
		private const string epval	= "ExportPath";
		private const string apval  = "ArchivePath";

		/// <summary>
		/// Method that gets us a specific path
		/// </summary>
		/// <param name="ks">KeyValue enum</param>
		/// <returns>returns path as string, empty on error</returns>
		public static string getPath (KeySelector ks)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;

			// the return value
			string returnkey = @"C:\SIGUARD\"; // should never use this...

			// initialize the key for the Application area
			RegistryKey sigkey = openSIGUARDKey();
			
			// If the key is missing, openSIGUARDKey has already shown its dialog and returned
			// null, and each case yields its default path.
			try
			{
				// Aliases share values with the base members, so EngineerProject, PDPInstallPath,
				// InstallationPath and GeConfig land in these same cases.
				switch(ks)
				{
					case KeySelector.Install:
					    // This is the default value
						returnkey = @"C:\Program Files\Siemens\SIGUARD-PDP\";
						// GetValue returns the default when the value name is absent, and a null
						// key also falls back to it; either way a trailing separator is ensured.
						returnkey = addBackslash((sigkey != null ? sigkey.GetValue(ipval, returnkey) : returnkey).ToString());
						break;
					case KeySelector.Config:
						// This is the default value
						returnkey = @"C:\Siemens Energy\SIGUARD-PDP\Config\";
						returnkey = addBackslash((sigkey != null ? sigkey.GetValue(cpval, returnkey) : returnkey).ToString());
						break;
					case KeySelector.Export:
						// This is the default value
						returnkey = @"C:\Siemens Energy\SIGUARD-PDP\CSV-Export\";
						returnkey = addBackslash((sigkey != null ? sigkey.GetValue(epval, returnkey) : returnkey).ToString());
						break;
					case KeySelector.Archive:
						// This is the default value
						returnkey = @"C:\Siemens Energy\SIGUARD-PDP\Archive\";
						returnkey = addBackslash((sigkey != null ? sigkey.GetValue(apval, returnkey) : returnkey).ToString());
						break;
				}
			}
			catch (Exception ex)
			{
				string s = "Failed to read " + ks + "in registry";
				s += Environment.NewLine + "Exception info:" + ex.ToString();
				ErrorInfoHandler.Show(s, "RegistryHandler.getPath");
				// The exception is rethrown after the dialog, so callers see it even when the user
				// chooses OK.
				throw;
			}

			// A selector matching no case returns the initial fallback path.
			return returnkey;
		}


		/// <summary>
		/// Opens the SIGUARD Subkey, shows error dialog if sub key is missing
		/// </summary>
		/// <returns>returns sub key of LocalMachine, otherwise NULL</returns>
		private static RegistryKey openSIGUARDKey()
		{
			RegistryKey returnkey = null;

			try
			{
				RegistryKey localmachine = Registry.LocalMachine;
				// A missing level yields null, and the chain passes null down instead of throwing.
				RegistryKey softwarekey  = localmachine.OpenSubKey(swkey);
				RegistryKey siemenskey   = (softwarekey != null) ? softwarekey.OpenSubKey(sikey) : null;
				returnkey                = (siemenskey != null) ? siemenskey.OpenSubKey(sgkey) : null;
				if (returnkey == null)
				{
					// Thrown only to reach the shared dialog below; the method then returns null
					// rather than propagating.
					throw new ArgumentException(sgkey);
				}
			}
			catch (ArgumentException)
			{
				ErrorInfoHandler.Show(@"Missing key in Registry: HKEY_LOCAL_MACHINE/SOFTWARE/Siemens/SIGUARD PDP/", "RegistryHandler.openSIGUARDKey");
			}

			return returnkey;
		}

		/// <summary>
		/// if not last character some stings need backslash
		/// </summary>
		/// <param name="path">path string</param>
		/// <returns>adds one to string, if missing</returns>
		private static string addBackslash (string path)
		{
			// For example C:\SIGUARD becomes C:\SIGUARD\; a path already ending in the separator
			// is unchanged. An empty string stays empty, since LastIndexOf gives -1, which equals
			// Length - 1.
			if(path.LastIndexOf(Path.DirectorySeparatorChar) != path.Length - 1)
			{
				path += Path.DirectorySeparatorChar;
			}
		
			return path;
		}

	}
}
