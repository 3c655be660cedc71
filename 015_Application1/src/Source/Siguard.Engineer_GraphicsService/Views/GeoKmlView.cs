/*
 * Lets the user pick or type a KML file name. The presenter loads the file and shows it as a tree,
 * and Import, Close and node drags are passed to it. Import and Close stay disabled until a file
 * is opened. Closing runs the presenter's close, then the KML_CloseFile command, and disposes the
 * view once the click has been handled.
 */
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.ObjectBuilder;
    using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
    using Siemens.Energy.Siguard.Engineer.GraphicsService.Properties;

    /// <summary>
    /// A KML file opened as a tree: its selected node is imported into the graphic configuration, or its
    /// placemarks and folders are dragged onto the element tree or an element's properties. Close closes
    /// the file and the view.
    /// </summary>
    [SmartPart]
    public class GeoKmlView : UserControl, IGeoKmlView, ISmartPartInfoProvider
    {
        private GeoKmlViewPresenter _presenter;

        private ToolStrip _toolStrip;
        private ToolStripTextBox _fileName;
        private ToolStripButton _browseButton;
        private ToolStripButton _openButton;
        private ToolStripButton _importButton;
        private ToolStripButton _closeButton;
        private TreeView _tree;

        public GeoKmlView()
        {
            InitializeComponent();
        }

        [CreateNew]
        public GeoKmlViewPresenter Presenter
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
            info.Title = "KML file";
            return info;
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        #region IGeoKmlView members

        public void SetRootNode(TreeNode node)
        {
            GeoItemTreeView.ShowRoot(_tree, node);
        }

        /// <summary>
        /// Zero or one node, since the tree has a single selection.
        /// </summary>
        public IEnumerable<TreeNode> GetSelectedNodes()
        {
            List<TreeNode> nodes = new List<TreeNode>();
            if (_tree.SelectedNode != null)
            {
                nodes.Add(_tree.SelectedNode);
            }
            return nodes;
        }

        public string GetFileName()
        {
            // Returns whatever the text box holds, typed or set by Browse; it is not checked here.
            return _fileName.Text;
        }

        public void EnableImportButton(bool Enable)
        {
            _importButton.Enabled = Enable;
        }

        public void EnableCloseButton(bool Enable)
        {
            _closeButton.Enabled = Enable;
        }

        #endregion

        private void onBrowse(object sender, EventArgs e)
        {
            // The dialog is disposed when the block ends; a cancelled dialog leaves the file name
            // unchanged.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "KML files (*.kml)|*.kml|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _fileName.Text = dialog.FileName;
                    onOpen(sender, e);
                }
            }
        }

        private void onOpen(object sender, EventArgs e)
        {
            // Import and Close become available once OnLoadKml returns.
            _presenter.OnLoadKml();
            EnableImportButton(true);
            EnableCloseButton(true);
        }

        /// <summary>Closes the file, then the view (its window goes with it).</summary>
        private void onClose(object sender, EventArgs e)
        {
            _presenter.OnCloseKml();
            _presenter.WorkItem.Commands[CommandNames.KML_CloseFile].Execute();
            // Dispose is posted with BeginInvoke, so it runs after this click handler has returned
            // rather than while the button is still handling the click.
            BeginInvoke((MethodInvoker)Dispose);
        }

        private void onItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            // Nodes the presenter refuses cannot be dragged; accepted ones carry the object
            // ReplaceDragObject returns, offered as a copy only.
            if (_presenter.CanDrag(node))
            {
                DoDragDrop(_presenter.ReplaceDragObject(node), DragDropEffects.Copy);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Browse shows only text, and Open, Import and Close have no image. The tool strip order
        /// is file name, Browse, Open, separator, Import, Close.
        /// </summary>
        private void InitializeComponent()
        {
            this._toolStrip = new ToolStrip();
            this._fileName = new ToolStripTextBox();
            this._browseButton = new ToolStripButton("Open KML file...", Resources.Open, onBrowse);
            this._openButton = new ToolStripButton("Open", null, onOpen);
            this._importButton = new ToolStripButton("Import", null, delegate { _presenter.ImportKmlNodes(); });
            this._closeButton = new ToolStripButton("Close", null, onClose);
            this._tree = new TreeView();
            this.SuspendLayout();

            this._fileName.Name = "FileName";
            this._fileName.Size = new Size(250, 23);
            this._browseButton.Name = "Browse";
            this._browseButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._openButton.Name = "Open";
            this._importButton.Name = "Import";
            this._importButton.Enabled = false;
            this._closeButton.Name = "Close";
            this._closeButton.Enabled = false;
            this._toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this._toolStrip.Items.AddRange(new ToolStripItem[] { this._fileName, this._browseButton, this._openButton, new ToolStripSeparator(), this._importButton, this._closeButton });

            this._tree.Name = "KmlTree";
            this._tree.Dock = DockStyle.Fill;
            this._tree.HideSelection = false;
            this._tree.ShowNodeToolTips = true;
            this._tree.ItemDrag += onItemDrag;

            this.Controls.Add(this._tree);
            this.Controls.Add(this._toolStrip);
            this.Name = "GeoKmlView";
            this.Size = new Size(420, 360);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
