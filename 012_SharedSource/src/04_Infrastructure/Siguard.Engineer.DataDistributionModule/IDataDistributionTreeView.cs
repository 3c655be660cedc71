namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    using Common.Library;

    /// <summary>
    /// The view that shows the PDC servers and their PMU servers as a tree.
    /// </summary>
    public interface IDataDistributionTreeView
    {
        void FillTreeView(ITree tree, TreeTypes eTypeOfTree);
    }
}
