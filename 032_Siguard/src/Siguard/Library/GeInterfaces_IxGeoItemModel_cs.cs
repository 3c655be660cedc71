/*
 * Contract for a tree model of geographic items and views, shown through WinForms TreeNodes and an
 * ImageList. Callers create, move, copy, cut, paste, delete and rename nodes, read or update the
 * properties behind a node, and import KML elements. Dragging on the map passes new GPS data for
 * an item, a view or a single point.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoItemModel
    {
        ImageList ImageList { get; }

        TreeNode RootNode { get; }
        TreeNode LastNode { get; }
        void Reload();

        /// <summary>
        /// Classifies a node with eGeoTreeNodeType as root, view, item or invalid.
        /// </summary>
        eGeoTreeNodeType NoteType(TreeNode node);

        void SetSelectedNode(TreeNode node);

        void CreateNode(TreeNode parent, IxGeoItemProperties properties);
        void CreateNode(TreeNode parent, IxGeoViewProperties properties);
        /// <summary>
        /// Creates a node from an item type and its GPS points; unlike the other overloads, it
        /// takes no parent node.
        /// </summary>
        void CreateNode(IxGeoItemTypeProperties properties,
                        IEnumerable<IxGpsData> gpsData);

        void DragItemOnMap(IxGeoItemProperties properties, IxGpsData gpdData);
        void DragViewOnMap(IxGeoViewProperties properties, IxGpsData gpdData);

        void DragGpsOnMap( IxGpsData oldGpsData, IxGpsData newGpsData);

        void MoveNode(TreeNode parent,
                      TreeNode node,
                      int order);

        void MoveNodes(TreeNode parent,
                       IEnumerable<TreeNode> node);

        // This function does *not* save or really rename the node in the underlying data structure.  
        // It just rename the node like every TreeView component is capable of.
        void RenameNode(TreeNode node, String name);

        /// <summary>
        /// Paste takes a parent and an order like MoveNode; Copy and Cut each accept one node or
        /// many.
        /// </summary>
        void Paste(TreeNode parent, int order);
        void Copy(IEnumerable<TreeNode> nodes);
        void Copy(TreeNode node);
        void Cut(IEnumerable<TreeNode> nodes);
        void Cut(TreeNode node);
        void Delete(IEnumerable<TreeNode> nodes);
        void Delete(TreeNode nodes);

        IxGeoItemProperties GetProperties(TreeNode node);
        IxGeoItemProperties GetCurrentProperties();

        Boolean UpdateProperties(IxGeoItemProperties properties,Boolean leave);
        Boolean UpdateProperties(IxGeoViewProperties properties, Boolean leave);

        /// <summary>
        /// KML can be imported either under a tree node or into the properties of an existing item.
        /// </summary>
        void ImportKml(TreeNode selectedNode, XmlElement element);
        void ImportKml(IxGeoItemProperties properties, XmlElement element);
    }
}
