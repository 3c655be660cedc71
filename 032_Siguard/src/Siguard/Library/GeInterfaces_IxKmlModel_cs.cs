/*
 * Contract for browsing KML files as a WinForms tree: files are opened and closed by name, each
 * node is classed as folder, object, property or unused and mapped back to its XML element, and
 * nodes can be imported.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public enum eKmlNodeType
    {
        Folder,
        Object,
        Property,
        NotUsed
    }

    public interface IxKmlModel
    {
        TreeNode RootNode { get; }

        void OpenKmlFile(String FileName);
        void CloseKmlFile(String FileName);

        void ImportNode(IEnumerable<TreeNode> nodes);
        IEnumerable<TreeNode> GetSelectedNodes();

        eKmlNodeType GetNodeType(TreeNode node);
        XmlElement GetElement(TreeNode node);
    }
}
