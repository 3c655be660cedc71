namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
    #region enum eLimitStatus

    public enum eLimitStatus
    {
        UNCHANGED,
        CHANGED_TO_CONFIG,
        CHANGED_TO_NEW,
        SUSPENDED,
        UPDATED,
        UPDATED_CLASS_C,
        TERMINATED
    };

    #endregion
}
