/*
 * Builds the tree and image list that a Windows Forms view uses to browse the configured geo item
 * types, and maps a clicked TreeNode back to its type's properties. Reload, which the constructor
 * runs, builds a placeholder root with one child per type and gathers every type's images into a
 * single ImageList. SetSelectedNode and GetProperties both find nodes through the root's
 * findChild. The selected type is the state that SetSelectedNode sets and GetCurrentProperties
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoItemTypeModel : IxGeoItemTypeModel
  {
    private GeoConfig _config;

    private GeoItemTypeTreeNode _rootNode;
    private GeoItemTypeTreeNode _selectedType;

    private ImageList _imlist = new ImageList();

    public GeoItemTypeModel(GeoConfig config)
    {
      this._config = config;
      this.Reload();
    }

    /// <summary>
    /// After Clear the root is null, so RootNode, SetSelectedNode and GetProperties need a Reload
    /// before they are used again.
    /// </summary>
    public void Clear()
    {
      this._rootNode = null;
      this._selectedType = null;
    }

    public void Reload()
    {
      this._imlist.Images.Clear();
      this._rootNode = new GeoItemTypeTreeNode(null);
      IEnumerable<IxGeoItemType> geoItemtypes = this._config.GeoItemTypes;
      if (geoItemtypes != null)
      {
        ImageList geoImages;
        GeoItemTypeTreeNode node;
        foreach (IxGeoItemType itemType in geoItemtypes)
        {
          geoImages = itemType.Properties.Images;
          for (int imIdx = 0; imIdx < geoImages.Images.Count; imIdx++)
          {
            // Images keep their keys, and tree nodes look for '<Id>_normal' and '<Id>_selected',
            // so a type's images need keys of that form to show as icons.
            this._imlist.Images.Add(geoImages.Images.Keys[imIdx], geoImages.Images[imIdx]);
          }
          node = new GeoItemTypeTreeNode(itemType);
          this._rootNode.AddChild(node);
        }
      }
    }

    public void SetSelectedNode(TreeNode node)
    {
      // findChild matches by reference first and then by node text, so a node whose text equals a
      // type's name selects that type. If nothing matches, the previous selection stays.
      GeoItemTypeTreeNode itemTypeNode = this._rootNode.findChild(node);
      if (itemTypeNode != null)
      {
        this._selectedType = itemTypeNode;
      }
    }

    public IxGeoItemTypeProperties GetCurrentProperties()
    {
      if (this._selectedType == null)
      {
        return null;
      }
      else
      {
        return this._selectedType.Properties;
      }
    }

    public TreeNode RootNode
    {
      get { return this._rootNode.Node; }
    }

    public ImageList ImageList
    {
      get { return this._imlist; }
    }

    public IxGeoItemTypeProperties GetProperties(TreeNode node)
    {
      GeoItemTypeTreeNode itemTypeNode = this._rootNode.findChild(node);
      if (itemTypeNode != null)
      {
        return itemTypeNode.Properties;
      }
      return null;
    }

    public IEnumerable<String> TypeList
    {
      get
      {
        List<String> typeList = new List<string>();
        // The list is read from the configuration on each call, not from the tree, so it includes
        // changes made since the last Reload.
        foreach (IxGeoItemType itemType in this._config.GeoItemTypes)
        {
          typeList.Add(itemType.Properties.Name);
        }
        return typeList;
      }
    }
}
}
