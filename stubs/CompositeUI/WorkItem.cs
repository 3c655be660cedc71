// Stand-in for CAB's WorkItem: a node of the application's tree that holds services, items (among
// them smart parts, workspaces, child WorkItems and commands) and UI extension sites. Objects added
// through its collections are built up by Builder (injection, event broker, command handlers).
using System;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>
    /// A WorkItem is a tree node whose collections are each given a type test: any object,
    /// SmartPartAttribute, WorkItem, IWorkspace or Command. It registers itself as its own WorkItem
    /// service. Broker always resolves to the root's single broker. The first Dispose tears down
    /// its items and services and removes it from its parent's items. Initialized fires only when
    /// FinishInitialization is called.
    /// </summary>
    public class WorkItem : IDisposable
    {
        private WorkItem _parent;
        private ServiceCollection _services;
        private ManagedObjectCollection<object> _items;
        private ManagedObjectCollection<object> _smartParts;
        private ManagedObjectCollection<WorkItem> _workItems;
        private ManagedObjectCollection<IWorkspace> _workspaces;
        private ManagedObjectCollection<Command> _commands;
        private UIExtensionSiteCollection _uiExtensionSites;
        private EventBrokerService _broker;
        private bool _disposed;

        public WorkItem()
        {
            _services = new ServiceCollection(this);
            _items = new ManagedObjectCollection<object>(this, _ => true, false);
            _smartParts = new ManagedObjectCollection<object>(this, o => o.GetType().IsDefined(typeof(SmartPartAttribute), true), false);
            _workItems = new ManagedObjectCollection<WorkItem>(this, o => o is WorkItem, false);
            _workspaces = new ManagedObjectCollection<IWorkspace>(this, o => o is IWorkspace, false);
            _commands = new ManagedObjectCollection<Command>(this, o => o is Command, true);
            _uiExtensionSites = new UIExtensionSiteCollection(this);
            _services.Add(typeof(WorkItem), this);
        }

        public string ID { get; internal set; }

        public WorkItem Parent
        {
            get { return _parent; }
        }

        public WorkItem RootWorkItem
        {
            get { return _parent == null ? this : _parent.RootWorkItem; }
        }

        public ServiceCollection Services { get { return _services; } }

        public ManagedObjectCollection<object> Items { get { return _items; } }

        public ManagedObjectCollection<object> SmartParts { get { return _smartParts; } }

        public ManagedObjectCollection<WorkItem> WorkItems { get { return _workItems; } }

        public ManagedObjectCollection<IWorkspace> Workspaces { get { return _workspaces; } }

        public ManagedObjectCollection<Command> Commands { get { return _commands; } }

        public UIExtensionSiteCollection UIExtensionSites { get { return _uiExtensionSites; } }

        public bool IsDisposed { get { return _disposed; } }

        public event EventHandler Initialized;

        internal EventBrokerService Broker
        {
            get
            {
                if (_parent != null)
                    return _parent.Broker;
                return _broker ?? (_broker = new EventBrokerService());
            }
        }

        internal void SetParent(WorkItem parent)
        {
            _parent = parent;
        }

        /// <summary>Called once the WorkItem itself has been built up in its parent.</summary>
        protected virtual void OnBuiltUp(string id)
        {
        }

        internal void NotifyBuiltUp(string id)
        {
            OnBuiltUp(id);
        }

        /// <summary>Raises Initialized; the application calls it after the modules are loaded.</summary>
        public void FinishInitialization()
        {
            OnInitialized();
        }

        protected virtual void OnInitialized()
        {
            if (Initialized != null)
                Initialized(this, EventArgs.Empty);
        }

        public bool IsDescendantOf(WorkItem other)
        {
            for (WorkItem w = this; w != null; w = w._parent)
                if (w == other)
                    return true;
            return false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;
            _disposed = true;
            if (disposing)
            {
                _items.TearDownAll();
                _services.TearDownAll();
                if (_parent != null)
                    _parent.Items.Remove(this);
            }
        }
    }
}
