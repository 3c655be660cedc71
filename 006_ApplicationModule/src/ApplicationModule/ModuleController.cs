using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.UIElements;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Helper;
using Siemens.Energy.Siguard.Engineer.ApplicationModule.Constants;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
	/// <summary>
	/// Provides the controller implementation for the "Application" module.
	/// </summary>
	public class ModuleController : WorkItemController
	{

		#region Protected Methods

		/// <summary>
		/// Called when the work item is 
		/// being activated and has not yet been run.
		/// </summary>
		public override void Run()
		{
			// Built from this controller's own work item, not the root.
			uiextensionhelper = new UIExtensionHelper(WorkItem);

			ExtendMenu();
			AddViews();
		}

		void ExtendMenu()
		{
		}

		void AddViews()
		{
			// Each view is registered under its WorkspaceNames key, which is how other code finds
			// it in this work item.
			WorkItem.SmartParts.AddNew<ApplicationTreeView>(WorkspaceNames.SmartPart_ApplicationTreeView);
			WorkItem.SmartParts.AddNew<ApplicatonDetails>(WorkspaceNames.SmartPart_ApplicationDetails);
            WorkItem.SmartParts.AddNew<ApplicationDetails4NoseCurves>(WorkspaceNames.SmartPart_ApplicationDetails4NoseCurves);
            WorkItem.SmartParts.AddNew<ApplicationDetails4ISDs>(WorkspaceNames.SmartPart_ApplicationDetails4ISDs);
            WorkItem.SmartParts.AddNew<ApplicationDetails4PSRs>(WorkspaceNames.SmartPart_ApplicationDetails4PSRs);

            // This view is not created here. It is taken by name from the root work item and
            // registered under the same key, so the root must hold it before Run.
            WorkItem.SmartParts.Add(WorkItem.RootWorkItem.SmartParts[WorkspaceNames.SmartPart_AvailiableMeasurementsForApp], WorkspaceNames.SmartPart_AvailiableMeasurementsForApp);

			// Runs only after every view above is in the work item.
			ShowViewInWorkspace<ApplicationView>(WorkspaceNames.Workspace_MainTabWorkspace);
		}
		#endregion

		#region Event Handling

		/// <summary>
		/// Handles the <see cref="CommandNames.Undo"/> command.
		/// This is implemented as an event handler because it is subscribed
		/// with the <see cref="CommandHandlerAttribute"/>.
		/// </summary>
		[CommandHandler(CommandNames.Undo)]
		public void OnCommand_AppUndo(object sender, System.EventArgs e)
		{
			// Needs ProjectService to have been injected first; otherwise the field is still null.
			_ProjectService.UndoProject();
		}

		/// <summary>
		/// Handles the <see cref="CommandNames.Project_Open"/> command.
		/// This is implemented as an event handler because it is subscribed
		/// with the <see cref="CommandHandlerAttribute"/>.
		/// </summary>
		[CommandHandler(CommandNames.Project_Open)]
		public void OnCommand_OpenProject(object sender, System.EventArgs e)
		{
			// The using block disposes the dialog whether or not a file was chosen.
			using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
			{
				dialog.Filter = _ProjectService.MyExtFilter;
				dialog.InitialDirectory = _ProjectService.ProjectsDir;
				// Cancelling leaves the current project as it is.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					_ProjectService.OpenProject(dialog.FileName);
				}
			}
		}

		#region Public Properties

        /// <summary>
        /// Both services are injected by the framework when the work item builds this controller.
        /// </summary>
        [ServiceDependency]
        public IApplicationService ApplicationService
        {
            set { _ApplicationService = value; }
            get { return _ApplicationService; }
        }

        [ServiceDependency]
        public IProjectService ProjectService
        {
            // Write-only; the handlers read the field directly.
            set { _ProjectService = value; }
        }

        #endregion Public Properties

		#endregion // Event handlers

        #region Private fields

        private IApplicationService _ApplicationService;
        private IProjectService _ProjectService;
        private UIExtensionHelper uiextensionhelper;

        #endregion
	}
}
