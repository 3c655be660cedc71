/*
 * Picks one of several value-range styles for a map item from incoming measurements and writes it
 * out as XML. The constructor copies the range elements and makes the one whose Id equals the
 * default state current. Each OnMeasurementUpdate overload turns its input into a double and walks
 * the elements in list order, so the first element whose range holds the value becomes current.
 * createStyleNode and updateStyleNode then write the current element's XML under this object's id,
 * while createFixStyle writes every element at once. A value that falls in no range leaves the
 * current style unchanged.
 */
#region Using Directives

using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;
using Siemens.Energy.Siguard.Engineer.Domain.Services;

#endregion

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoItemStyle_State : IxGeoItemStyle
  {
    public static int No = 0;
    public static System.Collections.Hashtable hashtTable4colors_not_2_be_overridden = new System.Collections.Hashtable();
    public GeoItemStyle_StateElement m_CurrentStyle;
    private double m_currentValue;
    private String m_Id;
    private List<GeoItemStyle_StateElement> m_StateStyles = new List<GeoItemStyle_StateElement>();
    private String m_defaultState = "";

    /// <summary>
    /// The clone gets a new list holding the same element objects, and it starts again from the
    /// default state and the initial value 5 rather than from this object's current style.
    /// </summary>
    public IxGeoItemStyle Clone()
    {
      IxGeoItemStyle cloned = new GeoItemStyle_State(this.m_Id, m_StateStyles, m_defaultState);
      return cloned;
    }

    public GeoItemStyle_State(String id, IEnumerable<GeoItemStyle_StateElement> StateStyles, String DefaultState)
    {
      m_Id = id;
      // Updates are skipped when the value equals m_currentValue, so a first update of 5 keeps the
      // default style even if another range holds 5.
      m_currentValue = 5;
      m_defaultState = DefaultState;
      m_StateStyles.AddRange(StateStyles);

      // If no element's Id matches the default state, m_CurrentStyle stays null and the XML
      // methods return an empty Style element until an update matches a range.
      if (m_StateStyles.Count() > 0)
      {
        foreach (GeoItemStyle_StateElement itemStyle in m_StateStyles)
        {
          if (itemStyle.Id == m_defaultState)
          {
            m_CurrentStyle = itemStyle;
            break;
          }
        }
      }
    }

    public bool OnMeasurementUpdate(Int64 value)
    {
      return this.OnMeasurementUpdate(Convert.ToDouble(value));
    }

    public bool OnMeasurementUpdate(bool value)
    {
      return this.OnMeasurementUpdate(Convert.ToDouble(value));
    }

    public bool OnMeasurementUpdate(Int32 value)
    {
      return this.OnMeasurementUpdate(Convert.ToDouble(value));
    }

    public bool OnMeasurementUpdate(double value)
    {
      bool updated = true;

      if (m_currentValue != value)
      {
        m_currentValue = value;

        // List order decides overlapping ranges: with ranges [0,10] and [5,20], a value of 7
        // selects the first.
        foreach (GeoItemStyle_StateElement itemStyle_state in m_StateStyles)
        {
          if (itemStyle_state.hasValue(m_currentValue))
          {
            // If the matching element is already current, the search ends with no change.
            if (m_CurrentStyle == itemStyle_state)
              break;
            m_CurrentStyle = itemStyle_state;
            updated = true;
            break;
          }
        }
      }
      return updated;
    }

    public String Id
    {
      get { return m_Id; }
    }

    public String StandardIconPath
    {
      get
      {
        foreach (IxGeoItemStyle itemStyle in m_StateStyles)
        {
          if (itemStyle.Id == m_defaultState)
          {
             // The icon comes from the default-state element, not the current one, so it does not
             // follow measurement updates.
             return itemStyle.StandardIconPath;
          }
        }
        return "";
      }
    }

    public XmlElement createFixStyle(XmlDocument xmlDoc)
    {
      XmlElement style = xmlDoc.CreateElement("StyleSet");

      XmlElement element;
      foreach (GeoItemStyle_StateElement item in m_StateStyles)
      {
        element = item.createFixStyle(xmlDoc);
        // Each child id is this id followed directly by the element id, so 'pump' and 'on' give
        // 'pumpon'.
        element.SetAttribute("id", m_Id + item.Id);
        style.AppendChild(element);
      }
      return style;
    }

    public XmlElement createStyleNode(XmlDocument xmlDoc)
    {
      XmlElement el = xmlDoc.CreateElement("Style");
      // The current style is read and turned into XML while the lock on the element list is held.
      lock (m_StateStyles)
      {
        if (m_CurrentStyle != null)
        {
          el = m_CurrentStyle.createStyleNode(xmlDoc);
          el.SetAttribute("id", m_Id);
        }
      }
      return el;
    }

    public XmlElement updateStyleNode(XmlDocument xmlDoc)
    {
      XmlElement el = xmlDoc.CreateElement("Style");
      if (m_CurrentStyle != null)
      {
        el = m_CurrentStyle.updateStyleNode(xmlDoc);
        // Update nodes carry the id as targetId, whereas createStyleNode sets it as id.
        el.SetAttribute("targetId", m_Id);
      }
      return el;
    }
  }
}
