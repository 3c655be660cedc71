/*
 * Contract for a tree of geo item types: set its root and read the selected node.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoItemTypeView
    {
        void SetRootNode(TreeNode node);
        TreeNode SelectedNode { get;}
    }
}
