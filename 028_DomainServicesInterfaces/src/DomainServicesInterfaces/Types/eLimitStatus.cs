namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
    #region enum eLimitStatus

    /// <summary>
    /// Members take implicit values in declaration order, for example UNCHANGED = 0, TERMINATED = 6
    /// and ChangeTo10 = 23. Inserting or reordering a member shifts every later value wherever the
    /// numbers are stored or compared.
    /// </summary>
    public enum eLimitStatus
    {
        UNCHANGED,
        CHANGED_TO_CONFIG,
        CHANGED_TO_NEW,
        SUSPENDED,
        UPDATED,
        UPDATED_CLASS_C,
        TERMINATED,
        // states of a curve limit being edited in a chart
        NO_LIMIT,
        NEW_POINT_CREATED,
        TWO_POINTS,
        CREATED_CURVE,
        CREATED_VERTICAL,
        EDIT_VERTICAL,
        FINISH_VERTICAL,
        // states of the curve limit views and the limit editor (measurement limit module)
        CloseCurveLimit,
        LimitEditorLaunched,
        ApplyAll,
        CancelAll,
        // states of the PDP's limit handling the power system status view follows
        TimeResyncReset,
        StartUp,
        ServerDown,
        ChangeTo1000,
        ChangeTo1001,
        ChangeTo10
    };

    #endregion
}
