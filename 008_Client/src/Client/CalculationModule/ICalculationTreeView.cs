/*
 * Operations the calculation tree view offers its presenter: enabling buttons, clearing, sorting
 * and expanding nodes, and selecting or refreshing a calculation by its ID.
 */
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    public interface ICalculationTreeView
    {
        void EnableNewCalculationButton();

        void DisableDuplicateAndDeleteButtons();

        void ClearTreeviewNodes();

        void SortTreeviewNodes();

        void AddNodesToTreeview(TreeNode TreeNodes);

        void ExpandAllItems();

        void SelectItemInTreeView(uint CalcID);

        void UpdateCalcualtionInTreeView(uint CalculationID, int CalculationImageIndex, string sCalcName);
    }
}
