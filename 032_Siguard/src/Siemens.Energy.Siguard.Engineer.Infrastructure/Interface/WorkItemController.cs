using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface
{
    /// <summary>
    /// Base class of the module controllers: runs in the WorkItem it is built in and shows the
    /// module's views in the shell's workspaces.
    /// </summary>
    public abstract class WorkItemController
    {
        private WorkItem _workItem;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        public virtual void Run()
        {
        }

        /// <summary>
        /// Creates a view in the WorkItem and shows it in the named workspace.
        /// </summary>
        protected TView ShowViewInWorkspace<TView>(string workspaceName)
        {
            TView view = _workItem.SmartParts.AddNew<TView>();
            _workItem.Workspaces[workspaceName].Show(view);
            return view;
        }
    }
}
