namespace Engineer.Infrastructure.Interface.CommonModuleServices
{
    /// <summary>
    /// The unit types of measurements and calculations; the values are the project's unit type IDs
    /// (PDP_Config.xml UnitTypes), followed by the kinds an input of a formula may ask for.
    /// </summary>
    public class Unittype
    {
        public enum Unit
        {
            Undefined = 0,
            Ampere = 1,
            Voltage = 2,
            Watt = 3,
            Var = 4,
            Va = 5,
            Degree = 6,
            Hertz = 7,
            FrequencyChange = 8,
            Percent = 9,
            Analog = 10,
            Phasor = 11,
            UserDefinedType = 12
        }
    }
}
