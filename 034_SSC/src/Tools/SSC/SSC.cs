using System;
using System.IO;
using System.Diagnostics ;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32 ;

/**
 * \mainpage 
 * SSC
 * 
 * \section Overview
 * 
 * Service Start and Stop Controller
 */
namespace Siemens.Energy.SIGUARD.PDP.Tools
{
	/// <summary>
	/// path handling, used by the startup applications in SSC
	/// </summary>
	public class Paths
	{
		/// <summary>
		/// installation path
		/// </summary>
		public String install;

		/// <summary>
		/// data storage (configuration) path
		/// </summary>
		public String config;

		/// <summary>
		/// empty initialiser for the path class
		/// </summary>
		public Paths()
		{
			// Empty strings rather than null keep path concatenation working when the registry
			// lookup fails.
			install = "";
			config = "";
		}
	}

	/// <summary>
	/// SSC service class
	/// </summary>
	public class SiguardServiceController
	{
		/// <summary>
		/// if the service status update takes longer than this, we assume a time out
		/// </summary>
		 // in seconds	
		private const double WaitTimeOut = 60 ;

		private const String InstallKeyWord = "install" ;
		private const String UninstallKeyWord = "uninstall" ;
		private const String StartKeyWord = "start" ;
		private const String StopKeyWord = "stop" ;
		private const String RestartKeyWord = "restart" ;
		private const String AutoKeyWord = "auto" ;
		private const String ManualKeyWord = "manual" ;
		private const String InfoKeyWord = "info" ;
		private const String HelpKeyWord = "help" ;
		private const String ExitKeyWord = "x" ;
		
		#region member variables
		/// <summary>
		/// some debug stuff
		/// </summary>
		private static bool verbose = false ;
		/// <summary>
		/// some debug stuff
		/// </summary>
		private static bool debugme = false ;

		private static String PDPServiceName = "SIGUARD-PDP" ;
		private static String PDPServiceDisplay = "Siemens SIGUARD PDP main service";
		private static String PDPServiceDescription = "Collects phasor data via IEEE C37.118 and stores it into archive";
		private static String PDPServiceExe = "PDP.exe" ;
		private static String PDPServiceOptions = "" ;

		private static String ISDServiceName = "SIGUARD-ISD" ;
		private static String ISDServiceDisplay = "Siemens SIGUARD PDP ISD Service";
		private static String ISDServiceDescription = 
			"Detects island condition from phasor data collected by SIGUARD PDP Main service";
		private static String ISDServiceExe = "ISD.exe" ;
		private static String ISDServiceOptions = "" ;


		private static String PDCServiceName = "SIGUARD-PDCServer" ;
		private static String PDCServiceDisplay = "Siemens SIGUARD PDP PDCServer Service";
		private static String PDCServiceDescription = "Sends out phasor data via IEEE C37.118";
		private static String PDCServiceExe = "PDCServer.exe" ;
		private static String PDCServiceOptions = "" ;

		/// <summary>
		/// the machine whose services are controlled
		/// </summary>
		private static String servername = SystemInformation.ComputerName;
		#endregion

		/// <summary>
		/// main method of the service control manager
		/// </summary>
		/// <param name="args"></param>
		static void Main(string[] args)
		{

			String myname = "SSC" ;
			bool dialogmode = false ;
			bool loopmode = true;

			String s = "" ;

			// With no arguments, commands are read from the console until "x" is entered.
			// Otherwise only the first argument is run, once.
			if ( args.Length < 1 )
			{ // no parameter given, so we go into interactive loop mode

				Console.WriteLine("SIGUARD Service Controller");
				Console.WriteLine("");
				Console.WriteLine("Enter \"help\" to get information about possible commands");
				Console.WriteLine("");
	
				infoService(PDPServiceName) ;
				infoService(ISDServiceName) ;
				infoService(PDCServiceName) ;

				dialogmode = true ;
			}
			else 
			{
				s = args[0];
			}

			// The target machine is overridden only when exactly two arguments are given. In
			// dialog mode it stays the local computer.
			if (args.Length == 2) servername = args[1] ;

			do 
			{
				if (dialogmode)
				{
					Console.WriteLine("");
					Console.Write("Please enter command: ");
					s = Console.ReadLine();
					Console.WriteLine("");
				}
				
				// Commands must match the keywords exactly, case included.
				switch(s)
				{

					case InstallKeyWord:
						installService(PDPServiceName, PDPServiceExe, PDPServiceOptions, PDPServiceDisplay, PDPServiceDescription) ;
						installService(ISDServiceName, ISDServiceExe, ISDServiceOptions, ISDServiceDisplay, ISDServiceDescription) ;
						installService(PDCServiceName, PDCServiceExe, PDCServiceOptions, PDCServiceDisplay, PDCServiceDescription) ;
						break;

					case UninstallKeyWord:
						uninstallService(PDPServiceName) ;
						uninstallService(ISDServiceName) ;
						uninstallService(PDCServiceName) ;
						break;

					case StartKeyWord:
						Console.WriteLine("Info: starting the "+PDPServiceName+" may take a while depending on the number of PMU") ;
						startService(PDPServiceName, PDPServiceOptions) ;
						startService(ISDServiceName, ISDServiceOptions) ;
						startService(PDCServiceName, PDCServiceOptions) ;
						break;

					case StopKeyWord:
						stopService(PDPServiceName) ;
						stopService(ISDServiceName) ;
						stopService(PDCServiceName) ;
						break;
						
					case RestartKeyWord:
						// All three services are stopped before any is started again, and they
						// start in the same order as the start command: main service first.
						stopService(PDPServiceName) ;
						stopService(ISDServiceName) ;
						stopService(PDCServiceName) ;
						startService(PDPServiceName, PDPServiceOptions) ;
						startService(ISDServiceName, ISDServiceOptions) ;
						startService(PDCServiceName, PDCServiceOptions) ;
						break;
						
					case AutoKeyWord:
						autoService(PDPServiceName) ;
						autoService(ISDServiceName) ;
						autoService(PDCServiceName) ;
						break;

					case ManualKeyWord:
						manuService(PDPServiceName) ;
						manuService(ISDServiceName) ;
						manuService(PDCServiceName) ;
						break;

					case InfoKeyWord:
						infoService(PDPServiceName) ;
						infoService(ISDServiceName) ;
						infoService(PDCServiceName) ;
						break;

					case ExitKeyWord:
						loopmode = false;
						break;

					case HelpKeyWord:
						printHelp(myname);
						break;

					default:
						Console.WriteLine("Error: command " 
							+ s 
							+ " not known");
						printHelp(myname);
						break;
				}

				// In command-line mode, the loop always ends after one command.
				if (!dialogmode)
				{
					loopmode = false;
				}
			} 
			while (loopmode);
		}

		/// <summary>
		/// print out our usage notice
		/// </summary>
		/// <param name="myname"></param>
		private static void printHelp(String myname) 
		{
			int ml = 0 ;

			// ml is the longest keyword length, 9 for "uninstall". Any new keyword must be added
			// here, or longer keywords will break the alignment.
			ml = Math.Max(StartKeyWord.Length , StopKeyWord.Length);
			ml = Math.Max(ml,AutoKeyWord.Length);
			ml = Math.Max(ml,ManualKeyWord.Length);
			ml = Math.Max(ml,InstallKeyWord.Length);
			ml = Math.Max(ml,UninstallKeyWord.Length);
			ml = Math.Max(ml,InfoKeyWord.Length);
			ml = Math.Max(ml,HelpKeyWord.Length);
			ml = Math.Max(ml,ExitKeyWord.Length);

			Console.WriteLine(myname + " controls the SIGUARD services") ;
			Console.WriteLine("Usage: " + myname + " <command> [remoteserver]") ;
			Console.WriteLine("If you start " + myname + " without any argument, you use " + myname + " in dialog mode");
			Console.WriteLine("Possible commands are:");
			Console.WriteLine(formatInfoLine(StartKeyWord,"starts all SIGUARD services", ml));
			Console.WriteLine(formatInfoLine(StopKeyWord,"stops all SIGUARD services", ml));
			Console.WriteLine(formatInfoLine(AutoKeyWord,"configure all SIGUARD services to automatic start", ml));
			Console.WriteLine(formatInfoLine(ManualKeyWord,"configure all SIGUARD services to manual start", ml));
			Console.WriteLine(formatInfoLine(InstallKeyWord,"installs all SIGUARD services", ml));
			Console.WriteLine(formatInfoLine(UninstallKeyWord,"uninstalls all SIGUARD services", ml));
			Console.WriteLine(formatInfoLine(InfoKeyWord,"print out info about all SIGUARD services", ml));
			Console.WriteLine(formatInfoLine(HelpKeyWord,"print out this help information", ml));
			Console.WriteLine(formatInfoLine(ExitKeyWord,"quit " + myname , ml));
		}

		/// <summary>
		/// formatting
		/// </summary>
		/// <param name="kw"></param>
		/// <param name="info"></param>
		/// <param name="ml"></param>
		/// <returns></returns>
		private static String formatInfoLine(String kw, String info, int ml) 
		{
			String s = "";
			// Keywords are right-aligned by left padding. "x" with ml 9 gets 8 spaces. A keyword
			// longer than ml gets no padding.
			for (int i = 0; i < ml - kw.Length; i++)
			{
				s = s + " ";
			} 
			s = s + kw + " : " + info;
			return s;
		}

		/// <summary>
		/// starts the specified service (by name)
		/// </summary>
		/// <param name="servicename"></param>
		private static void startService(String servicename, String opt) 
		{				
			TimeSpan par = TimeSpan.FromSeconds( WaitTimeOut );		//set timespan to parameterized time out
			String[] configstring = new String[1] ;
			// This string is passed to the service as its start argument, so the service gets its
			// config path on every start made through this tool.
			configstring[0] = "-xml:"+getConfigFilePath();

			try 
			{ 
				ServiceController myService = new ServiceController();
				myService.ServiceName = servicename ;
				myService.MachineName = servername ;
				// Only a fully Stopped service is started. Pending or paused states are reported
				// as already started.
				if ( myService.Status.Equals(ServiceControllerStatus.Stopped) )
				{
					myService.Start(configstring);
					// WaitForStatus throws System.ServiceProcess.TimeoutException once 60 s pass,
					// and that exception is handled below.
					myService.WaitForStatus(ServiceControllerStatus.Running, par);
					Console.WriteLine("Service " 
						+ servicename 
						+ " started");
				}
				else 
				{
					Console.WriteLine("Service " 
						+ servicename 
						+ " already started");
				}
			}
			catch (InvalidOperationException) 
			{
				Console.WriteLine("Error: Could not start service " 
					+ servicename 
					+ " because this service is not installed on server "
					+ servername) ;
			}
			catch (System.ServiceProcess.TimeoutException) 
			{
				Console.WriteLine("Error: Could not start service " 
					+ servername
					+ " due to time out exception. Contact your system administator or SIGUARD expert" );
			}
		}

		/// <summary>
		/// stops the specified service (by name)
		/// </summary>
		/// <param name="servicename"></param>
		private static void stopService(String servicename) 
		{
			TimeSpan par = TimeSpan.FromSeconds( WaitTimeOut );					//set timespan to parameterized time out

			ServiceController myService = new ServiceController();
			myService.ServiceName = servicename ;
			myService.MachineName = servername ;

			try
			{
				// Only a Running service is stopped. Any other state, including pending ones, is
				// reported as already stopped.
				if ( myService.Status.Equals(ServiceControllerStatus.Running) )
				{
					myService.Stop();
					myService.WaitForStatus(ServiceControllerStatus.Stopped, par);
					Console.WriteLine("Service " 
						+ servicename 
						+ " stopped");
				}
				else 
				{
					Console.WriteLine("Service " 
						+ servicename 
						+ " already stopped");
				}
			}
			catch (InvalidOperationException) 
			{
				Console.WriteLine("Error: Could not stop service " 
					+ servicename 
					+ " because this service is not installed on server "
					+ servername) ;
			}
			catch (System.ServiceProcess.TimeoutException) 
			{
				Console.WriteLine("Error: Could not stop service " 
					+ servername
					+ " due to time out exception. Try to stop corresponding exe with task manager");
			}
		}

		/// <summary>
		/// check, if the given service is installed
		/// </summary>
		/// <param name="servicename"></param>
		/// <returns></returns>
		private static bool checkInstalled(String servicename) 
		{
			ServiceController myService = new ServiceController();
			myService.ServiceName = servicename ;
			myService.MachineName = servername ;

			try 
			{
				// Reading DisplayName forces a lookup in the service manager, which throws if the
				// service does not exist. The value itself is not used.
				String displayName = myService.DisplayName;
			} 
			catch (InvalidOperationException)
			{
				return false ;
			}
			catch (System.ServiceProcess.TimeoutException)
			{
				return false ;
			}
			return true;
		}

		/// <summary>
		/// makes the service startup mode "auto" (default config value: auto)
		/// </summary>
		/// <param name="servicename"></param>
		private static void autoService(String servicename) 
		{
			if (!checkInstalled(servicename))
			{
				Console.WriteLine("Error: service " + servicename + " is not installed on " + servername) ;
				return ;
			}

			String exe = getsc() ;
			// "demand" is sc's name for manual start, used just below; "auto" starts the service
			// at boot.
			String opt = "\\\\" + servername + " config "  + servicename + " start= auto" ;

			if (verbose)
				Console.WriteLine("Running " + exe + " " + opt) ;
			start(exe,opt) ;
			Console.WriteLine("Service " + servicename + " set to automatic startup");
		}

		/// <summary>
		/// makes the service startup mode "demand" = "manual" (SIGUARD default)
		/// </summary>
		/// <param name="servicename"></param>
		private static void manuService(String servicename) 
		{
			if (!checkInstalled(servicename))
			{
				Console.WriteLine("Error: service " + servicename + " is not installed on " + servername) ;
				return ;
			}

			String exe = getsc() ;
			String opt = "\\\\" + servername + " config " + servicename + " start= demand" ;
			if (verbose)
				Console.WriteLine("Running " + exe + " " + opt) ;
			start(exe,opt) ;
			Console.WriteLine("Service " + servicename + " set to manual startup");
		}

		/// <summary>
		/// installs the given service with display name (and config option at the end)
		/// </summary>
		/// <param name="servicename"></param>
		private static void installService(String servicename, String binname, String opt, String disp, String desc) 
		{
			String exe = "" ;
			String options = "" ;
			Paths SSCPaths = readPathsFromRegistry();

			// InstallPath always ends in a separator, so "BIN" can be appended directly. If the
			// registry key is missing, install is empty and the path becomes relative,
			// "BIN\PDP.exe", resolved against the current directory.
			String binary = SSCPaths.install + "BIN" + Path.DirectorySeparatorChar + binname;

			String timeoptions ;

		// must be called like this:
		// sc create MySIGUARD-PDPservice start= auto DisplayName= "Siemens PDP serv" binPath= "\"C:\PDP\BIN\PDP.exe\" -xml:\"C:\PDP\RT\PDP_Config.xml\" -ResetFileArchiveAtStartup"
		//
		// there are some BIG formatting rules to work around about , no spaces after = except for there are spaces afterwards

		options = "\"\\\"" + binary  + "\\\" -xml:\\\"" + getConfigFilePath() + "\\\"" ;		// ok so far: "\"c:\siguard\bin\PDP.exe -xml:c:\siguard\config\pdp-config.xml"
		// Extra options are added after the -xml argument and before the closing quote. When opt
		// is empty, nothing is added, so no trailing space appears.
		if ("" != opt)
		{
			options = options + " " +opt ;
		}
		// The closing quote is added only after the extra options, so they stay inside the single
		// binPath value. With the binary at C:\P\BIN\PDP.exe, the config at C:\P\RT\PDP_Config.xml
		// and no extra options, the value becomes "\"C:\P\BIN\PDP.exe\"
		// -xml:\"C:\P\RT\PDP_Config.xml\"".
		options += "\"" ;

		// This check runs before any sc call, so a missing binary leaves no service entry behind.
		if ( ! File.Exists(binary) ) 
		{
			Console.WriteLine("Error: binary " + binary + " not found. Service " + servicename + " not installed") ;
			return ;
		}

		// sc create MySIGUARD-PDPservice start= auto DisplayName= "Siemens PDP serv" binPath= "\"C:\PDP\BIN\PDP.exe\" ".
		exe = getsc();

		// The \\server prefix sends the sc command to the chosen machine. sc needs a space after
		// each "name=" and none before it.
		timeoptions = "\\\\" + servername + " create " + servicename + " start= auto DisplayName= \"" + disp + "\"" + " binPath= " + options ;		
		start(exe, timeoptions) ;

		timeoptions = "\\\\" + servername + " description " + servicename + " \"" + desc + "\"" ;		
		start(exe, timeoptions) ;
		// reset= is in seconds and restart/ is in milliseconds. The failure count resets after 120
		// s without a failure, and a crashed service is restarted after 5 s.
		timeoptions = "\\\\" + servername + " failure " + servicename + " reset= 120 actions= restart/5000" ;		// command to reset SIGUARD services if they crash
		start(exe, timeoptions) ;

		Console.WriteLine("Service " + servicename + " installed on server " + servername) ;
		if (verbose)
			Console.WriteLine("   binPath is " + options)	;	
		}

		/// <summary>
		/// uninstall the given service
		/// </summary>
		/// <param name="servicename"></param>
		private static void uninstallService(String servicename)
		{
			if (!checkInstalled(servicename))
			{
				Console.WriteLine("Error: service " + servicename + " is not installed on " + servername) ;
			}

			String exe = getsc() ;
			String opt = "\\\\" + servername + " delete " + servicename ;
			if (verbose)
				Console.WriteLine("Running " + exe + " " + opt) ;
			if (!debugme) Stubs.ServiceControl.ScExe.Run(opt) ;
			Console.WriteLine("Service " + servicename + " deleted from server " + servername);
		}

		/// <summary>
		/// shows status information on given service
		/// </summary>
		/// <param name="servicename"></param>
		private static void infoService(String servicename) 
		{
			ServiceController myService = new ServiceController();
			myService.ServiceName = servicename ;
			myService.MachineName = servername ;

			try
			{
				if (myService.Status.Equals(ServiceControllerStatus.Running)) 
				{
					Console.WriteLine("Info: service " + servicename + " running");
				}
				else 
				{
					Console.WriteLine("Info: service " + servicename + " stopped");
				}
			}
			catch ( InvalidOperationException ) 
			{
				Console.WriteLine("Info: service " + servicename + " is not installed on server " + servername);
			} 
		}

		#region private utils

		/// <summary>
		/// executes the given command line
		/// </summary>
		/// <param name="cmd"></param>
		/// <param name="opt"></param>
		/// <returns></returns>
		private static bool start(String cmd, String opt)
		{
			bool success = false ;
			if (verbose)
				Console.WriteLine("Running " + cmd + " " + opt) ;
			// When debugme is set, no command runs and the result is always reported as success.
			if (!debugme) 
			{
				int exitCode = Stubs.ServiceControl.ScExe.Run(opt);	// SC.exe's stand-in, see stubs/ServiceControl
				// A nonzero exit code is printed and reported as false.
				if (exitCode != 0)
				{
					Console.WriteLine("Command returned error code " + exitCode) ;
					return success ;
				}
			}
			success = true;
			return success;
		}

		/// <summary>
		/// gets the path to the service control utility
		/// </summary>
		/// <returns></returns>
		private static String getsc() 
		{
			// Environment.SystemDirectory has no trailing separator, so one is added, for example
			// C:\Windows\system32\SC.exe.
			return Environment.SystemDirectory + "\\SC.exe";
		}

		/// <summary>
		/// adds a backslash to the end of the given string, if none is present
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		private static String addBackslash(String path) 
		{
			// If the path is empty, LastIndexOf returns -1, which equals Length - 1. An empty path
			// is therefore returned unchanged rather than turned into a lone separator. "C:\P"
			// becomes "C:\P\", and "C:\P\" stays as it is.
			if (path.LastIndexOf(Path.DirectorySeparatorChar) != path.Length - 1)
			{
				path = path + Path.DirectorySeparatorChar; 
			}
			return path ;
		}

		/// <summary>
		/// reads our installation and config data from the registry and 
		/// returns the found data in a Paths object
		/// </summary>
		/// <returns></returns>
		private static Paths readPathsFromRegistry()
		{
			Paths ssc = new Paths ();		// create a path for the commmand-line SSC-tool (un)install operations
			RegistryKey myKey = null, myKeyDB = null, myKeyPath = null;
			try 
			{
				myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE");
				myKeyDB = myKey.OpenSubKey("Siemens") ;
				// OpenSubKey returns null for a missing subkey rather than throwing, so each level
				// is checked before the next one is opened.
				myKeyPath = myKeyDB == null ? null : myKeyDB.OpenSubKey("SIGUARD PDP");
			}
			catch (ArgumentException) 
			{
				Console.WriteLine("Missing key in Registry: HKEY_LOCAL_servername/SOFTWARE/Siemens/SIGUARD PDP/");	
				// On failure, a Paths object with empty strings is returned instead of null, so
				// callers can always concatenate onto it.
				return ssc;
			}

			if (myKeyPath == null)
			{
				Console.WriteLine("Missing key in Registry: HKEY_LOCAL_servername/SOFTWARE/Siemens/SIGUARD PDP/");	
				return ssc;
			}
			
			// Once the key exists, both the InstallPath and ConfigPath values must exist. GetValue
			// returns null for a missing value, and ToString on null throws; that exception is not
			// caught here.
			ssc.install = addBackslash(myKeyPath.GetValue("InstallPath").ToString()) ;
			ssc.config = addBackslash(myKeyPath.GetValue("ConfigPath").ToString());

			return ssc ;
		}

		/// <summary>
		/// creates the full pathname to the PDP config file
		/// </summary>
		/// <returns></returns>
		public static String getConfigFilePath()
		{
			// The registry is read again on every call. The config path already ends in a
			// separator, so "D:\Cfg\" gives "D:\Cfg\RT\PDP_Config.xml".
			return readPathsFromRegistry().config + Path.Combine("RT", "PDP_Config.xml") ;
		}
		#endregion
	}
}
