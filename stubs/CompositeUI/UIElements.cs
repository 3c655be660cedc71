// Stand-in for CAB's UI extension sites: named places (a menu strip, a tool strip, a status strip, a
// menu item's drop-down) to which modules add their UI elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.UIElements
{
    /// <summary>
    /// Named UI extension sites hold the elements that modules add. RegisterSite wraps a ToolStrip,
    /// a drop-down item or an item collection in an adapter that adds ToolStripItems. It rejects a
    /// name already registered in this WorkItem or in any ancestor. A lookup by name falls back
    /// through the parent chain and throws KeyNotFoundException past the root.
    /// </summary>
    public interface IUIElementAdapter
    {
        object Add(object uiElement);
    }

    /// <summary>Adds tool strip items to an item collection (of a ToolStrip, MenuStrip, StatusStrip or a
    /// drop-down item).</summary>
    public class ToolStripItemCollectionUIAdapter : IUIElementAdapter
    {
        private readonly ToolStripItemCollection _items;

        public ToolStripItemCollectionUIAdapter(ToolStripItemCollection items)
        {
            _items = items;
        }

        public object Add(object uiElement)
        {
            _items.Add((ToolStripItem)uiElement);
            return uiElement;
        }
    }

    public class UIExtensionSite : IEnumerable<object>
    {
        private readonly IUIElementAdapter _adapter;
        private readonly List<object> _items = new List<object>();

        public UIExtensionSite(IUIElementAdapter adapter)
        {
            _adapter = adapter;
        }

        public TElement Add<TElement>(TElement uiElement)
        {
            _adapter.Add(uiElement);
            _items.Add(uiElement);
            return uiElement;
        }

        public IEnumerator<object> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UIExtensionSiteCollection : IEnumerable<string>
    {
        private readonly WorkItem _workItem;
        private readonly Dictionary<string, UIExtensionSite> _sites = new Dictionary<string, UIExtensionSite>();

        internal UIExtensionSiteCollection(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public void RegisterSite(string siteName, object uiElement)
        {
            IUIElementAdapter adapter = uiElement as IUIElementAdapter;
            if (adapter == null)
            {
                ToolStrip strip = uiElement as ToolStrip;
                ToolStripDropDownItem dropDown = uiElement as ToolStripDropDownItem;
                ToolStripItemCollection items = uiElement as ToolStripItemCollection;
                if (strip != null)
                    items = strip.Items;
                else if (dropDown != null)
                    items = dropDown.DropDownItems;
                if (items == null)
                    throw new ArgumentException("No adapter for a site of type " + uiElement.GetType().FullName + ".");
                adapter = new ToolStripItemCollectionUIAdapter(items);
            }
            if (Contains(siteName))
                throw new ArgumentException("The site is already registered: " + siteName + ".");
            _sites[siteName] = new UIExtensionSite(adapter);
        }

        public bool Contains(string siteName)
        {
            return _sites.ContainsKey(siteName)
                || (_workItem.Parent != null && _workItem.Parent.UIExtensionSites.Contains(siteName));
        }

        public UIExtensionSite this[string siteName]
        {
            get
            {
                UIExtensionSite site;
                if (_sites.TryGetValue(siteName, out site))
                    return site;
                if (_workItem.Parent != null)
                    return _workItem.Parent.UIExtensionSites[siteName];
                throw new KeyNotFoundException("No UI extension site " + siteName + ".");
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _sites.Keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
