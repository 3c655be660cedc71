namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Value enumeration of Formula Types.
    /// </summary>
    public enum FormulaTypeEnum
    {
        /// <summary>
        /// Values are explicit. Any is 0, which is also what an unset field of this type holds.
        /// </summary>
        Any = 0,
        Digital = 1,
        Analog = 2,
        Phasor = 3,
    }
}
