/*
 * Runs the SSC.exe console under mono as a child process against a service control manager whose
 * state lives in a per-test data folder. Ssc writes all of its input to standard input, waits up
 * to 30 seconds, and returns everything the program printed. Commands come either as arguments
 * (one per run) or, with no arguments, as lines read from standard input. The manager keeps one
 * file per service, and Service reads that file back so a test can check the stored command line
 * and start type. Dispose removes the data folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SSC.Tests
{
	/// <summary>
	/// Runs SSC.exe as the README starts it (from the repository root, with 034_SSC's registry settings),
	/// each test on a service control manager of its own (a fresh state folder).
	/// </summary>
	public class SscTests : IDisposable
	{
		/// <summary>
		/// The three services every command acts on. Info output is checked for each of them.
		/// </summary>
		private static readonly string[] Services = { "SIGUARD-PDP", "SIGUARD-ISD", "SIGUARD-PDCServer" };
		/// <summary>
		/// A new GUID per instance. xUnit creates one instance per test, so no test sees another
		/// test's services.
		/// </summary>
		private readonly string dataHome = Path.Combine(Path.GetTempPath(), "ssc-tests-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(dataHome))
				Directory.Delete(dataHome, true);
		}

		private string Ssc(string input, params string[] args)
		{
			string bin = Path.GetDirectoryName(typeof(SscTests).Assembly.Location);
			// Arguments are joined with spaces and not quoted, so one argument must not contain a
			// space.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "SSC.exe") + "\" " + string.Join(" ", args));
			// Five levels above the test binary folder is taken as the working directory. The
			// relative registry path and the relative binPath values resolve against it.
			start.WorkingDirectory = Path.GetFullPath(Path.Combine(bin, "../../../../.."));
			start.EnvironmentVariables["MONO_REGISTRY_PATH"] = "034_SSC/registry";
			// Service reads the manager's files from this folder, so setting it here gives each
			// test its own state.
			start.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
			start.UseShellExecute = false;
			start.RedirectStandardInput = true;
			start.RedirectStandardOutput = true;
			using (Process ssc = Process.Start(start))
			{
				// The input is written in full and the stream is closed before waiting. The
				// interactive loop therefore meets end of input instead of waiting for more.
				ssc.StandardInput.Write(input);
				ssc.StandardInput.Close();
				// A run that does not end is killed before the Assert, so no mono process outlives
				// the test.
				bool ended = ssc.WaitForExit(30000);
				if (!ended)
					ssc.Kill();
				Assert.True(ended, "SSC did not end");
				return ssc.StandardOutput.ReadToEnd();
			}
		}

		/// <summary>what the service control manager holds for the service</summary>
		private string Service(string name)
		{
			return File.ReadAllText(Path.Combine(Path.Combine(Path.Combine(dataHome, "SIGUARD"), "ServiceControl"), name));
		}

		[Fact]
		public void InstallThenInfoShowsTheServicesStopped()
		{
			// Before install, the first service is reported as not installed.
			Assert.Contains("Info: service SIGUARD-PDP is not installed on server", Ssc("", "info"));
			Assert.DoesNotContain("Error", Ssc("", "install"));
			string info = Ssc("", "info");
			foreach (string service in Services)
				Assert.Contains("Info: service " + service + " stopped", info);
			// The stored binPath quotes both the executable and the -xml config path, both given
			// as relative paths.
			Assert.Contains("binPath=\"034_SSC/PDP/BIN/PDP.exe\" -xml:\"034_SSC/PDP/config/RT/PDP_Config.xml\"", Service("SIGUARD-PDP"));
		}

		[Fact]
		public void StartAndStopChangeTheStates()
		{
			Ssc("", "install");
			Assert.Contains("Service SIGUARD-PDCServer started", Ssc("", "start"));
			// After start, the stored arguments hold the same config path without quotes.
			Assert.Contains("arguments=-xml:034_SSC/PDP/config/RT/PDP_Config.xml", Service("SIGUARD-PDP"));
			string info = Ssc("", "info");
			foreach (string service in Services)
				Assert.Contains("Info: service " + service + " running", info);
			Assert.Contains("Service SIGUARD-PDP already started", Ssc("", "start"));

			Assert.Contains("Service SIGUARD-ISD stopped", Ssc("", "stop"));
			Assert.Contains("Info: service SIGUARD-ISD stopped", Ssc("", "info"));
			Assert.Contains("Service SIGUARD-ISD already stopped", Ssc("", "stop"));
		}

		[Fact]
		public void RestartStopsThenStartsTheServices()
		{
			Ssc("", "install");
			Ssc("", "start");
			string restart = Ssc("", "restart");
			// Restart must print every stop before any start. The last service stopped has to come
			// before the first one started.
			Assert.True(restart.IndexOf("Service SIGUARD-PDCServer stopped") < restart.IndexOf("Service SIGUARD-PDP started"), restart);
			Assert.Contains("Info: service SIGUARD-PDP running", Ssc("", "info"));
		}

		[Fact]
		public void AutoAndManualSetTheStartType()
		{
			Ssc("", "install");
			Assert.Contains("Service SIGUARD-ISD set to manual startup", Ssc("", "manual"));
			// Manual startup is stored as start=demand.
			Assert.Contains("start=demand", Service("SIGUARD-ISD"));
			Assert.Contains("Service SIGUARD-ISD set to automatic startup", Ssc("", "auto"));
			Assert.Contains("start=auto", Service("SIGUARD-ISD"));
		}

		[Fact]
		public void UninstallRemovesTheServices()
		{
			Ssc("", "install");
			Assert.Contains("Service SIGUARD-PDCServer deleted from server", Ssc("", "uninstall"));
			string info = Ssc("", "info");
			foreach (string service in Services)
				Assert.Contains("Info: service " + service + " is not installed on server", info);
		}

		[Fact]
		public void UnknownCommandOrServerOrServicePrintsHelpOrAnError()
		{
			string unknown = Ssc("", "restore");
			Assert.Contains("Error: command restore not known", unknown);
			Assert.Contains("Possible commands are:", unknown);

			Ssc("", "install");
			// An extra argument names the server. The services are looked up there, and this one
			// is not found.
			Assert.Contains("Error: Could not start service SIGUARD-PDP because this service is not installed on server otherhost", Ssc("", "start", "otherhost"));
			// Installing a second time reports a non-zero error code instead of succeeding.
			Assert.Contains("Command returned error code 1073", Ssc("", "install"));
			Ssc("", "uninstall");
			// After uninstall, manual fails on the first service.
			Assert.Contains("Error: service SIGUARD-PDP is not installed on", Ssc("", "manual"));
		}

		[Fact]
		public void InteractiveLoopReadsCommandsUntilX()
		{
			// Commands after x are never run, so the services stay running and no stop message
			// appears.
			string dialog = Ssc("install\nstart\ninfo\nx\nstop\n");
			Assert.Contains("Please enter command: ", dialog);
			Assert.Contains("Info: service SIGUARD-PDP running", dialog);
			Assert.DoesNotContain("Service SIGUARD-PDP stopped", dialog);
		}
	}
}
