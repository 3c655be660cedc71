using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    /// <summary>
    /// Holds the detail view of the selected kind of application (ISD, nose curve or PSR) in the
    /// deck workspace "ApplicationDetailWorkspace", which the application view finds in the root WorkItem.
    /// </summary>
    [SmartPart]
    public class ApplicatonDetails : UserControl
    {
        private DeckWorkspace applicationDetailWorkspace;

        public ApplicatonDetails()
        {
            applicationDetailWorkspace = new DeckWorkspace();
            applicationDetailWorkspace.Name = WorkspaceNames.ApplicationDetailWorkspace;
            applicationDetailWorkspace.Dock = DockStyle.Fill;
            Controls.Add(applicationDetailWorkspace);
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set { value.RootWorkItem.Workspaces.Add(applicationDetailWorkspace, WorkspaceNames.ApplicationDetailWorkspace); }
        }
    }
}
