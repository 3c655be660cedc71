/*
 * Gathers the names used by the geo configuration XML as string constants: GeoConfigTagCatalog for
 * element names, GeoConfigAttributeCatalog for attribute names, GeoConfigEnumCatalog for two state
 * values and GeoConfigReplaceStrings for percent-delimited placeholders. Element names cover the
 * configuration root, the web server, item types with state styles and icons, saved views with
 * camera values, data items, geometry, regions and per-item engineering data such as channel
 * references. Parsing and writing code matches names against these values. XML names are
 * case-sensitive, so spelling and case must stay exactly as written.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Constants
{
    //---------------------------------------------
    //GeoConfig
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
        /// <summary>
        /// The lowercase scale and href values mirror the spelling of the KML IconStyle and Icon
        /// children; changing their case would stop them matching.
        /// </summary>
        public const string scale = "scale";
        public const string Icon = "Icon";
        public const string href = "href";
        public const string Url = "Url";
        public const string GeoItemReference = "GeoItemReference";
        public const string GeoViewReference = "GeoViewReference";

        //---------------------------------------------
        //GeoView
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
        /// snippet here and Snippet further down are separate constants; XML matching is
        /// case-sensitive, so they select different elements.
        /// </summary>
        public const string snippet = "snippet";

        //---------------------------------------------
        //Tag GeoDataItems (DataLayer)
        public const string GeoItem = "GeoItem";
        public const string GeoItems = "GeoItems";
        public const string Snippet = "Snippet";

        //---------------------------------------------
        //Tag GeoViews (MapLayer)
        public const string GeoViews = "GeoViews";
        public const string GeoView = "GeoView";

        //---------------------------------------------
        //Tag Geometry
        public const string GeometryType = "GeometryType";
        public const string Geometry = "Geometry";

        //---------------------------------------------
        //Tag Region
        public const string Region = "Region";

        //---------------------------------------------
        //Tags for GeoItemConfiguration
        public const string EngineerData = "Engineer";
        /// <summary>
        /// Member names in this group differ from their values: Image holds "Icon", the same text
        /// as the Icon constant above, and EngineerData, HelpString and ToolTip hold "Engineer",
        /// "HelpText" and "ToolTipText".
        /// </summary>
        public const string Image = "Icon";
        public const string HelpString = "HelpText";
        public const string ToolTip = "ToolTipText";
        public const string ChannelReferences = "ChannelReferences";
        public const string Channel = "Channel";
        public const string PmuDevice = "PmuDevice";
        public const string EngineerConfiguration = "EngineerConfiguration";
        public const string SiguardUIConfiguration = "SiguardUIConfiguration";
        
    }

    //---------------------------------------------
    //GeoConfig
    public class GeoConfigAttributeCatalog
    {
        public const string Port = "Port";
        public const string ServiceName = "ServiceName";
        public const string Binding = "Binding";
        public const string id = "id";
        public const string description = "description";
        public const string name = "name";
        /// <summary>
        /// From here on the member names are lowercase but the attribute values are capitalized,
        /// for example selectable holds "Selectable"; lookups use the value.
        /// </summary>
        public const string pushing = "Pushing";
        public const string selectable = "Selectable";
        public const string showchildren = "ShowChildren";
        public const string hideonstart = "HideOnStart";
        public const string permanent = "Permanent";
        public const string threaded = "Threaded";
        public const string NetworkLink = "NetworkLink";
        public const string DefaultState = "DefaultState";
        public const string MinInIntervall = "MinInIntervall";
        public const string MaxInIntervall = "MaxInIntervall";
        public const string MaxValue = "MaxValue";
        public const string MinValue = "MinValue";
        public const string GeoItemType = "GeoItemType";
        public const string GeoItemTypeRef = "GeoItemTypeRef";      
        public const string displayedName = "displayedName";
        public const string order = "order";
        public const string GeometryType = "GeometryType";
        /// <summary>
        /// ImageState is the reverse case: a capitalized member whose value starts in lowercase.
        /// </summary>
        public const string ImageState = "imageState";
        public const string IconPath = "IconPath";
    }
    public class GeoConfigEnumCatalog
    {
        /// <summary>
        /// State values compared as exact lowercase text.
        /// </summary>
        public const string normal= "normal";
        public const string selected = "selected";
    }
    public class GeoConfigReplaceStrings
    {
        /// <summary>
        /// The tokens include their surrounding percent signs, so any search for them must look for
        /// the whole token, such as "%IconPath%".
        /// </summary>
        public const string IconPath = "%IconPath%";
        public const string InstallPath = "%InstallPath%";
    }
}
