/*
 * Picks one of several state styles according to a numeric measurement. Each
 * GeoItemStyle_StateElement covers a value range, and every OnMeasurementUpdate overload converts
 * its input to double. The double overload then makes the first element whose range contains the
 * value the current one. The XML methods emit output from that current element and tag it with
 * this style's id. The initial current element is the one whose id equals the default state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemStyle_State : IxGeoItemStyle
    {

        /// <summary>
        /// Stays null when no element matches the default state id and no later value falls in any
        /// range.
        /// </summary>
        GeoItemStyle_StateElement m_CurrentStyle;
        double m_currentValue;
        string m_Id;

        #region IxGeoItemStyle Members

        /// <summary>
        /// The new instance gets its own list but the same element objects. Its current value and
        /// current style start over from the default state.
        /// </summary>
        public IxGeoItemStyle Clone()
        {
            IxGeoItemStyle style = new GeoItemStyle_State(this.m_Id, this.m_StateStyles, this.m_defaultState);
            return style;
        }

        #endregion
        private List<GeoItemStyle_StateElement> m_StateStyles = new List<GeoItemStyle_StateElement>();
        private string m_defaultState = "";

        public GeoItemStyle_State(string id, IEnumerable<GeoItemStyle_StateElement> StateStyles, string DefaultState)
        {
            m_Id = id;
            // With this start value, an update of exactly 5 before any other value reports no
            // change.
            m_currentValue = 5;
            m_defaultState = DefaultState;
            m_StateStyles.AddRange(StateStyles);

            if (m_StateStyles.Count() > 0)
            {
                foreach (var state in m_StateStyles)
                {
                    if (state.Id == m_defaultState)
                    {
                        m_CurrentStyle = state;
                        break;
                    }
                }
            }

        }



        public bool OnMeasurementUpdate(long value)
        {
            return OnMeasurementUpdate(Convert.ToDouble(value));
        }

        public bool OnMeasurementUpdate(bool value)
        {
            return OnMeasurementUpdate(Convert.ToDouble(value));
        }

        public bool OnMeasurementUpdate(int value)
        {
            return OnMeasurementUpdate(Convert.ToDouble(value));
        }

        /// <summary>
        /// Returns true whenever the value differs from the last one, even if the current element
        /// stays the same or no range matches. Elements are tested in list order, so an overlap
        /// goes to the earlier one. Example: going from 5 to 7 with current range [0,10] returns
        /// true and keeps the style.
        /// </summary>
        public bool OnMeasurementUpdate(double value)
        {
            bool hasChanged = false;

            if (m_currentValue != (double)value)
            {   
                hasChanged = true;
                m_currentValue = (double)value;
                foreach (GeoItemStyle_StateElement iter in m_StateStyles)
                {
                    if (iter.hasValue(m_currentValue))
                    {
                        if (m_CurrentStyle == iter)
                        {
                            break;
                        }
                        m_CurrentStyle = iter;
                        hasChanged = true;
                        break;
                    }
                }

            }

            return hasChanged;
        }
        #region IxGeoItemStyle Members

        /// <summary>
        /// Emits every state in one StyleSet and gives each child the id of this style followed by
        /// the state id, e.g. "pump" and "Alarm" give "pumpAlarm".
        /// </summary>
        public System.Xml.XmlElement createFixStyle(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement element = xmlDoc.CreateElement("StyleSet");

            foreach (GeoItemStyle_StateElement iter in m_StateStyles)
            {
                var childElement = iter.createFixStyle(xmlDoc);
                childElement.SetAttribute("id", m_Id + iter.Id);
                element.AppendChild(childElement);
            }

            return element;
        }

        /// <summary>
        /// Reads the current style under a lock on the state list. With no current style an empty
        /// Style element is returned.
        /// </summary>
        public System.Xml.XmlElement createStyleNode(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement element = xmlDoc.CreateElement("Style");
            lock (m_StateStyles)
            {
                if (m_CurrentStyle != null)
                {
                    element = m_CurrentStyle.createStyleNode(xmlDoc);
                    element.SetAttribute("Id", m_Id);
                }
            }
            return element;
        }

        /// <summary>
        /// The element's own targetId is overwritten with this style's id, so updates address the
        /// state style as a whole.
        /// </summary>
        public System.Xml.XmlElement updateStyleNode(System.Xml.XmlDocument xmlDoc)
        {

            XmlElement element = xmlDoc.CreateElement("Style");

            if (m_CurrentStyle != null)
            {
                element = m_CurrentStyle.updateStyleNode(xmlDoc);
                element.SetAttribute("targetId", m_Id);
            }

            return element;
        }

        public string Id
        {
            get { return m_Id; }
        }

        /// <summary>
        /// Comes from the default-state element, not the current one; it is "" when no element has
        /// the default id.
        /// </summary>
        public string StandardIconPath
        {
            get
            {
                foreach (IxGeoItemStyle iter in m_StateStyles)
                {
                    if (iter.Id == m_defaultState)
                    {
                        return iter.StandardIconPath;
                    }
                }

                return "";
            }
        }
        #endregion
    }
}
