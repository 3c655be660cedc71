/*
 * Shows the element tree the presenter builds and relays each user action on it to the presenter:
 * tool bar commands, selection, label edits, the Delete and F2 keys, and drag and drop. Selections
 * the presenter makes through SetFocus are not echoed back as user selections. Drags of tree nodes
 * start here with a payload the presenter may replace. Drops are classified as create, copy or
 * move, then handled by the presenter at the node under the cursor.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
    using Siemens.Energy.Siguard.Engineer.GraphicsService.Properties;

    /// <summary>
    /// The tree of the graphic elements (views and their items): create, duplicate, delete, cut, copy,
    /// paste, rename, fly to an element's camera, open a KML file; elements are moved or copied by
    /// dragging them in the tree, item types and KML placemarks are dropped on it to create elements.
    /// </summary>
    [SmartPart]
    public class GeoItemTreeView : UserControl, IGeoItemTreeView, ISmartPartInfoProvider
    {
        private GeoItemTreeViewPresenter _presenter;
        private TreeNode _draggedNode;
        /// <summary>
        /// True only while SetFocus selects a node, so that onAfterSelect ignores that selection.
        /// </summary>
        private bool _focusing;

        private ToolStrip _toolStrip;
        private ToolStripButton _newButton;
        private ToolStripButton _duplicateButton;
        private ToolStripButton _deleteButton;
        private ToolStripButton _cutButton;
        private ToolStripButton _copyButton;
        private ToolStripButton _pasteButton;
        private ToolStripButton _jumpButton;
        private ToolStripButton _kmlButton;
        private TreeView _tree;

        public GeoItemTreeView()
        {
            InitializeComponent();
        }

        [CreateNew]
        public GeoItemTreeViewPresenter Presenter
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
            info.Title = "Elements";
            return info;
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        #region IGeoItemTreeView members

        public void SetRootNode(TreeNode node)
        {
            _tree.ImageList = _presenter.ImageList();
            // Rebuilding is skipped when the same node is already the only root, so a refresh
            // neither clears nor re-expands the tree; the image list is still taken fresh.
            if (_tree.Nodes.Count == 1 && _tree.Nodes[0] == node)
            {
                return;
            }
            ShowRoot(_tree, node);
        }

        /// <summary>Shows the root node (expanded) as the only node of a tree.</summary>
        internal static void ShowRoot(TreeView tree, TreeNode node)
        {
            // BeginUpdate and EndUpdate repaint the tree once; a null node leaves it empty.
            tree.BeginUpdate();
            tree.Nodes.Clear();
            if (node != null)
            {
                tree.Nodes.Add(node);
                node.Expand();
            }
            tree.EndUpdate();
        }

        public void SetFocus(TreeNode node)
        {
            _focusing = true;
            _tree.SelectedNode = node;
            _focusing = false;
            if (node != null)
            {
                node.EnsureVisible();
            }
        }

        public TreeNode SelectedNode
        {
            get { return _tree.SelectedNode; }
        }

        public TreeNode DraggedNode
        {
            get { return _draggedNode; }
        }

        /// <summary>
        /// Yields zero or one node, since the tree has a single selection.
        /// </summary>
        public IEnumerable<TreeNode> SelectedNodes
        {
            get
            {
                List<TreeNode> nodes = new List<TreeNode>();
                if (_tree.SelectedNode != null)
                {
                    nodes.Add(_tree.SelectedNode);
                }
                return nodes;
            }
        }

        public void EnableNewElementButton(bool Enable)
        {
            _newButton.Enabled = Enable;
        }

        public void EnableDeleteElementButton(bool Enable)
        {
            _deleteButton.Enabled = Enable;
        }

        public void EnableNewDuplicateButton(bool Enable)
        {
            _duplicateButton.Enabled = Enable;
        }

        public void EnableKmlButton(bool Enable)
        {
            _kmlButton.Enabled = Enable;
        }

        public void UpdateTree()
        {
            _tree.ImageList = _presenter.ImageList();
            _tree.Refresh();
        }

        #endregion

        #region user input

        private void onAfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!_focusing)
            {
                _presenter.ItemSelected(e.Node);
            }
        }

        private void onAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // the model names the node itself
            e.CancelEdit = true;
            // The edit is always cancelled, so the tree never keeps the typed text; a null label
            // means the user abandoned the edit. For a valid name the edited node is selected
            // first, which raises AfterSelect and reports it to the presenter before ChangeName.
            if (e.Label != null && _presenter.ValidateName(e.Label))
            {
                _tree.SelectedNode = e.Node;
                _presenter.ChangeName(e.Label);
            }
        }

        private void onKeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts only while the Delete button is enabled, so the key and the button
            // follow the same state.
            if (e.KeyCode == Keys.Delete && _deleteButton.Enabled)
            {
                _presenter.DeleteItem();
            }
            else if (e.KeyCode == Keys.F2 && _tree.SelectedNode != null)
            {
                _tree.SelectedNode.BeginEdit();
            }
        }

        private void onItemDrag(object sender, ItemDragEventArgs e)
        {
            // The node is kept so the presenter can read it through DraggedNode. The payload
            // starts as the node itself and the presenter may swap it.
            _draggedNode = (TreeNode)e.Item;
            object data = e.Item;
            _presenter.ReplaceDragItem(e.Item, ref data);
            _presenter.StartDragDrop();
            // DoDragDrop blocks until the drop ends, so EndDragDrop runs after the drop handlers.
            DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
            _presenter.EndDragDrop();
        }

        /// <summary>Item types create elements; elements move, or are copied with Ctrl held; KML is imported.</summary>
        private eGeoDragAction actionOf(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(GeoItemTypeProperties)))
            {
                return eGeoDragAction.Create;
            }
            // Bit 8 of KeyState is the Ctrl key: with Ctrl held an element is copied, otherwise it
            // is moved. An item type always creates an element.
            return (e.KeyState & 8) != 0 ? eGeoDragAction.Copy : eGeoDragAction.Move;
        }

        private TreeNode nodeAt(DragEventArgs e)
        {
            // Drag coordinates are screen pixels; a point over no node gives null.
            return _tree.GetNodeAt(_tree.PointToClient(new Point(e.X, e.Y)));
        }

        private void onDragOver(object sender, DragEventArgs e)
        {
            bool canCopy;
            if (e.Data.GetDataPresent(typeof(XmlElement)))
            {
                // XmlElement data, as dragged from a KML file, is always offered as a copy without
                // asking the presenter.
                e.Effect = DragDropEffects.Copy;
            }
            else if (_presenter.CanDragItem(e.Data, nodeAt(e), out canCopy))
            {
                e.Effect = actionOf(e) == eGeoDragAction.Move ? DragDropEffects.Move : DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void onDragDrop(object sender, DragEventArgs e)
        {
            TreeNode node = nodeAt(e);
            // A drop beside the nodes does nothing.
            if (node != null)
            {
                _presenter.OnItemDrag(e.Data, node, actionOf(e));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        private ToolStripButton button(string text, Image image, EventHandler click)
        {
            ToolStripButton item = new ToolStripButton(text, image, click);
            item.Name = text;
            item.DisplayStyle = ToolStripItemDisplayStyle.Text;
            _toolStrip.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Buttons are appended in call order, with separators between the editing, clipboard and
        /// navigation groups. Label editing is on, but onAfterLabelEdit decides the outcome.
        /// DragEnter and DragOver share one handler.
        /// </summary>
        private void InitializeComponent()
        {
            this._toolStrip = new ToolStrip();
            this._tree = new TreeView();
            this.SuspendLayout();

            this._toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this._newButton = button("New", Resources.New, delegate { _presenter.CreateItemOrView(); });
            this._duplicateButton = button("Duplicate", Resources.Duplicate, delegate { _presenter.Duplicate(); });
            this._deleteButton = button("Delete", Resources.Delete, delegate { _presenter.DeleteItem(); });
            this._toolStrip.Items.Add(new ToolStripSeparator());
            this._cutButton = button("Cut", Resources.Cut, delegate { _presenter.CutItem(); });
            this._copyButton = button("Copy", Resources.Copy, delegate { _presenter.CopyItem(); });
            this._pasteButton = button("Paste", Resources.Paste, delegate { _presenter.PasteItem(-1); });
            this._toolStrip.Items.Add(new ToolStripSeparator());
            this._jumpButton = button("Fly to camera", Resources.FlyToCamera, delegate { _presenter.JumpTo(); });
            this._kmlButton = button("Open KML", Resources.Open, delegate { _presenter.OpenKml(); });

            this._tree.Name = "ElementTree";
            this._tree.Dock = DockStyle.Fill;
            this._tree.HideSelection = false;
            this._tree.LabelEdit = true;
            this._tree.ShowNodeToolTips = true;
            this._tree.AllowDrop = true;
            this._tree.AfterSelect += onAfterSelect;
            this._tree.AfterLabelEdit += onAfterLabelEdit;
            this._tree.KeyDown += onKeyDown;
            this._tree.ItemDrag += onItemDrag;
            this._tree.DragEnter += onDragOver;
            this._tree.DragOver += onDragOver;
            this._tree.DragDrop += onDragDrop;

            this.Controls.Add(this._tree);
            this.Controls.Add(this._toolStrip);
            this.Name = "GeoItemTreeView";
            this.Size = new Size(200, 400);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
