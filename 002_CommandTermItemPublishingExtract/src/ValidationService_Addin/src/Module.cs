/*
 * Module initializer that gets the root WorkItem through ObjectBuilder injection. On Load it runs
 * the base loading, then checks whether the root WorkItem already holds a workspace named
 * ValidationServiceLayout.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
namespace Siemens.Energy.Siguard.Engineer.ValidationService
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        #region Override Methods

        public override void Load()
        {
            base.Load();
            ShowLayoutView();
        }
        #endregion

        #region Private Methods
        private void ShowLayoutView()
        {
            if (!_rootWorkItem.Workspaces.Contains(Constants.WorkspaceNames.ValidationServiceLayout))
            {
            }

        }
        #endregion
    }
}
