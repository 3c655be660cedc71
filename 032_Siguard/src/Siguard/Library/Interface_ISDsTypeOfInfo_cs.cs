namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// Possible states for an ISD.
    /// </summary>
    /// \note Must not be changed. Used also in OperatorApp.
    public enum ISDsTypeOfInfo : int
    {
        /// <summary>
        /// Values are implicit from 0 in this order. Inserting or reordering a member shifts every
        /// later number.
        /// </summary>
        Name,
        active,
        error_static,
        warning_static,
        warning_dynamic,
        site_f,
        site_df_dt,
        site_is_active,
        time_dynamic,
        time_static,
        high2_static,
        high1_static,
        high1_dynamic
    }
}
