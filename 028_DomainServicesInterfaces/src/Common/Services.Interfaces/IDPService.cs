/*
 * Contract for data provider access and control. Providers for channel data, traces and events are
 * fetched by string name. Other members set state and then persist it (reference phasor, dynamic
 * limits, formulas), change resolution, locator and online mode, manage time slices and CSV
 * export, list channels, and report license and PDP state.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
	public interface IDPService
	{
		IxChannelDataProvider GetChannelDataProvider(string Name);
		IxTraceProvider GetTraceProvider(string Name);
		IxEventDataProvider GetEventDataProvider(string Name);

		/// <summary>
		/// SetReferencePhasor changes the reference; PersistReferencePhasor is a separate call that
		/// takes no channel id.
		/// </summary>
		void SetReferencePhasor(long ChannelId, bool Active);
		void PersistReferencePhasor();

		void ChangeResolution(int Resolution);
		void ChangeLocator(LocatorInformation locator);
		void ChangeOnline(bool IsOnline);

		/// <summary>
		/// UpdateDynamicLimit takes one ILimitData for a channel, while PersistDynamicLimit takes
		/// the whole list for that channel.
		/// </summary>
		void UpdateDynamicLimit(long ChannelId, ILimitData data);
		void PersistDynamicLimit(long ChannelId, List<ILimitData> data);

		IEnumerable<IxFunctionData> GetFunctionList();

		void SetPssSimulationMode(bool SimulationOn);

		// Formula-Support
		long AddFormula(string Name, int Unit, int FunctionId, IEnumerable<ParamData> Parameters);
		/// <summary>
		/// Formula channels are addressed by a long channel id, the same type AddFormula returns.
		/// </summary>
		void RemoveFormula(long ChannelId);
		void PersistFormula(long ChannelId);

		// Time-Slices Support
		int CurrentPermanentNumber();
		/// <summary>
		/// Time slices are addressed by name, except ExportTimeSlice, which also takes a permanent
		/// number like the one CurrentPermanentNumber returns.
		/// </summary>
		void SaveToCsv(string FileName);
		void ExportTimeSlice(string TimeSliceName, int PermanentNumber);
		void LoadTimeSlice(string TimeSliceName);
		void DeleteTimeSlice(string TimeSliceName);
		IxTimeSliceInfo TimeSliceNameProposal();
		IEnumerable<IxTimeSliceInfo> AllTimeSlices { get; }

		IEnumerable<ChannelInfo> CClassChannels { get; }

		IEnumerable<ChannelInfo> AllChannelIds { get; }
		ChannelInfo GetChannelInfo(long ChannelId);

		List<string> ChannelDataProvider { get; }
		LocatorInformation CurrentLocator { get; }

		bool IsLicenseInvalid { get; }
		bool IsPdpStateUp { get; }

		void OnConfigurationChange();
	}
}
