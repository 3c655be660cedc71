/*
 * Read side of the item-type tree: RootNode, Reload, node selection and lookup of
 * IxGeoItemTypeProperties for a node. Unlike IxGeoItemModel, it has no editing methods.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoItemTypeModel
    public interface IxGeoItemTypeModel
    {
        #region Methods

        //##ModelId=44BBDF8B02F7
        void Reload();

        //##ModelId=44BBDF8B02B4
        void SetSelectedNode(TreeNode node);	
        IxGeoItemTypeProperties GetProperties(TreeNode node);

        IxGeoItemTypeProperties GetCurrentProperties();
        #endregion

        #region Properties

        //##ModelId=44BBDF880203
        TreeNode RootNode
        {
            get;
        }
        #endregion
    }
    #endregion
}
