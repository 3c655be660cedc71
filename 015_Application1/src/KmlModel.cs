using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using System.Windows;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  /// <summary>
  /// Model for generating kml
  /// libs into the google earth
  /// This model provides the complete
  /// repository of all Kml libraries
  /// in a TreeView
  /// </summary>
  public class KmlModel : IxKmlModel
  {
    private XmlDocument _kmlDocument;
    private GeoConfig _config;
    /// <summary>
    /// The root starts as an empty placeholder, so lookups work before any file is opened. Clear
    /// and CloseKmlFile set it to null, and every accessor checks for that.
    /// </summary>
    private KmlNode _rootNode = new KmlNode();
    /// <summary>
    /// Public constructor, setting the config element
    /// </summary>
    /// <param name="config">Geo configuration used for importing</param>
    public KmlModel(GeoConfig config) 
    {
      _config = config;
    }
    /// <summary>
    /// Clears the internal repository of all nodes
    /// </summary>
    public void Clear()
    {
      // Only the tree is dropped here; the loaded document and the temporary document registered
      // in the config are kept.
      _rootNode = null;
    }
    /// <summary>
    /// Property to access the complete list of kml nodes as
    /// TreeView nodes
    /// </summary>
    public TreeNode RootNode { get { return _rootNode == null ? null : _rootNode.Node; } }
    /// <summary>
    /// Opening a Kml library to be added to the internal
    /// list of trees
    /// </summary>
    /// <param name="FileName">Name of file to open</param>
    public void OpenKmlFile(string FileName)
    {
      // The previous document is replaced before Load runs, so a failed load leaves the old tree
      // but not its document.
      _kmlDocument = new XmlDocument();
      _kmlDocument.Load(FileName);
      _rootNode = KmlNodeFactory.CreateTree(_kmlDocument);
      // The file is registered only after loading and tree building succeed, so a bad file never
      // reaches the config.
      _config.AddTemporaryDocument(FileName);
    }
    /// <summary>
    /// Close the Kml file. No changes will be saved
    /// to the active document
    /// </summary>
    /// <param name="FileName">Name of file, to close</param>
    public void CloseKmlFile(string FileName)
    {
      _config.RemoveTemporaryDocument();
      _kmlDocument = null;
      _rootNode = null;
    }
    /// <summary>
    /// Import a nodes to google earth
    /// </summary>
    /// <param name="nodes">TreeView nodes to import</param>
    public void ImportNode(IEnumerable<TreeNode> nodes)
    {
      foreach (TreeNode node in nodes)
      {
        // Tree nodes that are not part of this tree are skipped silently. Matches are imported
        // under the root view in enumeration order.
        KmlNode kmlNode = _rootNode == null ? null : _rootNode.findKmlNode(node);
        if (kmlNode != null)
        {
          _config.ImportKml(_config.RootView.Properties, kmlNode.Element);
        }
      }
    }
    /// <summary>
    /// Provides the list of selected nodes
    /// </summary>
    /// <returns>Selected nodes as TreeView nodes</returns>
    public IEnumerable<TreeNode> GetSelectedNodes()
    {
      // Returns an empty array rather than null, so callers can enumerate without a check.
      if (_rootNode == null) return new TreeNode[0];
      return _rootNode.GetSelectedNodes();
    }
    /// <summary>
    /// Returns the associated kml element
    /// of the given Treeview node
    /// </summary>
    /// <param name="node">TreeView node</param>
    /// <returns>Kml element, null if not found</returns>
    public XmlElement GetElement(TreeNode node)
    {
      KmlNode kmlNode = _rootNode == null ? null : _rootNode.findKmlNode(node);
      if (kmlNode != null)
      {
        return kmlNode.Element;
      }
      return null;
    }
    /// <summary>
    /// Provides the kml element type
    /// </summary>
    /// <param name="node">kml node</param>
    /// <returns>Type of kml node</returns>
    public eKmlNodeType GetNodeType(TreeNode node)
    {
      KmlNode kmlNode = _rootNode == null ? null : _rootNode.findKmlNode(node);
      if (kmlNode != null)
      {
        return kmlNode.Type;
      }
      // NotUsed also covers a node that is not in this tree and the case where no file is loaded.
      return eKmlNodeType.NotUsed;
    }
  }
}
