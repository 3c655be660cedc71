/*
 * Describes one PDC server: communication type, local and remote IP endpoints, reporting rate, IDs
 * and names. It also holds a table of cMaxPMUServers (100) PMUServer slots that the constructor
 * creates up front. NoPMUServers starts at -1 with no server counted, and Clone hands the whole
 * object to HCloner.DeepCopy.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class PDCServer : ICloneable
	{
		#region Constructor

		public PDCServer ()
		{
			_PMUServers = new PMUServer[cMaxPMUServers];
			for (int i = 0; i < cMaxPMUServers; i++)
				_PMUServers[i] = new PMUServer();
			localAddr = IPAddress.None;
			remoteAddr = IPAddress.None;
		}
		#endregion

		#region public member data
		public string CommType;
		public IPAddress localAddr;
		public IPAddress remoteAddr;
		public ushort localPort;
		public ushort remotePort;
		public short RepRate;
		public uint PDCServerID;
		public uint internalPDCServerID;
		public string PDCServerName;
		public string name;


		PMUServer[] _PMUServers;
		public PMUServer[] PMUServers
		{
			get { return _PMUServers; }
		}

		public int NoPMUServers = -1;
		#endregion

		#region const, available for several objects
		public const int cMaxPMUServers = 100;
		#endregion

		#region public methodes

		/// <summary>
		/// Produces a deep clone of this PDCServer.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{
			return HCloner.DeepCopy(this);
		}
		#endregion

	}
}
