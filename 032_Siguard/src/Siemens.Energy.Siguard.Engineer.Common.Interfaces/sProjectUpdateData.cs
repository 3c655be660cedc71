/*
 * Pairs a project update type with its reason, which starts as UserEdit.
 */
namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class sProjectUpdateData
	{
		public eProjectUpdateType UpdateType;
		public eProjectUpdateReason Reason = eProjectUpdateReason.UserEdit;
	}
}
