/*
 * Lists measurement units: Any is 0 and No_Unit is 9, with the physical quantities numbered 1
 * through 8 between them.
 */
namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public enum UnitEnum : int
    {
        Any = 0,
        Current = 1,
        Voltage = 2,
        Active_Power = 3,
        Reactive_Power = 4,
        Apparent_Power = 5,
        Phase = 6,
        Frequency = 7,
        Freq_Deviation = 8,
        No_Unit = 9
    }
}
