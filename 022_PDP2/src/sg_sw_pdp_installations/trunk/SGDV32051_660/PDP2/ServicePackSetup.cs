/*
 * Replaces files in an installed program's bin folder with same-named files from the current
 * directory, and keeps the replaced originals in a backup folder. Main reads the install path from
 * the local-machine registry and names the backup folder after the file version of an executable
 * in bin. It stops while any watched process runs. After Enter it moves each existing target file
 * into the backup, or deletes it when the backup already holds that name, then copies the new file
 * in. Files with no counterpart in bin are not installed.
 */
namespace Siemens.Energy.SIGUARD.PDP.Tools
{
  using Microsoft.Win32;
  using System;
  using System.Diagnostics;
  using System.IO;

  class ServicePackSetup
  {

    /// <summary>
    /// Holds the two folder paths read from the registry; both start empty, so callers get usable
    /// strings when the key is missing.
    /// </summary>
    public class Paths
    {
      public String install;
      public String config;

      public Paths()
      {
        install = "";
        config = "";
      }

    }

    /// <summary>
    /// Returns empty paths when the key can't be opened, so Main then builds relative paths such as
    /// "bin" under the current directory.
    /// </summary>
    static private Paths readPathsFromRegistry()
    {
      Paths paths = new Paths();
      RegistryKey siguardKey = null;
      try
      {
        siguardKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Siemens\\SIGUARD PDP");
      }
      catch (ArgumentException)
      {
        Console.WriteLine("Missing key in Registry: HKEY_LOCAL_servername/SOFTWARE/Siemens/SIGUARD PDP/");
        return paths;
      }
      if (siguardKey == null)
      {
        Console.WriteLine("Missing key in Registry: HKEY_LOCAL_servername/SOFTWARE/Siemens/SIGUARD PDP/");
        return paths;
      }

      paths.install = addBackslash(siguardKey.GetValue("InstallPath").ToString());
      paths.config = addBackslash(siguardKey.GetValue("ConfigPath").ToString());

      return paths;
    }

    /// <summary>
    /// Appends the separator only when the last character isn't one: "C:\App" becomes "C:\App\",
    /// while "C:\App\" stays as it is. An empty string stays empty, because LastIndexOf returns -1,
    /// which equals Length - 1.
    /// </summary>
    static private string addBackslash(String path)
    {
      if (path.LastIndexOf(Path.DirectorySeparatorChar) != path.Length - 1)
      {
        path += Path.DirectorySeparatorChar;
      }

      return path;
    }

    static private String getVersion(String file)
    {
      try
      {
        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(file);
        return ("V" + versionInfo.FileVersion);
      }
      catch (FileNotFoundException e)
      {
        Console.WriteLine("Exception: file " + file + "not found");
        Console.WriteLine("Exception info: " + e.ToString());
      }
      return (".unknownVersion");
    }

    /// <summary>
    /// Reports whether a process with one of the watched names runs, comparing names
    /// case-insensitively and returning at the first match; the loop order changes only which match
    /// is found first, not the result.
    /// </summary>
    static private bool SiguardRunning()
    {
      #region vars
      bool ret = false;
      String[] prcToWatch = { "PDP", "SiguardUI", "ISD", "PSD", "PDCServer", "SSC" };
      Process[] prcLst = Process.GetProcesses();
      string prcName = "";
      #endregion

      foreach (String prcW in prcToWatch)
      {
        foreach (Process prc in prcLst)
        {
          try
          {
            // mono reads a process's name when asked (Windows takes it with the list): one that has ended since is passed over
            prcName = prc.ProcessName;
            if (prcName.StartsWith("mono") && File.Exists("/proc/" + prc.Id + "/cmdline"))
            {
              // under mono the process is "mono": the program is the .exe on its command line
              String exe = Array.Find(File.ReadAllText("/proc/" + prc.Id + "/cmdline").Split('\0'), arg => arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase));
              prcName = exe == null ? prcName : Path.GetFileNameWithoutExtension(exe);
            }
          }
          catch (InvalidOperationException) { continue; }
          catch (IOException) { continue; }
          // Names are compared whole and without extension, since ProcessName carries no ".exe"
          // and the mono branch strips it too.
          if (prcName.ToLower() == prcW.ToLower())
          {
            ret = true;
            return ret;
          }
        }
      }

      return ret;
    }

    static void Main(string[] args)
    {

      #region vars
      Console.WriteLine("SIGUARD PDP Service Pack Setup");
      Console.WriteLine("------------------------------");
      Console.WriteLine("");
      string backup = "";
      string target = "";
      String src = Directory.GetCurrentDirectory();
      Paths paths = readPathsFromRegistry();
      #endregion

      short fileCount = 0;

      #region preparation
      target = Path.Combine(paths.install, "bin");
      String siguardUI = getVersion(Path.Combine(target, "SIGUARDUI.exe"));
      backup = Path.Combine(paths.install, "bin." + siguardUI);
      Console.WriteLine("This setup will install all necessary files to the SIGUARD PDP destination folder");
      Console.WriteLine("");
      Console.WriteLine("");
      Console.WriteLine("Source Directory: " + src);
      Console.WriteLine("Target Directory: " + target);
      Console.WriteLine("Backup Directory: " + backup);
      Console.WriteLine("");
      // The check runs before the Enter prompt, so nothing is moved while watched programs run.
      if (SiguardRunning() == true)
      {
        Console.WriteLine("Error: at least one SIGUARD PDP process is running on this machine.");
        Console.WriteLine("       please stop all SIGUARD PDP processes and try again.");
        Console.Write("Press enter to close this window");
        Console.Read();
        return;
      }
      Console.Write("Please press Enter to start ");
      Console.ReadLine();
      Console.WriteLine("");
      #endregion
      #region workflow
      try
      {
        #region createBackupDir
        if (Directory.Exists(backup))
        {
          //there is an existing backup dir for this version - it holds the original files, keep it
          Console.WriteLine("Keeping existing backup directory");
        }
        Console.WriteLine("Creating backup directory " + backup);
        // CreateDirectory does nothing when the folder already exists, so an earlier backup's
        // contents stay.
        Directory.CreateDirectory(backup);
        #endregion
        #region copySP
        Console.WriteLine("");
        Console.WriteLine("Starting to install...");
        // The source is the working directory, so the setup must be started from the folder
        // holding the new files; only top-level files are taken.
        foreach (String spFile in Directory.GetFiles(src))
        {
          String spFileName = Path.GetFileName(spFile);
          String newTarget = Path.Combine(backup, spFileName);
          String spFileSrc = Path.Combine(src, spFileName);
          String spFileTrg = Path.Combine(target, spFileName);
          // Only files already in bin are replaced; new files are skipped and not counted.
          if (File.Exists(spFileTrg) == true)
          {
            Console.WriteLine("File: " + spFileName);
            // When the backup already holds this name, it keeps the first original, so a rerun
            // deletes the current file instead of overwriting that backup.
            if (File.Exists(newTarget))
            {
              File.Delete(spFileTrg);
            }
            else
            {
              File.Move(spFileTrg, newTarget);
            }
            // Copy without overwrite would throw if the target still existed, which the delete or
            // move above prevents.
            File.Copy(spFileSrc, spFileTrg);
            fileCount++;
          }
        }
        Console.WriteLine("");
        #endregion copySP
        // A zero count means no source file matched a file in bin, for example when started from
        // the wrong folder or with an empty install path.
        if (fileCount == 0)
        {
          Console.WriteLine("Error: No files were copied. Service Pack Setup failed. Contact your SIGUARD PDP expert");
        }
        else
        {
          Console.WriteLine("Installation finished. " + fileCount + " files copied. Please restart the application.");
        }
        Console.Write("Please press Enter to close this window.");
        Console.ReadLine();
      }
      #endregion
      #region exception
      catch (IOException ioexcp)
      {
        // Any caught error ends the loop mid-way: files handled before stay replaced, and the
        // current one may already sit in the backup without its replacement copied.
        Console.WriteLine("Error: IOException");
        Console.WriteLine("ExceptionInfo: " + ioexcp.ToString());
        Console.Write("ServicePackSetup NOT successful. Press Enter to close window");
        Console.Read();
      }
      catch (UnauthorizedAccessException unaccExcp)
      {
        Console.WriteLine("Error: UnauthorizedAccessException");
        Console.WriteLine("ExceptionInfo: " + unaccExcp.ToString());
        Console.Write("ServicePackSetup NOT successful. Press Enter to close window");
        Console.Read();
      }
      catch (ArgumentException argExcp)
      {
        Console.WriteLine("Error: ArgumentException");
        Console.WriteLine("ExceptionInfo: " + argExcp.ToString());
        Console.Write("ServicePackSetup NOT successful. Press Enter to close window");
        Console.Read();
      }
      catch (NotSupportedException notSuppExcp)
      {
        Console.WriteLine("Error: NotSupportedException");
        Console.WriteLine("ExceptionInfo: " + notSuppExcp.ToString());
        Console.Write("ServicePackSetup NOT successful. Press Enter to close window");
        Console.Read();
      }
      #endregion
    }
  }
}
