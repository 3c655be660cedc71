/*
 * Numbers five channel groups from 0 to 4, from Phasor to DFreq.
 */
namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
  public enum ChannelGroup
  {
    Phasor = 0,
    Analog = 1,
    Digital = 2,
    Freq = 3,
    DFreq = 4
  }
}
