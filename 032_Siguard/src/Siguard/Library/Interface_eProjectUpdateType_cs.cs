namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// Could be used for the communication between different components 
    /// inside the System.
    /// </summary>
    public enum eProjectUpdateType
    {
        /// <summary>
        /// eAny is 0, which is the default of an unset field of this type. The other members count
        /// up from there.
        /// </summary>
        eAny,
        eChannelChanged,
        ePmu,
        eApplication,
        eCalculation,
        eGraphics,
        eDataDistribution,
        IGNORED,
        STATION,
        eUpdatePresentationLayer,
        NOSEPROTCURVE_SETTINGS,
        PSR_SETTINGS,
        Save,
        UPDATE_CALCULATION,
        UPDATE_CALCULATION_FACTOR
    }
}
