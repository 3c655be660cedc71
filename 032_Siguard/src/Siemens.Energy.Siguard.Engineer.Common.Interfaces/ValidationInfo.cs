/*
 * Carries one validation result: its message type, its topic and the text shown to the user.
 */
namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class ValidationInfo
	{
		#region public member data

		public eValidationTopic Topic;

		public eValidationMsgType ValidationType;
		public string Message;
		
		#endregion

		#region constructor
		/// <summary>
		/// Creates a validation entry.
		/// </summary>
		/// <param name="msgType"></param>
		/// <param name="topic"></param>
		/// <param name="message"></param>
		public ValidationInfo(
			eValidationMsgType	msgType,
			eValidationTopic		topic,
			string					message)
		{
			this.ValidationType = msgType;
			this.Topic = topic;
			this.Message = message;
		}
		#endregion

		#region properties
		/// <summary>
		/// Gives back Message unchanged, so a tooltip shows the same text as the message itself.
		/// </summary>
		public string ToolTipMessage
		{
			get { return Message; }
		}
		#endregion
	}
}
