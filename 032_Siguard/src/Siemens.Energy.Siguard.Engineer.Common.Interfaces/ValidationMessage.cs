namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	/// <summary>
	/// The texts the validation view shows for the state of a validation.
	/// </summary>
	public static class ValidationMessage
	{
		public static readonly string ValidationInProgress = "Validation in progress ...";
		public static readonly string ValidationComplete = "Validation complete";
	}
}
