/*
 * Holds the editable description of a geo item type, plus a small record that links a channel and
 * event to a style. GeoItemTypeProperties keeps its style names and geometry properties in
 * collections it owns and refills them whenever they are assigned. Clone relies on this to give
 * the copy its own collections, while the copy shares the image list and level-of-detail object
 * with the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoStyleReference
  {
    public long ChannelId;
    public long EventId;
    public eChannelSubValueType ValueType;
    public String StyleName;
    public String StyleId;
    public IxGeoItemStyle Style;

  	/// <summary>
  	/// Matching ignores case, and any string other than 'quality' yields Value, including 'value'
  	/// itself. A null string throws on the ToLower call.
  	/// </summary>
  	public eChannelSubValueType ConvertToValueType(String ValueTypeString)
    {
      eChannelSubValueType valueType = eChannelSubValueType.Value;
      switch (ValueTypeString.ToLower())
      {
        case "quality":
          valueType = eChannelSubValueType.Quality;
          break;
        case "value":
          valueType = eChannelSubValueType.Value;
          break;
      }
      return valueType;
    }

	}

  public class GeoItemTypeProperties : Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxGeoItemTypeProperties
  {
    #region Attributes

    private String _id;
    private String _name;
    private String _geometryType;
    /// <summary>
    /// The optional texts start as null, not as empty strings.
    /// </summary>
    private String _description = null;
    private String _snippet = null;
    private String _toolTip = null;

    private String _helptext = null;
    private String _standardIconPath = null;
    private ImageList _images = new ImageList();
    private List<String> _styleNames = new List<string>();
    private Dictionary<String, String> _geometryProperties = new Dictionary<string, string>();

    #endregion

      /// <summary>
      /// Only the id, name and geometry type are set here; the other values are filled in through
      /// the properties.
      /// </summary>
      public GeoItemTypeProperties(String Id, String Name, String GeometryType)
    {
      this._id = Id;
      this._name = Name;
      this._geometryType = GeometryType;
    }

    #region IxGeoItemTypeProperties Members

    public String Id
    {
      get { return this._id; }
      set { this._id = value; }
    }

    public String Name
    {
      get { return this._name; }
      set { this._name = value; }
    }

    public String GeometryType
    {
      get { return this._geometryType; }
      set { this._geometryType = value; }
    }
    public String Snippet
    {
      get { return this._snippet; }
      set { this._snippet = value; }
    }
    public String Description
    {
      get { return this._description; }
      set { this._description = value; }
    }
    public String ToolTip
    {
      get { return this._toolTip; }
      set { this._toolTip = value; }
    }
    public String HelpString
    {
      get { return this._helptext; }
      set { this._helptext = value; }
    }
    public ImageList Images
    {
      get { return this._images; }
      set { this._images = value; }
    }
    public Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxLevelOfDetail LevelOfDetail
    {
      get { return this._levelOfDetail; }
      set { this._levelOfDetail = value; }
    }
    public Dictionary<String, String> GeometryProperties
    {
      get { return this._geometryProperties; }
      // Entries are copied into the owned dictionary, so later changes to the dictionary passed in
      // do not show here, and null leaves it empty. Assigning the property its own dictionary
      // clears it before the copy and so empties it.
      set
      {
        this._geometryProperties.Clear();
        if (value != null)
        {
          foreach (KeyValuePair<String, String> item in value)
          {
            this._geometryProperties.Add(item.Key, item.Value);
          }
        }
      }
    }

    public IEnumerable<String> StyleNames
    {
      get { return this._styleNames; }
      // Works like GeometryProperties: the sequence passed in is copied, and a null one throws
      // from AddRange after the list has been cleared.
      set { this._styleNames.Clear(); this._styleNames.AddRange(value); }
    }

    #endregion
    /// <summary>
    /// Backing field for LevelOfDetail; it stays null until set.
    /// </summary>
    Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IxLevelOfDetail _levelOfDetail;

    #region ICloneable Members

    /// <summary>
    /// The clone gets copies of the style names and geometry properties but the same ImageList and
    /// level-of-detail objects, so a change to the images through one object shows in the other.
    /// </summary>
    public Object Clone()
    {
      GeoItemTypeProperties ret = new GeoItemTypeProperties(this._id, this._name, this._geometryType);
      ret.Description = this._description;
      ret.Snippet = this._snippet;
      ret.HelpString = this._helptext;
      ret.Images = this.Images;
      ret.StyleNames = this._styleNames;
      ret.ToolTip = this._toolTip;
      ret.GeometryProperties = this._geometryProperties;
      ret.LevelOfDetail = this._levelOfDetail;
      // The icon path field is private and has no property, so it is copied directly.
      ret._standardIconPath = this._standardIconPath;
      return ret;
    }

    #endregion
}
}
