namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// Could be used for the communication between different components 
    /// inside the System.
    /// </summary>
    public enum eProjectUpdateType
    {
        eAny,
        eChannelChanged,
        ePmu,
        eApplication,
        eCalculation,
        eGraphics,
        eDataDistribution,
        IGNORED,
        STATION,
        GridLines,      ///< the project is saved: views show their current item again
        All = eAny,
        IEC61850 = eDataDistribution
    }
}
