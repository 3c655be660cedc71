/*
 * Holds one event record for IEvent: an incidence key, an element type and two strings, each kept
 * in a plain field whose getter and setter add no checks.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	class Event : Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IEvent
	{
		SSIManagedLibrary.eEventIncidence _incidentKey;
		SSIManagedLibrary.eEventElement _elementType;
		string _text;
		string _addText;

		public SSIManagedLibrary.eEventIncidence IncidentKey
		{
			get { return _incidentKey; }
			set { _incidentKey = value; }
		}

		public SSIManagedLibrary.eEventElement ElementType
		{
			get { return _elementType; }
			set { _elementType = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		public string AddText
		{
			get { return _addText; }
			set { _addText = value; }
		}
	}
}
