/*
 * Tests the service pack installer by calling its Main in-process, with the console redirected and
 * the working directory set to the service pack folder. The registry is mono's file-backed one in
 * a temp folder, set once in the static constructor before any test touches the registry. Each
 * instance builds a temporary install folder and a service pack folder and points a registry key
 * at them. The layout gives setup one file to replace (PDP.dll, "old" becoming "new") and one file
 * it must not install (Readme.txt). Dispose removes both the key and the temporary tree.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Siemens.Energy.SIGUARD.PDP.Tools.Tests
{
  public class ServicePackSetupTests : IDisposable
  {
    /// <summary>
    /// The key setup reads. Its InstallPath and ConfigPath values are set in the constructor.
    /// </summary>
    const string KeyName = @"SOFTWARE\Siemens\SIGUARD PDP";
    readonly string root = Path.Combine(Path.GetTempPath(), "ServicePackSetup.Tests." + Guid.NewGuid().ToString("N"));
    readonly string install;
    readonly string servicePack;

    /// <summary>
    /// Runs once, before the first instance, so the variable is in place before the first
    /// CreateSubKey.
    /// </summary>
    static ServicePackSetupTests()
    {
      // mono keeps HKEY_LOCAL_MACHINE in files under MONO_REGISTRY_PATH (read at the first registry use)
      Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ServicePackSetup.Tests.registry"));
    }

    public ServicePackSetupTests()
    {
      install = Path.Combine(root, "install");
      servicePack = Path.Combine(root, "servicepack");
      Directory.CreateDirectory(Path.Combine(install, "bin"));
      Directory.CreateDirectory(servicePack);
      File.Copy(typeof(ServicePackSetupTests).Assembly.Location, Path.Combine(install, "bin", "SIGUARDUI.exe"));
      File.WriteAllText(Path.Combine(install, "bin", "PDP.dll"), "old");
      File.WriteAllText(Path.Combine(servicePack, "PDP.dll"), "new");
      File.WriteAllText(Path.Combine(servicePack, "Readme.txt"), "not installed");
      // CreateSubKey opens the key if it already exists, so values left over from an earlier run
      // are overwritten.
      RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName);
      key.SetValue("InstallPath", install);
      key.SetValue("ConfigPath", Path.Combine(root, "config"));
      key.Close();
    }

    public void Dispose()
    {
      // With false, no error is raised if a test has already deleted the key.
      Registry.LocalMachine.DeleteSubKeyTree(KeyName, false);
      Directory.Delete(root, true);
    }

    // runs Main as the console does, from the service pack folder, pressing Enter at each prompt
    string RunSetup()
    {
      // These process-wide settings are saved so the finally block can restore them, because the
      // tests that follow share them.
      TextReader stdin = Console.In;
      TextWriter stdout = Console.Out;
      string cwd = Environment.CurrentDirectory;
      StringWriter output = new StringWriter();
      // Two line ends answer two prompts. Any further read meets end of input.
      Console.SetIn(new StringReader("\n\n"));
      Console.SetOut(output);
      Environment.CurrentDirectory = servicePack;
      try
      {
        // Loaded by assembly name and called with an empty argument array on the test thread.
        Assembly.Load("ServicePackSetup").EntryPoint.Invoke(null, new object[] { new string[0] });
      }
      finally
      {
        Console.SetIn(stdin);
        Console.SetOut(stdout);
        Environment.CurrentDirectory = cwd;
      }
      return output.ToString();
    }

    [Fact]
    public void InstallBacksUpReplacedFilesUnderVersionAndCopiesNewOnes()
    {
      // Only PDP.dll counts as copied, because Readme.txt is not installed.
      Assert.Contains("Installation finished. 1 files copied.", RunSetup());
      // The first run moves the replaced file into the versioned backup folder beside bin.
      Assert.Equal("old", File.ReadAllText(Path.Combine(install, "bin.V2.1.3.0", "PDP.dll")));
      Assert.Equal("new", File.ReadAllText(Path.Combine(install, "bin", "PDP.dll")));
      Assert.False(File.Exists(Path.Combine(install, "bin", "Readme.txt")));

      // run again on the same version: the backup keeps the original files
      Assert.Contains("Installation finished. 1 files copied.", RunSetup());
      Assert.Equal("old", File.ReadAllText(Path.Combine(install, "bin.V2.1.3.0", "PDP.dll")));
      Assert.Equal("new", File.ReadAllText(Path.Combine(install, "bin", "PDP.dll")));
    }

    [Fact]
    public void RunningSiguardProcessStopsInstallation()
    {
      // a SIGUARD program runs here as "mono SSC.exe": a copy of this program, waiting at its prompt
      string ssc = Path.Combine(root, "SSC.exe");
      File.Copy(Assembly.Load("ServicePackSetup").Location, ssc);
      Process running = Process.Start(new ProcessStartInfo("mono", "\"" + ssc + "\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
      try
      {
        // Reading the first output line waits until the copy has started and printed its prompt,
        // so setup runs only once that process exists.
        running.StandardOutput.ReadLine();
        Assert.Contains("Error: at least one SIGUARD PDP process is running on this machine.", RunSetup());
        // The old file is still in place, so setup stopped before copying anything.
        Assert.Equal("old", File.ReadAllText(Path.Combine(install, "bin", "PDP.dll")));
      }
      finally
      {
        // The copy is killed in the finally block, because it would otherwise wait forever for
        // input.
        running.Kill();
        running.WaitForExit();
      }
    }

    [Fact]
    public void MissingRegistryKeyIsReported()
    {
      // This overload throws if the key is absent, so the test also fails if the constructor did
      // not create it.
      Registry.LocalMachine.DeleteSubKeyTree(KeyName);
      string output = RunSetup();
      Assert.Contains("Missing key in Registry: HKEY_LOCAL_servername/SOFTWARE/Siemens/SIGUARD PDP/", output);
      Assert.Contains("Error: No files were copied.", output);
      // bin stays untouched when the key is missing.
      Assert.Equal("old", File.ReadAllText(Path.Combine(install, "bin", "PDP.dll")));
    }
  }
}
