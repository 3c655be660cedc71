namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
	/// Possible reason for the object to be updated.
	/// </summary>
    public enum eProjectUpdateReason
    {
		/// <summary>
		/// The update is caused by an undo or redo operation.
		/// </summary>
        UndoRedo,
		
		/// <summary>
		/// The update is caused by explicit changes made by the user.
		/// </summary>
        UserEdit,

        /// <summary>
        /// NewProject has the value 2. Inserting a member before Save renumbers Save.
        /// </summary>
        NewProject,

		/// <summary>
		/// The project is being saved.
		/// </summary>
        Save
    }
}
