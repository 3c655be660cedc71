/*
 * Shows the item types as a tree and offers each one as a drag source. Each selection, whether
 * made by the user or at the start of a drag, is reported to the presenter. The presenter supplies
 * the drag payload, which is offered only as a copy.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;

    /// <summary>
    /// The tree of the item types of the graphic configuration; a type dragged onto the element tree
    /// or the map creates an element of that type.
    /// </summary>
    [SmartPart]
    public class GeoItemTypeView : UserControl, IGeoItemTypeView, ISmartPartInfoProvider
    {
        private GeoItemTypeViewPresenter _presenter;
        private TreeView _tree;

        public GeoItemTypeView()
        {
            _tree = new TreeView();
            _tree.Name = "ElementTypeTree";
            _tree.Dock = DockStyle.Fill;
            _tree.HideSelection = false;
            _tree.ShowNodeToolTips = true;
            // Reports every selection, including the one made in onItemDrag.
            _tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { _presenter.OnItemTypeSelected(e.Node); };
            _tree.ItemDrag += onItemDrag;
            Controls.Add(_tree);
            Name = "GeoItemTypeView";
            Size = new Size(160, 170);
        }

        [CreateNew]
        public GeoItemTypeViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo info = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
            info.Title = "Element types";
            return info;
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        public void SetRootNode(TreeNode node)
        {
            _tree.ImageList = _presenter.ImageList();
            // Unlike the element tree, this view always rebuilds, even when the same root is
            // passed again.
            GeoItemTreeView.ShowRoot(_tree, node);
        }

        public TreeNode SelectedNode
        {
            get { return _tree.SelectedNode; }
        }

        /// <summary>The dragged type becomes the current one; its properties are dragged.</summary>
        private void onItemDrag(object sender, ItemDragEventArgs e)
        {
            // Selecting first raises AfterSelect, so the presenter knows the type before it
            // replaces the payload and the drag starts. DoDragDrop blocks, so EndDragDrop runs
            // after the drop.
            _tree.SelectedNode = (TreeNode)e.Item;
            object data = e.Item;
            _presenter.ReplaceDragObject(e.Item, ref data);
            _presenter.StartDragDrop();
            DoDragDrop(data, DragDropEffects.Copy);
            _presenter.EndDragDrop();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
