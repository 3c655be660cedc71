/*
 * Contract for a tree of geo item types: callers reload it, select a node, and read the type
 * properties of a given node or the current one.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoItemTypeModel
    {

        void Reload();

        ImageList ImageList { get; }

        TreeNode RootNode { get; }
        void SetSelectedNode(TreeNode node);
        IxGeoItemTypeProperties GetProperties(TreeNode node);
        IxGeoItemTypeProperties GetCurrentProperties();
    }
}
