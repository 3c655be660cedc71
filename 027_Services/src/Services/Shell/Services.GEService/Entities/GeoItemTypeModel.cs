/*
 * Builds a WinForms tree of the configured geo item types under a placeholder root and tracks
 * which type the user selected. Reload runs from the constructor, merging every type's images into
 * one shared ImageList and adding one child node per type. Lookups then map a TreeNode back to its
 * type by reference through the root's recursive search and return that type's properties.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
	/// <summary>
	/// provides the data model for the available GeoItemTypes in the configuration.
	/// </summary>
	public class GeoItemTypeModel : IxGeoItemTypeModel
	{
		private GeoConfig _config;
		private GeoItemTypeTreeNode _rootNode;
		private GeoItemTypeTreeNode _selectedType;
		private ImageList _imlist = new ImageList();

		public GeoItemTypeModel(GeoConfig config)
		{
			_config = config;
			Reload();
		}

		public void Clear()
		{
			_rootNode = null;
			_selectedType = null;
		}

		public void Reload()
		{
			_imlist.Images.Clear();
			_rootNode = new GeoItemTypeTreeNode(null);
			IEnumerable<IxGeoItemType> geotypes = _config.GeoItemTypes;
			if (geotypes != null)
			{
				foreach (IxGeoItemType geotype in geotypes)
				{
					ImageList list = geotype.Properties.Images;
					// Images are copied with their keys so that tree node keys such as
					// "pmu_normal" resolve against the merged list.
					for (int i = 0; i < list.Images.Count; i++)
					{
						_imlist.Images.Add(list.Images.Keys[i], list.Images[i]);
					}
					GeoItemTypeTreeNode node = new GeoItemTypeTreeNode(geotype);
					_rootNode.AddChild(node);
				}
			}
		}

		public void SetSelectedNode(TreeNode node)
		{
			// An unknown node leaves the previous selection in place.
			GeoItemTypeTreeNode typeNode = _rootNode.findChild(node);
			if (typeNode != null)
			{
				_selectedType = typeNode;
			}
		}

		public IxGeoItemTypeProperties GetCurrentProperties()
		{
			if (_selectedType == null)
			{
				return null;
			}
			return _selectedType.Properties;
		}

		public TreeNode RootNode
		{
			get { return _rootNode.Node; }
		}

		public ImageList ImageList
		{
			get { return _imlist; }
		}

		public IxGeoItemTypeProperties GetProperties(TreeNode node)
		{
			GeoItemTypeTreeNode typeNode = _rootNode.findChild(node);
			if (typeNode != null)
			{
				return typeNode.Properties;
			}
			return null;
		}

		public IEnumerable<string> TypeList
		{
			get
			{
				// Reads the configuration afresh on each call rather than the tree, so the names
				// follow the currently configured types in their order.
				List<string> names = new List<string>();
				IEnumerable<IxGeoItemType> geotypes = _config.GeoItemTypes;
				foreach (IxGeoItemType geotype in geotypes)
				{
					names.Add(geotype.Properties.Name);
				}
				return (names);
			}
		}
	}
}
