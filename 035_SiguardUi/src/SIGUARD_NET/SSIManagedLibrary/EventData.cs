namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
    /// <summary>
    /// Events are compared with Equals(IxEventData), which is an overload, not an override of
    /// object.Equals. Hash-based collections and == therefore still use reference identity.
    /// </summary>
    public class EventData: IxEventData
    {
        private long _id = 0;
        private long _time = 0;
        private eEventElement _element = eEventElement.eNoElem;
        private string _message = "";
        private string _name = "";
        private string _computerName = "";

        /// <summary>
        /// A new event starts as an appearing failure, and its Time stays 0 until a positive value
        /// is set.
        /// </summary>
        private eEventIncidence _incidence = eEventIncidence.eFailure;
        private eEventTransition _transition = eEventTransition.Appearing ;
        
        //--------------------Construktion
        public EventData()
        {
        }
        //--------------------Destruktion
        ~EventData()
        {
            _message = "";
            _name = "";
            _computerName = "";
        }

        //----------------------------------------------------------
        #region IxEventData-Member:
	
        public long Time
        {
            get
            {
                return _time;
            }
            set
            {
                // Zero and negative values are ignored and the previous time is kept, so 0 remains
                // the mark of an unset time.
                if (value > 0)
                {
                    _time = value;
                }
            }
        }

        public eEventIncidence Incidence
        {
            get
            {
                return _incidence ;
            }
            set
            {
                _incidence = value  ;
            }
        }

        public eEventTransition Transition
        {
            get
            {
                return _transition ;
            }
            set
            {
                _transition = value ;
            }
        }

        public eEventElement ElementType
        {
            get
            {
                return _element;
            }
            set
            {
                _element = value;
            }
        }

        public string ElementName
        {
            get
            {
                return _name ;
            }
            set
            {
                _name = value ;
            }
        }

        public string Message
        {
            get
            {
                return _message ;
            }
            set
            {
                _message = value ;
            }
        }

        public string ComputerName
        {
            get
            {
                return _computerName ;
            }
            set
            {
                _computerName = value  ;
            }
        }

        public long ElementId
        {
            get
            {
                return _id ;
            }
            set
            {
                _id = value ;
            }
        }

        /// <summary>
        /// Is used to compare an EventData with one in
        /// of an EventDataContainer.
        /// </summary>
        /// <param name="data">IxEventData</param>
        /// <returns>True if <paramref name="data"/> equals this event</returns>
        public bool Equals(IxEventData data)
        {
            // Compares Time, ElementType, ElementId, Incidence, ElementName and Transition.
            // Message and ComputerName are not compared, so two events that differ only in text
            // count as equal. A null data throws NullReferenceException here.
            if (data.Time != this._time)
            {
                return false;
            }

            if (data.ElementType != this._element)
            {
                return false;
            }
            
            if (data.ElementId != this._id)
            {
                return false;
            }
            
            if (data.Incidence != this._incidence)
            {
                return false;
            }

            // String != is ordinal and case-sensitive, so names differing only in case are
            // different elements.
            if (data.ElementName != this._name)
            {
                return false;
            }
            
            if (data.Transition != this._transition)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Is used to compare an two Events based on ElementType, ElementId and ElementName.
        /// Is used to find a disappearing event.
        /// </summary>
        /// <param name="data">IxEventData</param>
        /// <returns>True if <paramref name="data"/> equals this event</returns>
        public bool EqualElement(IxEventData data)
        {
            // Time, Transition and Incidence are not compared, so every occurrence of one element
            // matches.
            if (data.ElementId != this._id)
                return false;
            if (data.ElementType != this._element)
                return false;
            if (data.ElementName != this._name)
                return false;

            return true;
        }
        /// <summary>
        /// Is used to compare an two Events based on ElementType, ElementId, Incidence and ElementName.
        /// Is used to find a disappearing event.
        /// </summary>
        /// <param name="data">IxEventData</param>
        /// <returns>True if <paramref name="data"/> equals this event</returns>
        public bool EqualElementIncidence(IxEventData data)
        {
            // Time and Transition are not compared. This lets a Disappearing event find the stored
            // Appearing event with the same element and incidence.
            if (data.ElementId != this._id)
                return false;
            if (data.ElementType != this._element)
                return false;
            if (data.ElementName != this._name)
                return false;
            if (data.Incidence != this._incidence)
                return false;
            return true;
        }
        /// <summary>
        /// Returns a string containing the core infos of an event for debug purpose.
        /// </summary>
        /// <returns>string containing debug information</returns>
        public string DebugString()
        {
            string result = "";
            // Fields are separated by "; ", and the stored UTC ticks are shown in local time.
            result += SiguardTimeConverter.EventListLocalDateTimeString(this._time) + "; ";
            result += this._name + "; ";
            result += EventMessageProcessor.Instance.Transition(this._transition) + "; ";
            result += EventMessageProcessor.Instance.Incidence(this._incidence) + "; ";
            result += EventMessageProcessor.Instance.ElementType(this._element) + "; ";
            result += this._message.ToString() + "; ";
            result += this._computerName.ToString();
            
            return result;
        }
        #endregion
    }
}
