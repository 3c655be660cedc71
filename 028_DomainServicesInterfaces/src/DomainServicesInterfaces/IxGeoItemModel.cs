/*
 * Model of geo items and views built on WinForms TreeNode. RootNode anchors the tree, and NoteType
 * classifies a node as an eGeoTreeNodeType value. The editing methods take nodes from that tree:
 * create, move, rename, copy, cut, paste, delete and KML import. Properties leave as
 * IxGeoItemProperties through GetProperties or GetCurrentProperties and come back through
 * UpdateProperties. Map drags arrive with IxGpsData positions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoItemModel
    public interface IxGeoItemModel
    {
        #region Methods

        //##ModelId=44BBDF8B02F7
        void Reload();

        //##ModelId=44BBDF8B02DF
        eGeoTreeNodeType NoteType(TreeNode node);

        //##ModelId=44BBDF8B02B4
        void SetSelectedNode(TreeNode node);	

        void CreateNode(TreeNode parent, IxGeoItemProperties properties);

        void CreateNode(TreeNode parent, IxGeoViewProperties properties);

        /// <summary>
        /// This CreateNode overload has no parent node; it builds from an item type and a set of
        /// GPS points.
        /// </summary>
        void CreateNode(IxGeoItemTypeProperties properties, IEnumerable<IxGpsData> gpsData);

        void DragItemOnMap(IxGeoItemProperties properties, IxGpsData gpdData);
        void DragViewOnMap(IxGeoViewProperties properties, IxGpsData gpdData);

        void DragGpsOnMap(IxGpsData oldGpsData, IxGpsData newGpsData);

        void MoveNode(TreeNode parent, TreeNode node);

        void MoveNodes(TreeNode parent, IEnumerable<TreeNode> node);

        void RenameNode(TreeNode node, String name);

        /// <summary>
        /// Paste has no source argument, so it depends on nodes given to an earlier Copy or Cut
        /// call. The order value places the pasted nodes under the parent.
        /// </summary>
        void Paste(TreeNode parent, Int32 order);

        void Copy(IEnumerable<TreeNode> nodes);

        void Copy(TreeNode node);

        void Cut(IEnumerable<TreeNode> nodes);

        void Cut(TreeNode node);

        void Delete(IEnumerable<TreeNode> nodes);

        void Delete(TreeNode nodes);

        IxGeoItemProperties GetProperties(TreeNode node);

        IxGeoItemProperties GetCurrentProperties();

        /// <summary>
        /// Returns a Boolean and takes a leave flag; separate overloads exist for item and view
        /// properties.
        /// </summary>
        Boolean UpdateProperties(IxGeoItemProperties properties, Boolean leave);

        Boolean UpdateProperties(IxGeoViewProperties properties, Boolean leave);

        void ImportKml(TreeNode selectedNode, XmlElement element);

        void ImportKml(IxGeoItemProperties properties, XmlElement element);
        #endregion

        #region Properties

        //##ModelId=44BBDF8900E3
        ImageList ImageList
        {
            get;
        }

        //##ModelId=44BBDF880203
        TreeNode RootNode
        {
            get;
        }

        TreeNode LastNode
        {
            get;
        }
        #endregion
    }
    #endregion
}
