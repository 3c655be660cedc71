/*
 * Holds, as string constants, the names of the KML elements, attributes and values written into
 * the documents, so every writer uses one spelling for each tag.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    /// <summary>
    /// The KML tags, attributes and values the views write into the documents Google Earth loads.
    /// </summary>
    public static class KMLConst
    {
        public const string cUTFCode = "UTF-8";
        public const string cXMLNS = "xmlns";
        /// <summary>
        /// The KML 2.2 namespace, the value for the attribute named by cXMLNS.
        /// </summary>
        public const string cKMLRef = "http://www.opengis.net/kml/2.2";
        public const string cKMLNode = "kml";
        public const string cDocumentNode = "Document";
        public const string cNameNode = "name";
        public const string cDescriptionNode = "description";
        public const string cVisibilityNode = "visibility";
        public const string cOpen = "open";
        public const string cIdNode = "id";
        public const string cTargetId = "targetId";
        /// <summary>
        /// In KML a NetworkLink holds a Link whose href names another KML file to load.
        /// </summary>
        public const string cNetworkLink = "NetworkLink";
        public const string cUrlNode = "Link";
        public const string cHrefNode = "href";
        /// <summary>
        /// NetworkLinkControl, Update, targetHref and Change, Create and Delete make up the KML
        /// update message, which edits features already loaded from the file named by targetHref
        /// and addresses them by targetId.
        /// </summary>
        public const string cNetworkLinkControl = "NetworkLinkControl";
        public const string cUpdateNode = "Update";
        public const string cTargetHRefNode = "targetHref";
        public const string cChangeNode = "Change";
        public const string cCreateNode = "Create";
        public const string cDeleteNode = "Delete";
        /// <summary>
        /// check and checkHideChildren are values of listItemType inside a ListStyle; the second
        /// shows a checkbox for a folder but hides its children in the list.
        /// </summary>
        public const string cListStyleNode = "ListStyle";
        public const string cListItemTypeNode = "listItemType";
        public const string cCheck = "check";
        public const string cCheckHideChildren = "checkHideChildren";
    }
}
