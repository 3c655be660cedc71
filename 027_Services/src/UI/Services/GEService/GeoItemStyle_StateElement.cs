/*
 * Describes one state of a state style: a GeoItemStyle that also holds a numeric range, with each
 * end made inclusive or exclusive by its flag. The parent state style calls hasValue to decide
 * which state is current.
 */
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoItemStyle_StateElement : GeoItemStyle, IxGeoItemStyle
    {

        double m_ValueMin;
        bool m_MinIn;
        double m_ValueMax;
        bool m_MaxIn;

        public GeoItemStyle_StateElement(string id, double max, bool maxIn, double min, bool minIn, XmlElement styleElement)
            : base(id, "", styleElement)
        {
            m_MaxIn = maxIn;
            m_MinIn = minIn;
            m_ValueMax = max;
            m_ValueMin = min;
        }

        /// <summary>
        /// The flags choose one of four checks. Example: min 0 inclusive and max 10 exclusive
        /// accept 0 and 9.9 but reject 10.
        /// </summary>
        public bool hasValue(double value)
        {
            if (m_MinIn && m_MaxIn)
            {
                if (value <= m_ValueMax && value >= m_ValueMin)
                {
                    return true;
                }
            }
            else if (m_MinIn)
            {
                if (value < m_ValueMax && value >= m_ValueMin)
                {
                    return true;
                }
            }
            else if (m_MaxIn)
            {
                if (value <= m_ValueMax && value > m_ValueMin)
                {
                    return true;
                }
            }
            else
            {
                if (value < m_ValueMax && value > m_ValueMin)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
