// Stand-in for the Windows service control manager's database of installed services (a host that Linux lacks).
// Each installed service is one small file under <LocalApplicationData>/SIGUARD/ServiceControl
// (~/.local/share/SIGUARD/ServiceControl on Linux) holding "key=value" lines: its state (Stopped/Running),
// the arguments of its last start and the settings SC.exe gave it (start type, DisplayName, binPath, ...).
// Only this machine's service control manager can be reached; any other machine name is refused.
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.ServiceControl
{
	internal static class ServiceStore
	{
		private static string Folder
		{
			get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SIGUARD"), "ServiceControl"); }
		}

		internal static bool IsThisMachine(string machine)
		{
			return machine == "." || machine == "localhost" || machine == "127.0.0.1"
				|| string.Equals(machine, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>the service's settings and state, or null when it is not installed</summary>
		internal static Dictionary<string, string> Read(string service)
		{
			string file = Path.Combine(Folder, service);
			if (!File.Exists(file))
				return null;
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in File.ReadAllLines(file))
			{
				int eq = line.IndexOf('=');
				values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
			return values;
		}

		internal static void Write(string service, Dictionary<string, string> values)
		{
			Directory.CreateDirectory(Folder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> value in values)
				lines.Add(value.Key + "=" + value.Value);
			File.WriteAllLines(Path.Combine(Folder, service), lines.ToArray());
		}

		internal static void Delete(string service)
		{
			File.Delete(Path.Combine(Folder, service));
		}
	}
}
