// Stand-in for CAB's ManagedObjectCollection and ServiceCollection: the keyed collections of a
// WorkItem. All objects of a WorkItem stand in its Items; SmartParts, Workspaces, WorkItems and
// Commands are views of them filtered by type. Adding an object builds it up; removing it tears
// down its event subscriptions and command handlers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI
{
    internal sealed class ManagedEntry
    {
        public string Id;
        public object Item;
        public List<Action> TearDown = new List<Action>();
    }

    public class ManagedObjectCollection<TItem> : IEnumerable<KeyValuePair<string, TItem>>
    {
        private readonly WorkItem _workItem;
        private readonly Func<object, bool> _filter;
        private readonly bool _commands;
        private readonly List<object> _addedHere = new List<object>();

        internal ManagedObjectCollection(WorkItem workItem, Func<object, bool> filter, bool commands)
        {
            _workItem = workItem;
            _filter = filter;
            _commands = commands;
        }

        private List<ManagedEntry> Store
        {
            get { return _workItem.Items.Entries; }
        }

        private readonly List<ManagedEntry> _entries = new List<ManagedEntry>();

        internal List<ManagedEntry> Entries
        {
            get { return _entries; }
        }

        private IEnumerable<ManagedEntry> Mine()
        {
            foreach (ManagedEntry e in Store.ToArray())
                if (_filter(e.Item) || _addedHere.Contains(e.Item))
                    yield return e;
        }

        private ManagedObjectCollection<TItem> InParent()
        {
            WorkItem parent = _workItem.Parent;
            if (parent == null)
                return null;
            if (_commands)
                return (ManagedObjectCollection<TItem>)(object)parent.Commands;
            if (typeof(TItem) == typeof(Microsoft.Practices.CompositeUI.SmartParts.IWorkspace))
                return (ManagedObjectCollection<TItem>)(object)parent.Workspaces;
            return null;
        }

        public int Count
        {
            get
            {
                int n = 0;
                foreach (ManagedEntry e in Mine()) n++;
                return n;
            }
        }

        public TItem this[string id]
        {
            get
            {
                TItem item = Get(id);
                if (item == null && _commands)
                {
                    object command = new Microsoft.Practices.CompositeUI.Commands.Command(id);
                    Add((TItem)command, id);
                    item = (TItem)command;
                }
                return item;
            }
        }

        public TItem Get(string id)
        {
            foreach (ManagedEntry e in Mine())
                if (e.Id == id)
                    return (TItem)e.Item;
            ManagedObjectCollection<TItem> parent = InParent();
            return parent != null ? parent.Get(id) : default(TItem);
        }

        public bool Contains(string id)
        {
            return Get(id) != null;
        }

        public bool ContainsObject(TItem item)
        {
            foreach (ManagedEntry e in Mine())
                if (ReferenceEquals(e.Item, item))
                    return true;
            return false;
        }

        public TTypedItem AddNew<TTypedItem>() where TTypedItem : TItem
        {
            return (TTypedItem)AddNew(typeof(TTypedItem), null);
        }

        public TTypedItem AddNew<TTypedItem>(string id) where TTypedItem : TItem
        {
            return (TTypedItem)AddNew(typeof(TTypedItem), id);
        }

        public TItem AddNew(Type typeToBuild)
        {
            return AddNew(typeToBuild, null);
        }

        public TItem AddNew(Type typeToBuild, string id)
        {
            object item = Builder.Create(_workItem, typeToBuild);
            Add((TItem)item, id);
            return (TItem)item;
        }

        public void Add(TItem item)
        {
            Add(item, null);
        }

        public void Add(TItem item, string id)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            if (id == null)
                id = Guid.NewGuid().ToString();
            if (!_filter(item) && !_addedHere.Contains(item))
                _addedHere.Add(item);

            foreach (ManagedEntry existing in Store)
                if (ReferenceEquals(existing.Item, item))
                    return;
            foreach (ManagedEntry existing in Store)
                if (existing.Id == id)
                    throw new ArgumentException("An object with this ID already exists: " + id + ".");

            ManagedEntry entry = new ManagedEntry { Id = id, Item = item };
            Store.Add(entry);

            WorkItem child = item as WorkItem;
            if (child != null)
            {
                child.SetParent(_workItem);
                child.ID = id;
            }
            Builder.BuildUp(_workItem, item, entry.TearDown);
            if (child != null)
                child.NotifyBuiltUp(id);

            Control ctl = item as Control;
            if (ctl != null)
                ctl.Disposed += delegate { _workItem.Items.Remove(item); };
        }

        public void Remove(TItem item)
        {
            ManagedEntry found = null;
            foreach (ManagedEntry e in Store)
                if (ReferenceEquals(e.Item, item))
                    found = e;
            if (found == null)
                return;
            Store.Remove(found);
            _addedHere.Remove(item);
            foreach (Action a in found.TearDown)
                a();
            WorkItem child = item as WorkItem;
            if (child != null && !child.IsDisposed)
                child.Dispose();
        }

        internal void TearDownAll()
        {
            foreach (ManagedEntry e in Store.ToArray())
                Remove((TItem)e.Item);
        }

        public ICollection<TSearchType> FindByType<TSearchType>()
        {
            List<TSearchType> result = new List<TSearchType>();
            foreach (ManagedEntry e in Mine())
                if (e.Item is TSearchType)
                    result.Add((TSearchType)e.Item);
            return result;
        }

        public ICollection<TItem> FindByType(Type searchType)
        {
            List<TItem> result = new List<TItem>();
            foreach (ManagedEntry e in Mine())
                if (searchType.IsInstanceOfType(e.Item))
                    result.Add((TItem)e.Item);
            return result;
        }

        public IEnumerator<KeyValuePair<string, TItem>> GetEnumerator()
        {
            foreach (ManagedEntry e in Mine())
                yield return new KeyValuePair<string, TItem>(e.Id, (TItem)e.Item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The services of a WorkItem; a lookup that finds nothing here asks the parent.</summary>
    public class ServiceCollection
    {
        private readonly WorkItem _workItem;
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        private readonly Dictionary<Type, Type> _onDemand = new Dictionary<Type, Type>();
        private readonly List<ManagedEntry> _built = new List<ManagedEntry>();

        internal ServiceCollection(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public void Add(Type serviceType, object serviceInstance)
        {
            if (_services.ContainsKey(serviceType) || _onDemand.ContainsKey(serviceType))
                throw new ArgumentException("A service of this type already exists: " + serviceType.FullName + ".");
            _services[serviceType] = serviceInstance;
            if (!ReferenceEquals(serviceInstance, _workItem) && !IsBuilt(serviceInstance) && !_workItem.Items.ContainsObject(serviceInstance))
            {
                ManagedEntry entry = new ManagedEntry { Item = serviceInstance };
                _built.Add(entry);
                Builder.BuildUp(_workItem, serviceInstance, entry.TearDown);
            }
        }

        private bool IsBuilt(object instance)
        {
            foreach (ManagedEntry e in _built)
                if (ReferenceEquals(e.Item, instance))
                    return true;
            return false;
        }

        public void Add<TService>(TService serviceInstance)
        {
            Add(typeof(TService), serviceInstance);
        }

        public TService AddNew<TService>()
        {
            return (TService)AddNew(typeof(TService), typeof(TService));
        }

        public TService AddNew<TService, TRegisterAs>() where TService : TRegisterAs
        {
            return (TService)AddNew(typeof(TService), typeof(TRegisterAs));
        }

        public object AddNew(Type serviceType, Type registerAs)
        {
            object instance = Builder.Create(_workItem, serviceType);
            Add(registerAs, instance);
            return instance;
        }

        public void AddOnDemand<TService>()
        {
            AddOnDemand(typeof(TService), typeof(TService));
        }

        public void AddOnDemand<TService, TRegisterAs>()
        {
            AddOnDemand(typeof(TService), typeof(TRegisterAs));
        }

        public void AddOnDemand(Type serviceType, Type registerAs)
        {
            if (_services.ContainsKey(registerAs) || _onDemand.ContainsKey(registerAs))
                throw new ArgumentException("A service of this type already exists: " + registerAs.FullName + ".");
            _onDemand[registerAs] = serviceType;
        }

        public TService Get<TService>()
        {
            return (TService)Get(typeof(TService), false);
        }

        public object Get(Type serviceType)
        {
            return Get(serviceType, false);
        }

        public object Get(Type serviceType, bool ensureExists)
        {
            object instance;
            if (_services.TryGetValue(serviceType, out instance))
                return instance;
            Type onDemand;
            if (_onDemand.TryGetValue(serviceType, out onDemand))
            {
                _onDemand.Remove(serviceType);
                return AddNew(onDemand, serviceType);
            }
            if (_workItem.Parent != null)
                return _workItem.Parent.Services.Get(serviceType, ensureExists);
            if (ensureExists)
                throw new ServiceMissingException(serviceType);
            return null;
        }

        internal void TearDownAll()
        {
            foreach (ManagedEntry e in _built)
                foreach (Action a in e.TearDown)
                    a();
            _built.Clear();
        }
    }
}
