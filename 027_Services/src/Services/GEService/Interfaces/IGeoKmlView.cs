/*
 * Contract for a KML import view that shows a TreeNode tree, returns the chosen nodes and file
 * name, and enables its import and close buttons.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoKmlView
    {
        void SetRootNode(TreeNode node);
        IEnumerable<TreeNode> GetSelectedNodes();
        String GetFileName();
        void EnableImportButton(Boolean Enable);
        void EnableCloseButton(Boolean Enable);
    }
}
