/*
 * Turns a parsed KML document into a KmlNode tree, and single elements into WinForms tree nodes.
 * CreateTree walks the element children of the document element, and AddElement recurses
 * depth-first through every element below them. Only element names in the accepted table get a
 * KmlNode of their own, so an unlisted element such as Document or Style is passed over while its
 * element descendants are still visited. getType and CreateNode read the same table, so adding a
 * name there changes both the tree's shape and how a node is labelled.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Builds the tree of an opened KML document for the KML import: its folders, placemarks and their contents.
    /// </summary>
    public static class KmlNodeFactory
    {
        /// <summary>
        /// Keys are matched case-sensitively against the element's qualified Name, so a prefixed
        /// name such as kml:Placemark does not match.
        /// </summary>
        private static readonly Dictionary<string, eKmlNodeType> _acceptedNodes = new Dictionary<string, eKmlNodeType>
        {
            { "kml", eKmlNodeType.Folder }, { "Folder", eKmlNodeType.Folder }, { "NetworkLink", eKmlNodeType.Folder },
            { "Placemark", eKmlNodeType.Object },
            { "coordinates", eKmlNodeType.Property }, { "name", eKmlNodeType.Property }, { "description", eKmlNodeType.Property },
            { "snippet", eKmlNodeType.Property }, { "Region", eKmlNodeType.Property }, { "LookAt", eKmlNodeType.Property },
            { "Camera", eKmlNodeType.Property }
        };

        public static KmlNode CreateTree(XmlDocument xmlDoc)
        {
            KmlNode root = new KmlNode();
            // A document without a document element gives back the bare root.
            if (xmlDoc.DocumentElement != null)
            {
                // The document element itself gets no node; its children are given the root as
                // parent.
                foreach (XmlNode child in xmlDoc.DocumentElement.ChildNodes)
                {
                    // Text, comment and whitespace nodes are skipped; only elements can carry an
                    // accepted name.
                    if (child.NodeType == XmlNodeType.Element)
                    {
                        AddElement((XmlElement)child, root);
                    }
                }
            }
            return root;
        }

        public static TreeNode CreateNode(XmlElement element)
        {
            TreeNode node = new TreeNode(element.Name);
            // A name element shows its value in the label, e.g. <name>Site A</name> gives the text
            // "name: Site A" and no tooltip.
            if (element.Name == "name")
            {
                node.Text = element.Name + ": " + element.InnerText;
            }
            else if (getType(element) == eKmlNodeType.Property)
            {
                // Other property elements keep the bare tag as text and show their content, such
                // as a coordinate list, only as a tooltip.
                node.ToolTipText = element.InnerText;
            }
            // The image is picked by element name, so each element kind can have its own icon.
            node.ImageKey = element.Name;
            return node;
        }

        public static eKmlNodeType getType(XmlElement element)
        {
            eKmlNodeType type;
            // An unlisted name gives NotUsed instead of throwing.
            return _acceptedNodes.TryGetValue(element.Name, out type) ? type : eKmlNodeType.NotUsed;
        }

        private static void AddElement(XmlElement element, KmlNode parent)
        {
            // An unlisted element creates no node, and its descendants receive the same parent;
            // e.g. kml > Document > Placemark gives the Placemark the root as parent.
            KmlNode node = _acceptedNodes.ContainsKey(element.Name) ? new KmlNode(element, parent) : parent;
            foreach (XmlNode child in element.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    AddElement((XmlElement)child, node);
                }
            }
        }
    }
}
