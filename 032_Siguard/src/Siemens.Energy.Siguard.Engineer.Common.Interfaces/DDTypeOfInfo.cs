/*
 * Lists the pieces of PDC server, PMU server and channel data, numbered 0 to 18. The later names
 * are aliases that reuse those numbers. For example, PDCIPADDRESS, PDCServerIPAddr and
 * LocalIPAddress are all 2 and compare equal.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
  public enum DDTypeOfInfo
  {
    PDCServerName = 0,
    PDCServerID = 1,
    LocalIPAddress = 2,
    LocalPort = 3,
    RemotePort = 4,
    RemoteIPAddress = 5,
    InternalName = 6,
    ReportingRate = 7,
    CommunicationType = 8,
    StationName = 9,
    PMUServerID = 10,
    SubstMagn = 11,
    SubstAngle = 12,
    Subst = 13,
    ChannelName = 14,
    MeasurementName = 15,
    Type = 16,
    fnom = 17,
    unknown = 18,

    // the names the data distribution view sends and its presenter switches on
    PDCSERVER = PDCServerName, PDCID_USER = PDCServerID, PMUID_USER = PMUServerID,
    PDCServerIPAddr = LocalIPAddress, PDCIPADDRESS = LocalIPAddress,
    PDCServerPort = LocalPort, PDCLOCALPORT = LocalPort,
    PDCServerRemotePort = RemotePort, PDCREMOTEPORT = RemotePort,
    PDCServerRemoteIPAddr = RemoteIPAddress, PDCREMOTEADDRESS = RemoteIPAddress,
    PDCServerInternalName = InternalName, PDCNAME = InternalName,
    PDCServerReportingRate = ReportingRate, REPRATE = ReportingRate,
    PDCServerComType = CommunicationType, COMMTYPE = CommunicationType,
    PMUStationName = StationName, STATIONNAME = StationName,
    PMUNominal = fnom, FNOM = fnom,
    MCSubstMagn = SubstMagn, VSUBSTRLI = SubstMagn,
    MCSubstAngle = SubstAngle, VSUBSTANG = SubstAngle,
    MCsignalname = ChannelName, NAME = ChannelName,
    PDCServerSingalName = MeasurementName, MEASUREMENT = MeasurementName,
    MCMeasurementMode = Type, TYPE = Type,
    /// <summary>
    /// Because aliases share values, one switch cannot list both an alias and its base name as
    /// cases, and ToString on such a value may give either name.
    /// </summary>
    MCTypeOfInfoUndefined = unknown
  }
}
