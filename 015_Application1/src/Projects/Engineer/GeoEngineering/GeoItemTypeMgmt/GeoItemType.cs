/*
 * Pairs a geo item type's properties with its list of styles, copying the given styles into a list
 * of its own.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoItemType : IxGeoItemType
  {
    private IxGeoItemTypeProperties _properties;
    private List<IxGeoItemStyle> m_styles = new List<IxGeoItemStyle>();
    private Dictionary<String, String> m_geometryProperties;

    public GeoItemType(IxGeoItemTypeProperties properties, IEnumerable<IxGeoItemStyle> Styles)
    {
      this._properties = properties;
      m_styles.AddRange(Styles);
      // This keeps the dictionary object the properties returned at this moment.
      // GeoItemTypeProperties refills its dictionary in place, so for that class the two stay in
      // step.
      m_geometryProperties = this._properties.GeometryProperties;
    }

    public IxGeoItemTypeProperties Properties
    {
      get { return _properties; }
    }

    public IEnumerable<IxGeoItemStyle> Styles
    {
      get { return m_styles; }
    }

    public IDictionary<String, String> GeometryProperties
    {
      get { return this.m_geometryProperties; }
    }
}
}
