/*
 * Bundles one geo item type's properties with its styles and geometry properties; the styles are
 * copied into a private list, while the properties object and its geometry dictionary are held by
 * reference.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	public class GeoItemType : IxGeoItemType
	{
		private IxGeoItemTypeProperties _properties;
		private List<IxGeoItemStyle> m_styles = new List<IxGeoItemStyle>();
		private Dictionary<string, string> m_geometryProperties;

		public GeoItemType(IxGeoItemTypeProperties properties, IEnumerable<IxGeoItemStyle> Styles)
		{
			_properties = properties;
			// A null style sequence leaves the type with an empty style list.
			if (Styles != null)
			{
				m_styles.AddRange(Styles);
			}
			// When the properties carry no geometry dictionary, GeometryProperties returns null.
			if (_properties.GeometryProperties != null)
			{
				m_geometryProperties = _properties.GeometryProperties;
			}
		}

		public IxGeoItemTypeProperties Properties
		{
			get { return _properties; }
		}

		public IEnumerable<IxGeoItemStyle> Styles
		{
			get { return (m_styles); }
		}

		public IDictionary<string, string> GeometryProperties
		{
			get { return m_geometryProperties; }
		}
	}


}
