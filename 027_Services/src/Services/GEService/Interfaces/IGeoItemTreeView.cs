/*
 * Contract for a tree of geo items: the caller supplies the root TreeNode, reads the single or
 * multiple selection, moves focus, enables the new, delete, duplicate and KML buttons, and
 * requests a refresh.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoItemTreeView
    {
        void SetRootNode(TreeNode node);
        void SetFocus(TreeNode node);
        TreeNode SelectedNode { get;}
        IEnumerable<TreeNode> SelectedNodes { get;}
        void EnableNewElementButton(bool Enable);
        void EnableDeleteElementButton(bool Enable);
        void EnableNewDuplicateButton(bool Enable);
        void EnableKmlButton(bool Enable);
        void UpdateTree();
    }
}
