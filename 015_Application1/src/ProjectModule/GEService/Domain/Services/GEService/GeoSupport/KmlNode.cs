/*
 * Turns a KML XmlDocument into a KmlNode tree and builds WinForms TreeNode entries for single
 * elements. A static table maps each accepted element name to a node kind. CreateTree starts from
 * the children of the document element, and WorkNode recurses through them. WorkNode creates a
 * KmlNode only for accepted names; for any other element it passes that element's children to the
 * current parent. So wrappers that are not accepted drop out of the tree, while their accepted
 * descendants stay.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{

    public static class KmlNodeFactory
    {
        /// <summary>
        /// The table is filled once by the static constructor and uses the default case-sensitive
        /// comparer, so "placemark" is not accepted but "Placemark" is.
        /// </summary>
        private static Dictionary<string, eKmlNodeType> _acceptedNodes;

        static KmlNodeFactory()
        {
            _acceptedNodes = new Dictionary<string, eKmlNodeType>();
            _acceptedNodes.Add("kml", eKmlNodeType.Folder);
            _acceptedNodes.Add("Folder", eKmlNodeType.Folder);
            _acceptedNodes.Add("NetworkLink", eKmlNodeType.Folder);
            _acceptedNodes.Add("Placemark", eKmlNodeType.Object);
            _acceptedNodes.Add("coordinates", eKmlNodeType.Property);
            _acceptedNodes.Add("name", eKmlNodeType.Property);
            _acceptedNodes.Add("description", eKmlNodeType.Property);
            _acceptedNodes.Add("snippet", eKmlNodeType.Property);
            _acceptedNodes.Add("Region", eKmlNodeType.Property);
            _acceptedNodes.Add("LookAt", eKmlNodeType.Property);
            _acceptedNodes.Add("Camera", eKmlNodeType.Property);
        }

        public static TreeNode CreateNode(XmlElement element)
        {
            TreeNode node = new TreeNode(element.Name);
            // The switch sets only the text and tooltip; any name not listed shows just the bare
            // name.
            switch (element.Name)
            {
                case "Placemark":
                    // Placemark text ends in ": " with nothing after it.
                    node.Text = element.Name + ": " + "";
                    break;
                case "name":
                    node.Text = element.Name + ": " + (element.InnerText);
                    break;
                case "description":
                    node.Text = (element.Name);
                    node.ToolTipText = (element.InnerText);
                    break;
                case "coordinates":
                    node.Text = (element.Name);
                    node.ToolTipText = (element.InnerText);
                    break;
                case "Camera":
                case "LookAt":
                    node.Text = (element.Name);
                    node.ToolTipText = (element.InnerText);
                    break;
                case "Region":
                    node.Text = (element.Name);
                    node.ToolTipText = (element.InnerText);
                    break;
                // "visibility" has no entry in the accepted table, but it gets a label here, for
                // example "visibility: 1".
                case "visibility":
                    node.Text = (element.Name) + ": " + (element.InnerText);
                    break;
                default:
                    node.Text = (element.Name);
                    break;
            }
            // The element name is also the image key, so an image list keyed by names such as
            // "Placemark" supplies the icon.
            node.ImageKey = element.Name;
            return node;
        }

        public static bool AcceptedNode(XmlElement element)
        {
            // A null element returns false instead of throwing.
            if (element != null && _acceptedNodes.ContainsKey(element.Name))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The document element gets no KmlNode of its own, and RootNode is an empty node. A
        /// document with no root element throws at the ChildNodes access.
        /// </summary>
        public static KmlNode CreateTree(XmlDocument xmlDoc)
        {
            KmlNode RootNode = new KmlNode();
            XmlNodeList nodeList = xmlDoc.DocumentElement.ChildNodes;
            foreach (XmlNode node in nodeList)
            {
                // Text, comment and other non-element nodes are skipped at every level.
                if (node.NodeType == XmlNodeType.Element)
                {
                    WorkNode((XmlElement)node, RootNode);
                }
            }
            return RootNode;
        }

        public static eKmlNodeType getType(XmlElement element)
        {
            // Unlike AcceptedNode, this method reads element.Name without a null check. Any name
            // not in the table gives NotUsed.
            if (_acceptedNodes.ContainsKey(element.Name))
            {
                return _acceptedNodes[element.Name];
            }
            return eKmlNodeType.NotUsed;
        }

        private static void WorkNode(XmlElement element, KmlNode Parent)
        {
            if (element != null)
            {
                if (AcceptedNode(element))
                {
                    // The new node becomes the parent for this element's own element children.
                    KmlNode child = new KmlNode(element, Parent);
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            WorkNode((XmlElement)node, child);
                        }
                    }
                }
                else
                {
                    // For example, if an unaccepted "Document" holds two Placemarks, both are
                    // attached to Parent and sit beside Document's siblings.
                    foreach (XmlNode node in element.ChildNodes)
                    {
                        if (node.NodeType == XmlNodeType.Element)
                        {
                            WorkNode((XmlElement)node, Parent);
                        }
                    }
                }
            }
        }
    }
}
