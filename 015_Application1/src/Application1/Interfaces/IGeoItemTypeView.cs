/*
 * Contract for a tree of item types with a settable root node and a readable selected node.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IGeoItemTypeView
    {
        void SetRootNode(TreeNode node);

        TreeNode SelectedNode { get; }

    }
}
