using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface
{
    /// <summary>
    /// Base class of the module controllers: runs in the WorkItem it is built in.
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
    }
}
