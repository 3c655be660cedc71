/*
 * Holds an event element's id, name and type, set by the constructor, together with a public
 * dictionary from Int64 keys to lists of event data that callers read and fill directly.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    public class EventElementLog
    {
        public string _Name;
        public eEventElement _Type;
        public Int64 _Id;

        public Dictionary<Int64, List<IxEventData>> _events = new Dictionary<long, List<IxEventData>>();

        public EventElementLog(Int64 Id, string Name, eEventElement elementType)
        {
            _Id = Id;
            _Name = Name;
            _Type = elementType;
        }
        public void Clear()
        {
        }
        public void AddEvent(IxEventData eventdata)
        {
        }
        public void AddEvents(List<IxEventData> eventdata)
        {
        }
    }
}
