/*
 * Numbers the kinds of measurement channel from 0 to 19, covering voltage, current, frequency,
 * phasor forms and their parts.
 */
namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
  public enum ChannelType
  {
    /// <summary>
    /// voltage
    /// </summary>
    V = 0,
    /// <summary>
    /// Current
    /// </summary>
    C = 1,
    /// <summary>
    /// frequency
    /// </summary>
    Freq = 2,
    /// <summary>
    /// df/dt
    /// </summary>
    DFreq = 3,
    S = 4,
    R = 5,
    P = 6,
    Digital = 7,
    /// <summary>
    /// undefined is 8, not 0, so an unset ChannelType reads as V.
    /// </summary>
    undefined = 8,
    PHASOR_CARTESIAN = 9,
    PHASOR_CARTESIAN_CURRENT = 10,
    PHASOR_CARTESIAN_VOLTAGE = 11,
    PHASOR_POLAR_CURRENT = 12,
    PHASOR_POLAR_VOLTAGE = 13,
    magnitude = 14,
    angle = 15,
    frequencyDeviation = 16,
    Real = 17,
    Imaginary = 18,
    DFDT = 19
  }
}
