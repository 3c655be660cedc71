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
    unknown = 18
  }
}
