// Stand-in for %SystemRoot%\System32\SC.exe, the Windows service control command line, which SSC (034)
// starts as a process; SSC calls Run with the same command line instead. Runs the commands SSC gives:
// [\\machine] create|config|description|failure|delete <service> [option= value ...] on the services of
// ServiceStore, prints SC.exe's result line and returns its exit code (0, or the Windows error number).
using System;
using System.Collections.Generic;
using System.Text;

namespace Stubs.ServiceControl
{
	public static class ScExe
	{
		public static int Run(string commandLine)
		{
			List<string> args = Split(commandLine);
			int i = 0;
			string machine = ".";
			if (args.Count > 0 && args[0].StartsWith(@"\\"))
				machine = args[i++].Substring(2);
			if (!ServiceStore.IsThisMachine(machine))
				return Fail("OpenSCManager", 1722, "The RPC server is unavailable.");
			string command = args[i].ToLowerInvariant();
			string name = args[i + 1];

			Dictionary<string, string> service = ServiceStore.Read(name);
			if (command == "create")
			{
				if (service != null)
					return Fail("CreateService", 1073, "The specified service already exists.");
				service = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				service["state"] = "Stopped";
				service["start"] = "demand";
				service["DisplayName"] = name;
			}
			else if (service == null)
				return Fail("OpenService", 1060, "The specified service does not exist as an installed service.");

			string result;
			switch (command)
			{
				case "delete":
					ServiceStore.Delete(name);
					Console.WriteLine("[SC] DeleteService SUCCESS");
					return 0;
				case "description":
					service["description"] = args.Count > i + 2 ? args[i + 2] : "";
					result = "ChangeServiceConfig2";
					break;
				case "create":
				case "config":
				case "failure":
					for (int k = i + 2; k + 1 < args.Count; k += 2)
						service[args[k].TrimEnd('=')] = args[k + 1];
					result = command == "create" ? "CreateService" : command == "config" ? "ChangeServiceConfig" : "ChangeServiceConfig2";
					break;
				default:
					return Fail(command, 87, "The parameter is incorrect.");
			}
			ServiceStore.Write(name, service);
			Console.WriteLine("[SC] " + result + " SUCCESS");
			return 0;
		}

		private static int Fail(string call, int error, string message)
		{
			Console.WriteLine("[SC] " + call + " FAILED " + error + ":");
			Console.WriteLine(message);
			return error;
		}

		/// <summary>splits a command line into arguments as Windows programs receive them (quotes, \" and \\")</summary>
		private static List<string> Split(string commandLine)
		{
			List<string> args = new List<string>();
			StringBuilder arg = new StringBuilder();
			bool inArg = false, quoted = false;
			int slashes = 0;
			foreach (char c in commandLine)
			{
				if (c == '\\')
				{
					slashes++;
					inArg = true;
					continue;
				}
				if (c == '"')
				{
					arg.Append('\\', slashes / 2);
					if (slashes % 2 == 1)
						arg.Append('"');
					else
						quoted = !quoted;
					slashes = 0;
					inArg = true;
					continue;
				}
				arg.Append('\\', slashes);
				slashes = 0;
				if (char.IsWhiteSpace(c) && !quoted)
				{
					if (inArg)
						args.Add(arg.ToString());
					arg.Length = 0;
					inArg = false;
					continue;
				}
				arg.Append(c);
				inArg = true;
			}
			arg.Append('\\', slashes);
			if (inArg)
				args.Add(arg.ToString());
			return args;
		}
	}
}
