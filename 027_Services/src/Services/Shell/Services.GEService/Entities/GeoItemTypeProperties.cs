/*
 * Holds the descriptive data of one geo item type: identity, texts, images, level of detail, style
 * names and geometry properties. The constructor sets id, name and geometry type, and the rest is
 * filled through setters. The collection setters copy the incoming contents into the object's own
 * list and dictionary instead of keeping the caller's instance.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	public class GeoItemTypeProperties : IxGeoItemTypeProperties
	{

		public GeoItemTypeProperties(string Id, string Name, string GeometryType)
		{
			_id = Id;
			_name = Name;
			_geometryType = GeometryType;
		}


		public string Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string GeometryType
		{
			get { return _geometryType; }
			set { _geometryType = value; }
		}

		public string Snippet
		{
			get { return _snippet; }
			set { _snippet = value; }
		}

		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		public string ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = value; }
		}

		public string HelpString
		{
			get { return _helptext; }
			set { _helptext = value; }
		}

		public ImageList Images
		{
			get { return _images; }
			set { _images = value; }
		}

		public IxLevelOfDetail LevelOfDetail
		{
			get { return _levelOfDetail; }
			set { _levelOfDetail = value; }
		}

		public IEnumerable<string> StyleNames
		{
			get { return _styleNames; }
			set
			{
				_styleNames.Clear();				
				_styleNames.AddRange(value);
			}
		}

		public Dictionary<string, string> GeometryProperties
		{
			get { return _geometryProperties; }
			set
			{
				_geometryProperties.Clear();
				// A null value only empties the dictionary, so the property stays an empty
				// dictionary rather than becoming null.
				if (value != null)
				{
					foreach (KeyValuePair<string, string> kvp in value)
					{
						_geometryProperties.Add(kvp.Key, kvp.Value);
					}
				}
			}
		}

		/// <summary>
		/// Builds a partly deep copy: the StyleNames and GeometryProperties setters copy their
		/// entries into the clone's own collections, while the ImageList and the level-of-detail
		/// object are shared with the original, so adding an image through one shows on both.
		/// </summary>
		public object Clone()
		{
			GeoItemTypeProperties clone = new GeoItemTypeProperties(_id, _name, _geometryType);
			clone.Description = _description;
			clone.Snippet = _snippet;
			clone.HelpString = _helptext;
			clone.Images = Images;
			clone.StyleNames = _styleNames;
			clone.ToolTip = _toolTip;
			clone.GeometryProperties = _geometryProperties;
			clone.LevelOfDetail = _levelOfDetail;
			return clone;
		}

		private IxLevelOfDetail _levelOfDetail;
		private string _id;
		private string _name;
		private string _geometryType;
		private string _description;
		private string _snippet;
		private string _toolTip;
		private string _helptext;
		private ImageList _images = new ImageList();
		private List<string> _styleNames = new List<string>();
		private Dictionary<string, string> _geometryProperties = new Dictionary<string,string>();

    }
}
