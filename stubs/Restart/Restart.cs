// Stand-in for restart.exe, the PDP's restart tool that the Engineer starts beside itself when a project is
// activated ("restart.exe -xml:<PDP_Config.xml>"): restarts the installed SIGUARD PDP services, through the
// service control stand-in (stubs/ServiceControl), each with the arguments the tool was given.
using System;
using System.ServiceProcess;

namespace Stubs.Restart
{
	public static class RestartExe
	{
		private static readonly string[] Services = { "SIGUARD-PDP", "SIGUARD-ISD", "SIGUARD-PDCServer" };

		public static int Main(string[] args)
		{
			int restarted = 0;
			foreach (string name in Services)
			{
				ServiceController service = new ServiceController();
				service.ServiceName = name;
				try
				{
					if (service.Status == ServiceControllerStatus.Running)
						service.Stop();
				}
				catch (InvalidOperationException)
				{
					continue;   // not installed
				}
				service.Start(args);
				Console.WriteLine(name + " restarted: " + string.Join(" ", args));
				restarted++;
			}
			if (restarted == 0)
				Console.WriteLine("No SIGUARD PDP service is installed.");
			return restarted == 0 ? 1 : 0;
		}
	}
}
