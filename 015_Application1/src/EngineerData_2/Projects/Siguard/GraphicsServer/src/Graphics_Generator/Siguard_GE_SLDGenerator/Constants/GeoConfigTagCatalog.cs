/*
 * Fixed element names for the geo configuration tree: web server settings, item types with their
 * style sets and states, items, views with look-at camera values, and channel and device
 * references. Several values, such as latitude and LookAt, equal those in the KML tag catalog but
 * are separate constants, so changing one catalog leaves the other as it was.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Constants
{
  public class GeoConfigTagCatalog
  {
    public const string GoogleEarthLayer = "GoogleEarthLayer";
    public const string GeoConfiguration = "GeoConfiguration";
    public const string GeoWebServer = "GeoWebServer";
    public const string GeoItemTypes = "GeoItemTypes";
    public const string GeoItemType = "GeoItemType";
    public const string Style = "Style";
    public const string StyleSets = "StyleSets";
    public const string StateStyle = "StateStyle";
    public const string State = "State";
    public const string IconStyle = "IconStyle";
    public const string scale = "scale";
    public const string Icon = "Icon";
    public const string href = "href";
    public const string Url = "Url";
    public const string GeoItemReference = "GeoItemReference";
    public const string GeoViewReference = "GeoViewReference";
    public const string altitudeMode = "altitudeMode";
    public const string heading = "heading";
    public const string tilt = "tilt";
    public const string range = "range";
    public const string altitude = "altitude";
    public const string latitude = "latitude";
    public const string longitude = "longitude";
    public const string LookAt = "LookAt";
    public const string coordinates = "coordinates";
    public const string description = "description";
    /// <summary>
    /// snippet and Snippet below differ only by case and hold two different strings, "snippet" and
    /// "Snippet".
    /// </summary>
    public const string snippet = "snippet";
    public const string GeoItem = "GeoItem";
    public const string GeoItems = "GeoItems";
    public const string Snippet = "Snippet";
    public const string GeoViews = "GeoViews";
    public const string GeoView = "GeoView";
    public const string GeometryType = "GeometryType";
    public const string Geometry = "Geometry";
    public const string Region = "Region";

    /// <summary>
    /// The value is "Engineer", not the member name.
    /// </summary>
    public const string EngineerData = "Engineer";
    /// <summary>
    /// Image holds "Icon", the same string as Icon above, so both members match the same element.
    /// </summary>
    public const string Image = "Icon";

    /// <summary>
    /// HelpString and ToolTip hold "HelpText" and "ToolTipText", which differ from their member
    /// names.
    /// </summary>
    public const string HelpString = "HelpText";
    public const string ToolTip = "ToolTipText";
    public const string ChannelReferences = "ChannelReferences";
    public const string Channel = "Channel";

    public const string PmuDevice = "PmuDevice";

    public const string EngineerConfiguration = "EngineerConfiguration";
    public const string SiguardUIConfiguration = "SiguardUIConfiguration";

  }
}
