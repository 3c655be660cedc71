// Stand-in for System.ServiceProcess.ServiceController of System.ServiceProcess.dll: mono's throws
// NotImplementedException on Linux. Holds the members SSC (034) calls; the services' states live in
// ServiceStore (files on this machine), so they last between runs. Starting a service records it as running
// with its start arguments (the services' own binaries are Windows programs and are not run).
// Because this stand-in uses the System.ServiceProcess namespace, no project may reference both
// Siguard.Stubs and System.ServiceProcess.dll.
using System.Collections.Generic;
using System.Threading;
using Stubs.ServiceControl;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		Running = 4
	}

	public class TimeoutException : SystemException
	{
		public TimeoutException(string message) : base(message) { }
	}

	public class ServiceController
	{
		public ServiceController()
		{
			MachineName = ".";
		}

		public string ServiceName { get; set; }

		public string MachineName { get; set; }

		public string DisplayName
		{
			get { return Open()["DisplayName"]; }
		}

		public ServiceControllerStatus Status
		{
			get { return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), Open()["state"]); }
		}

		public void Start(string[] args)
		{
			Change(ServiceControllerStatus.Stopped, ServiceControllerStatus.Running, string.Join(" ", args));
		}

		public void Stop()
		{
			Change(ServiceControllerStatus.Running, ServiceControllerStatus.Stopped, null);
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			DateTime end = DateTime.UtcNow + timeout;
			while (Status != desiredStatus)
			{
				if (DateTime.UtcNow >= end)
					throw new TimeoutException("Time out has expired and the operation has not been completed.");
				Thread.Sleep(250);
			}
		}

		private void Change(ServiceControllerStatus from, ServiceControllerStatus to, string arguments)
		{
			Dictionary<string, string> service = Open();
			if (service["state"] != from.ToString())
				throw new InvalidOperationException("Cannot change service " + ServiceName + " on computer '" + MachineName + "': it is " + service["state"] + ".");
			service["state"] = to.ToString();
			if (arguments != null)
				service["arguments"] = arguments;
			ServiceStore.Write(ServiceName, service);
		}

		private Dictionary<string, string> Open()
		{
			if (!ServiceStore.IsThisMachine(MachineName))
				throw new InvalidOperationException("Cannot open Service Control Manager on computer '" + MachineName + "'.");
			Dictionary<string, string> service = ServiceStore.Read(ServiceName);
			if (service == null)
				throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '" + MachineName + "'.");
			return service;
		}
	}
}
