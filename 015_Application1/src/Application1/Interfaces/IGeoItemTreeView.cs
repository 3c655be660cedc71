/*
 * Contract for the geo item tree view. Callers set its root node and focus, read the selected,
 * multi-selected and dragged nodes, enable its new, delete, duplicate and KML buttons, and ask it
 * to refresh the tree.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IGeoItemTreeView
    {
        void SetRootNode(TreeNode node);
        void SetFocus(TreeNode node);

        TreeNode SelectedNode { get; }
        TreeNode DraggedNode { get; }
        IEnumerable<TreeNode> SelectedNodes { get; }

  
        void EnableNewElementButton(bool Enable);
        void EnableDeleteElementButton(bool Enable);
        void EnableNewDuplicateButton(bool Enable);

        void EnableKmlButton(bool Enable);

        void UpdateTree();

    }
}
