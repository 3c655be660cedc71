/*
 * Describes one state of a state-driven style: a value range whose two ends can each be open or
 * closed, plus the style XML passed to the base class. hasValue tests a measurement against that
 * range, and GeoItemStyle_State uses it to choose its current element, while StandardIconPath
 * reads the icon link from the style XML.
 */
#region Using Directives

using System;
using Siemens.Energy.Siguard.Engineer.Domain.Services;
using System.Xml;

#endregion

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoItemStyle_StateElement : GeoItemStyle, IxGeoItemStyle
  {
    private double m_ValueMin;
    private bool m_MinIn = false;
    private double m_ValueMax;
    private bool m_MaxIn = false;

    public GeoItemStyle_StateElement(String id, double max, bool maxIn, double min, bool minIn, XmlElement styleElement)
      : base(id, "", styleElement)
    {
      m_MaxIn = maxIn;
      m_MinIn = minIn;
      m_ValueMax = max;
      m_ValueMin = min;
    }

    /// <summary>
    /// With min 0, max 10, minIn true and maxIn false, 0 is inside and 10 is outside. With both
    /// flags false, both ends are excluded, and a min above max matches no value.
    /// </summary>
    public bool hasValue(double value)
    {
      bool ret = false;
      if (m_MinIn && m_MaxIn)
      {
        if ((value <= m_ValueMax) && (value >= m_ValueMin))
          ret = true;
      }
      else if (m_MinIn)
      {
        if ((value < m_ValueMax) && (value >= m_ValueMin))
          ret = true;
      }
      else if (m_MaxIn)
      {
        if ((value <= m_ValueMax) && (value > m_ValueMin))
          ret = true;
      }
      else
      {
        if ((value < m_ValueMax) && (value > m_ValueMin))
          ret = true;
      }
      return ret;
    }

    public String StandardIconPath
    {
      get
      {
        if (m_StyleElement != null)
        {
          // The first href element anywhere under the style element wins, and without one, or
          // without style XML, the path is empty.
          XmlNodeList icons = m_StyleElement.GetElementsByTagName("href");
          if (icons.Count > 0)
          {
            return icons[0].InnerText;
          }
        }
        return "";
      }
    }

  }
}
