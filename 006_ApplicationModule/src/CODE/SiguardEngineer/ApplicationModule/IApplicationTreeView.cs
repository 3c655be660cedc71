/*
 * Declares filling a view from an ITree and selecting a page, both keyed by TreeTypes.
 */
using Siemens.Energy.Siguard.Engineer.Common.Library;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    public interface IApplicationTreeView
    {
        void FillTreeView( ITree tree, TreeTypes eTypeOfTree);

        void SelectPage(TreeTypes eTypeOfTree);
    }
}
