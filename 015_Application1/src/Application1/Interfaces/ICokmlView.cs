/*
 * Contract for a view that shows a node tree, reports the selected nodes and a file name, and
 * toggles its import and close buttons.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IGeoKmlView
    {
        void SetRootNode(TreeNode node);

        IEnumerable<TreeNode> GetSelectedNodes();
        string GetFileName();

        void EnableImportButton(bool Enable);
        void EnableCloseButton(bool Enable);
    
    }
}
