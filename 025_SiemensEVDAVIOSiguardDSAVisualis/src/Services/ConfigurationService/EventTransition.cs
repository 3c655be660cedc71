/*
 * Pairs an eEventTransition value with a text for IEventTransition; both properties read and write
 * their fields directly, with no validation.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	class EventTransition : Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IEventTransition
	{
		SSIManagedLibrary.eEventTransition _transition;
		string _text;

		public SSIManagedLibrary.eEventTransition Transition
		{
			get { return _transition; }
			set { _transition = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}
}
