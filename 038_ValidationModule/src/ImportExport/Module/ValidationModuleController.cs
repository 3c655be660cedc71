/*
 * Loads the validation feature into the shell: Module.Load adds a
 * ControlledWorkItem<ModuleController> to the root work item and runs its controller. The
 * controller puts a Validate button on the main toolbar and a status label in the status bar, and
 * shows ValidationView in the "ValidationWorkspace". The Validate button raises the
 * "Validation_StartValidation" command, which is handed to the injected validation service. The
 * view's collapse button raises "ShowValidation", which publishes the global "ToggleValidation"
 * event with the wanted panel state.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.DataBinding;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using System.Windows.Forms;
using ESIL = Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

using Siemens.Energy.Siguard.Engineer.Common.Helper;
using Siemens.Energy.Siguard.Engineer.Common.Library;


namespace Siemens.Energy.Siguard.Engineer.ValidationModule
{
    using Common = Siemens.Energy.Siguard.Engineer.Common.Interfaces;
    public class Module : ModuleInit
    {
        WorkItem _rootWorkItem;

        /// <summary>
        /// Injection constructor of this class
        /// </summary>
        /// <param name="rootWorkItem">WorkItem</param>
        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            // Kept so Load can create the module's child work item under the root work item.
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            //Instantiate validation ModuleController
            ESIL.ControlledWorkItem<ModuleController> newModule = _rootWorkItem.WorkItems.AddNew<ESIL.ControlledWorkItem<ModuleController>>();
            // Run is called right after AddNew, so the controller's toolbar entries and view exist
            // as soon as the module is loaded.
            newModule.Controller.Run();

        }

    }

    /// <summary>
    /// Controller class supporting Validation module
    /// </summary>
    public class ModuleController : ESIL.WorkItemController
    {

        #region Public methods

        /// <summary>
        /// UiExtensionHelper must be created before ExtendToolStrip uses it, and AddViews must run
        /// before the ShowValidation command can fire, because that handler reads _View.
        /// </summary>
        public override void Run()
        {
            //Initialize extension helper object
            UiExtensionHelper = new UIExtensionHelper(this.WorkItem);

            ExtendToolStrip();

            //Add module views
            AddViews();

        }

        #endregion


        #region Private methods

        private void ExtendMenu()
        {

            ToolStripMenuItem vmen = UiExtensionHelper.AddMenu(
                "MainMenu", "&View");

            UiExtensionHelper.AddMenuItem(vmen, "Show validation", "ShowValidation");
        }

        private void ExtendToolStrip()
        {
            UiExtensionHelper.AddSeperator("MainToolbar");
            // The button has no image and is bound by name to the command handled by
            // StartValidation.
            UiExtensionHelper.AddToolStripButton("MainToolbar", "Validate", null, "Validation_StartValidation");

            //status Label
            _StatusLabel = UiExtensionHelper.AddToolStripLabel(
                "MainStatus", "StatusLabel", string.Empty, null);

        }

        private void AddViews()
        {
            //_View = Show ValidationView in "Validation" Workspace
            _View = ShowViewInWorkspace<ValidationView>("ValidationWorkspace");

            // Clicking the view's collapse button now raises the ShowValidation command handled in
            // this class.
            WorkItem.Commands["ShowValidation"].AddInvoker(_View.CollapseButton, "Click");

        }

        #endregion


        #region Service Dependencies


        /// <summary>
        /// Filled by the dependency-injection setter below; StartValidation calls it without a null
        /// check.
        /// </summary>
        private Common.IValidationService _ValidationService = null;

        [ServiceDependency]
        public Common.IValidationService ValidationService
        {
            set { _ValidationService = value; }
        }


        #endregion


        #region Command and Event handlers

        [CommandHandler("Validation_StartValidation")]
        public void StartValidation(object sender, EventArgs e)
        {
            _ValidationService.StartValidation();
        }

        /// <summary>
        /// For example, a view 30 pixels high whose bar is 30 pixels high gives true, while a 200
        /// pixel view with the same bar gives false.
        /// </summary>
        [CommandHandler("ShowValidation")]
        public void ShowValidation(object sender, EventArgs e)
        {
            // shows the panel when only its bar is left, else leaves only the bar
            eventToggleValidation(this, new ESIL.EventArgs<bool>(_View.Height <= _View.CollapseButton.Parent.Height));
        }


        [EventPublication("ToggleValidation", PublicationScope.Global)]
        public event EventHandler<ESIL.EventArgs<bool>> eventToggleValidation;
        #endregion

        #region Members
        private ValidationView _View = null; // the top-level view instance
        private ToolStripLabel _StatusLabel;

        private UIExtensionHelper UiExtensionHelper;
        #endregion

    } //class
} //namespace
