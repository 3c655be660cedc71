/*
 * Starts the alarm and event lists. The framework builds Module with the root WorkItem injected,
 * and Load adds a child WorkItem whose ModuleController is run at once. Run creates the alarm list
 * view and the event list view as named entries in the child WorkItem's SmartParts collection and
 * shows each one in the dock workspace through the injected shell service. When a view closes, the
 * controller compares the closing name with the names of both views. It then calls OnCloseView on
 * every presenter of the matching kind found in its WorkItem.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    public class Module : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // AddNew both creates the controlled WorkItem and registers it as a child of the root;
            // the views only appear once Run is called on its controller.
            ControlledWorkItem<ModuleController> alarmEventWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            alarmEventWorkItem.Controller.Run();
        }
    }

    /// <summary>
    /// Creates the alarm list and the event list and shows them in the dock workspace;
    /// lets a list's presenter unsubscribe when the list is closed there.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        private IShellService m_ShellService;

        private AlarmListView m_AlarmListView;

        private EventListView m_EventListView;

        [ServiceDependency]
        public IShellService M_ShellService
        {
            // AddViews uses this service, so it must be injected before Run is called.
            set { m_ShellService = value; }
        }

        public override void Run()
        {
            AddViews();
        }

        private void AddViews()
        {
            m_AlarmListView = WorkItem.SmartParts.AddNew<AlarmListView>("AlarmListView");
            m_ShellService.ShowInDockWorkspace(m_AlarmListView);

            m_EventListView = WorkItem.SmartParts.AddNew<EventListView>("EventListView");
            m_ShellService.ShowInDockWorkspace(m_EventListView);
        }

        [EventSubscription("OnSmartPartClosing", ThreadOption.UserInterface)]
        public void OnSmartPartClosing(object sender, EventArgs<string> eventArgs)
        {
            // The event data is the name of the view that is closing. Each presenter of the
            // matching type is told, so several presenters of one kind are all notified.
            if (eventArgs.Data == m_EventListView.Name)
                foreach (EventListViewPresenter presenter in WorkItem.Items.FindByType<EventListViewPresenter>())
                    presenter.OnCloseView();
            if (eventArgs.Data == m_AlarmListView.Name)
                foreach (AlarmListViewPresenter presenter in WorkItem.Items.FindByType<AlarmListViewPresenter>())
                    presenter.OnCloseView();
        }
    }
}
