/*
 * Shows the calculations as children of one root node and turns clicks, keys and menu commands
 * into calls on CalculationTreeViewPresenter, which forwards them to the calculation service. The
 * presenter is injected through the Presenter setter after construction, so the constructor adds a
 * placeholder root while _presenter is still null and leaves the tree disabled until
 * AddNodesToTreeview receives the real root. Each calculation node carries its ID as a boxed uint
 * in Tag; lookups by ID cast that Tag and lookups by name compare Text. The selected child's
 * position lives in the presenter's MySavedTreeviewIndex, with -1 meaning no calculation, and is
 * reused to restore the selection after adds, duplicates, deletes and reloads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    [SmartPart()]
    public partial class CalculationTreeView : UserControl, ICalculationTreeView
    {
        /// <summary>
        /// True while the root, or a root without children, is selected; UpdateTreeviewSelection
        /// sets it and hands it to the service through IsSelectedNodeRoot.
        /// </summary>
        bool m_bSelectedNodeIsRoot = true;
        /// <summary>
        /// Text of the last top-level node added; the duplicate handler treats a selected node with
        /// this text as the root and does nothing.
        /// </summary>
        string m_sRootText = string.Empty;

        public CalculationTreeView()
        {
            InitializeComponent();
            // _presenter is not set yet, so SelectLastActualNode skips its work for this
            // placeholder root.
            this.SetStandardNodeInTreeview();

            // AddNodesToTreeview enabled the tree, so it is disabled again until project data
            // arrives.
            this.CalculatedMeaseumentsTreeView.Enabled = false;
        }

        private void SetStandardNodeInTreeview()
        {
            TreeNode nodes = new TreeNode("All calculated objects");
            AddNodesToTreeview(nodes);
        }

        public void ExpandAllItems()
        {
            this.CalculatedMeaseumentsTreeView.ExpandAll();
        }

        /// <summary>
        /// Selects the child whose text equals the service's last selected name; the loop does not
        /// stop at a match, so with repeated names the last one wins, and no match leaves the
        /// selection unchanged. An empty name selects the root.
        /// </summary>
        public void SelectTheCalculatedObject()
        {
            TreeNodeCollection treeViewNodeCollection = this.CalculatedMeaseumentsTreeView.Nodes;
            string sActualCalcName = this._presenter.GetActualCalculationName();

            if (treeViewNodeCollection.Count != 0 && treeViewNodeCollection[0] != null)
            {
                if (sActualCalcName != "")
                {
                    for (int i = 0; i < this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count; i++)
                    {
                        if (this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[i].Text == sActualCalcName)
                        {
                            this.CalculatedMeaseumentsTreeView.SelectedNode = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[i];
                        }
                    }
                }
                else
                {
                    // The root node is selected
                    this.CalculatedMeaseumentsTreeView.SelectedNode = this.CalculatedMeaseumentsTreeView.Nodes[0];
                }
            }
        }


        public void ClearTreeviewNodes()
        {
            this.CalculatedMeaseumentsTreeView.HideSelection = false;
            // Removes the root as well, so code that reads Nodes[0] needs AddNodesToTreeview to
            // run again first.
            this.CalculatedMeaseumentsTreeView.Nodes.Clear();
        }

        /*
        * Function name   : AddNodesToTreeview
        * Description     : Child node will annex to the root node of the treeview
        * Parameters      : tree node
        */
        public void AddNodesToTreeview(TreeNode TreeNodes)
        {
            this.CalculatedMeaseumentsTreeView.Nodes.Add(TreeNodes);
            this.m_sRootText = TreeNodes.Text;  // Is used to decide  if the selected node is the root

            // Restores the selection from MySavedTreeviewIndex, which must be -1 or a valid child
            // position under the new root.
            SelectLastActualNode();

            this.CalculatedMeaseumentsTreeView.Enabled = true;
        }

        public void SortTreeviewNodes()
        {
            this.CalculatedMeaseumentsTreeView.Sort();
        }

        public void DisableNewCalculationButton()
        {
            this.toolStripNewButton.Enabled = false;
            // Item 0 of the context menu is New, by the order the items are added to it.
            this.MyContextMenu1.Items[0].Enabled = false;
        }

        public void EnableNewCalculationButton()
        {
            this.toolStripNewButton.Enabled = true;
            this.MyContextMenu1.Items[0].Enabled = true;
        }

        public void DisableDuplicateAndDeleteButtons()
        {
            this.toolStripDuplicateButton.Enabled = false;
            this.toolStripDeleteButton.Enabled = false;
        }

        public void EnableDuplicateAndDeleteButtons()
        {
            this.toolStripDuplicateButton.Enabled = true;
            this.toolStripDeleteButton.Enabled = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // New is offered only once the presenter has loaded project data; Duplicate and Delete
            // start disabled either way and are enabled when a calculation is selected.
            if (_presenter.m_ProjectLoaded == true)
            {
                this.EnableNewCalculationButton();
            }
            else
            {
                this.DisableNewCalculationButton();
            }

            this.DisableDuplicateAndDeleteButtons();
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        /// <summary>
        /// Only a wait cursor is reset; any other cursor is left as it is.
        /// </summary>
        public void ProofTreeviewCursor()
        {
            if (this.Cursor == Cursors.WaitCursor)
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void toolStripNewButton_Click(object sender, EventArgs e)
        {           
            int iIndex = 0;
            string sCalcname = "";
            this.Cursor = Cursors.WaitCursor;

            // The presenter creates the calculation in the service and returns its generated name,
            // which is then used to find the new node.
            sCalcname = _presenter.AddNewCalculation();

            iIndex = 0; // position of the real test plan in the treeview
            // Needs a root at Nodes[0]; if no child has the returned name, the saved index and
            // selection stay as they were.
            for (; iIndex < this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count; iIndex++)
            {
                if (this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIndex].Text == sCalcname)
                {
                    if (this._presenter != null)
                    {
                        this._presenter.MySavedTreeviewIndex = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIndex].Index;
                    }

                    this.SelectLastActualNode();
                    break;
                }
            }

            this.Cursor = Cursors.Default;
        }

        private void toolStripDuplicateButton_Click(object sender, EventArgs e)
        {
           TreeNode tTmpNode = this.CalculatedMeaseumentsTreeView.SelectedNode;
            this.Cursor = Cursors.WaitCursor;

            if (tTmpNode.Text != this.m_sRootText)
            {
                // The copy is expected right after the original: with the original at index 2 the
                // saved index becomes 3, and the child at that position is selected once the
                // presenter returns.
                _presenter.MySavedTreeviewIndex = this.CalculatedMeaseumentsTreeView.SelectedNode.Index + 1;
                // The Tag cast requires the node to carry a boxed uint ID.
                _presenter.OnDuplicateCalculatedObjectInCalculationDetails((uint)tTmpNode.Tag);
                CalculatedMeaseumentsTreeView.SelectedNode = CalculatedMeaseumentsTreeView.Nodes[0].Nodes[_presenter.MySavedTreeviewIndex];
            }

            this.Cursor = Cursors.Default;
        }

        private void toolStripDeleteButton_Click(object sender, EventArgs e)
        {
            // IndexOf gives -1 for the root or a null selection, so only a selected calculation is
            // deleted.
            int iSelectedNodeIndex = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.IndexOf(CalculatedMeaseumentsTreeView.SelectedNode);

            if (iSelectedNodeIndex != -1)
            {

                uint ui_CalculationID = (uint)CalculatedMeaseumentsTreeView.SelectedNode.Tag;

                this.Cursor = Cursors.WaitCursor;

                // The selection changes only if the service reports a successful delete; otherwise
                // just the cursor is reset.
                if (_presenter.DeleteCaculationFromArrayAndParameters(ui_CalculationID))
                {
                    // No children left means nothing to select: details are reset, buttons
                    // disabled and the saved index set to -1 before the views update.
                    if (CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count == 0)
                    {
                        this._presenter.OnResetCalculationDetails();
                        this.DisableDuplicateAndDeleteButtons();
                        _presenter.MySavedTreeviewIndex = -1;
                        this._presenter.UpdateAll();
                    }
                    else
                    {
                        // den nächsten Node markieren

                        if (CalculatedMeaseumentsTreeView.SelectedNode.Index != CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count - 1) // gemeint ist: Nicht letzter Eintrag?
                        {
                            // A selected node that is not last keeps its index so the next node
                            // takes its place; the last node falls back to count - 2. With five
                            // children and index 4 selected, index 3 is chosen; with one child the
                            // result is -1.
                            iSelectedNodeIndex = CalculatedMeaseumentsTreeView.SelectedNode.Index; //    iPos = idx gelöschte NOde (wegen Folgenden Node)
                        }
                        else
                        {
                            iSelectedNodeIndex = CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count - 2;
                        }

                        _presenter.MySavedTreeviewIndex = iSelectedNodeIndex;

                        // The saved index is stored before UpdateAll, and the node is selected
                        // only after it returns.
                        this._presenter.UpdateAll();
                        if (iSelectedNodeIndex != -1)
                        {
                            CalculatedMeaseumentsTreeView.SelectedNode = CalculatedMeaseumentsTreeView.Nodes[0].Nodes[_presenter.MySavedTreeviewIndex];
                        }
                        else
                        {
                            // -1 here means the deleted calculation was the only child, so the
                            // root is selected and the details cleared.
                            CalculatedMeaseumentsTreeView.SelectedNode = CalculatedMeaseumentsTreeView.Nodes[0];
                            this._presenter.OnResetCalculationDetails();
                        }
                    }
                }

                this.Cursor = Cursors.Default;
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeNode tSelectedNode = CalculatedMeaseumentsTreeView.SelectedNode;
            // Selecting the root also stores its own Index, 0, the same value as the first
            // child's.
            _presenter.MySavedTreeviewIndex = tSelectedNode.Index;
            _presenter.SetTreeviewTitelChanged(true);

            this.UpdateTreeviewSelection(tSelectedNode);
        }

        private void UpdateTreeviewSelection(TreeNode tSelectedNode)
        {
            uint uiCalculationID = 0;

            if (tSelectedNode != null)
            {
                // Compares with the service's root text rather than m_sRootText; a root without
                // children also takes the root branch.
                if (tSelectedNode.Text != _presenter.GetRootNodeCalculations() && (this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count != 0))
                {
                    // Calculated object is selected - not root (All objects..
                    this.m_bSelectedNodeIsRoot = false;
                    // A calculation node whose Tag is not a boxed uint makes this cast throw.
                    uiCalculationID = (uint)tSelectedNode.Tag;
                    _presenter.OnUpdateCalculationDetails(uiCalculationID);

                    this.EnableDuplicateAndDeleteButtons();
                }
                else
                {
                    // Root is selected
                    this.m_bSelectedNodeIsRoot = true;
                    // Clears the service's selected calculation so no calculation stays selected
                    // behind the root.
                    _presenter.SetSelectedCalculation(null);

                    _presenter.OnResetCalculationDetails();

                    this.DisableDuplicateAndDeleteButtons();
                }
                // Runs for both branches, so the service learns the node kind for every non-null
                // selection.
                _presenter.IsSelectedNodeRoot(this.m_bSelectedNodeIsRoot);
            }
        }

        private void SelectLastActualNode()
        {
            // Does nothing without a presenter, with a saved index of -1 or with no children;
            // otherwise the index must be below the child count or the indexer throws.
            if ((this._presenter != null) && (this._presenter.MySavedTreeviewIndex != -1) && (this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count != 0))
            {
                TreeNode tTmpSelected = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[this._presenter.MySavedTreeviewIndex];
                this.CalculatedMeaseumentsTreeView.SelectedNode = tTmpSelected;
                this.CalculatedMeaseumentsTreeView.Invalidate();
            }
        }

        private void CalculatedMeaseumentsTreeView_MouseUp(object sender, MouseEventArgs e)
        {
            // On right-click the node under the pointer is selected before the menu opens, which
            // raises AfterSelect and updates details and buttons.
            if (e.Button == MouseButtons.Right)
            {
                Point p = new Point(e.X, e.Y);
                TreeNode tNode = this.CalculatedMeaseumentsTreeView.GetNodeAt(p);

                if (tNode != null)
                {
                    if (tNode.Text == _presenter.GetRootNodeCalculations())
                    {
                        // Items 1 and 2 are Duplicate and Delete by the menu's item order; New
                        // keeps the state set by Enable/DisableNewCalculationButton.
                        this.MyContextMenu1.Items[1].Enabled = false; //Duplicate disable
                        this.MyContextMenu1.Items[2].Enabled = false; //Delete disable
                    }
                    else
                    {
                        this.MyContextMenu1.Items[1].Enabled = true; //Duplicate enable
                        this.MyContextMenu1.Items[2].Enabled = true; //Delete enable
                    }

                    this.CalculatedMeaseumentsTreeView.SelectedNode = tNode;

                    this.MyContextMenu1.Show(this.CalculatedMeaseumentsTreeView, p);
                }
            }
        }

        private void CalculatedMeaseumentsTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        public void UpdateCalcualtionInTreeView(uint CalculationID, int CalculationImageIndex, string sCalcName)
        {
            int iIdx = 0;
            int iImageIndex = 0;
            uint uiCalcID = 0;

            iIdx = 0;
            // First pass: finds the node whose Tag equals CalculationID, applies the given name,
            // tooltip and image, selects it and saves its index; with no match only the second
            // pass has an effect.
            for (; iIdx < this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count; iIdx++)
            {
                if ((uint)this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].Tag == CalculationID)
                {
                    this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].Text = sCalcName;
                    this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].ToolTipText = this._presenter.DoGetItemTooltipStringByCalcID(CalculationID);
                    this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].ImageIndex = (int)CalculationImageIndex;
                    this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].StateImageIndex = (int)CalculationImageIndex;
                    this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].SelectedImageIndex = (int)CalculationImageIndex;

                    this.CalculatedMeaseumentsTreeView.SelectedNode = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx];
                    this._presenter.MySavedTreeviewIndex = this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].Index;

                    break;
                }
            }

            iIdx = 0;
            // Second pass refreshes tooltips and images of every child from the service, so the
            // image index passed in is replaced by GetImageIndex's value for that ID.
            for (; iIdx < this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count; iIdx++)
            {
                uiCalcID = (uint)this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].Tag;
                this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].ToolTipText = this._presenter.DoGetItemTooltipStringByCalcID(uiCalcID);

                iImageIndex = _presenter.GetImageIndex(uiCalcID);
                this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].ImageIndex = iImageIndex;
                this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].StateImageIndex = iImageIndex;
                this.CalculatedMeaseumentsTreeView.Nodes[0].Nodes[iIdx].SelectedImageIndex = iImageIndex;
            }
        }

        private void CalculatedMeaseumentsTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Runs the same handler as the Delete button and menu item, including its root
                // check.
                this.toolStripDeleteButton_Click(sender, e);
            }
        }

        public void SelectItemInTreeView(uint CalcID)
        {
            int idx = 0;
            idx = 0;
            // Selects the first child whose Tag matches; an unknown ID leaves the selection
            // unchanged.
            for (; idx < CalculatedMeaseumentsTreeView.Nodes[0].Nodes.Count; idx++)
            {
                if (((uint)CalculatedMeaseumentsTreeView.Nodes[0].Nodes[idx].Tag) == CalcID)
                {
                    CalculatedMeaseumentsTreeView.SelectedNode = CalculatedMeaseumentsTreeView.Nodes[0].Nodes[idx];
                    break;
                }
            }
        }

        // schaut ob eine Berechnung ein update braucht und gegebenenfalls wird dieses gestartet
        // function ist für alle Views -> in Base
        private void CalculatedMeaseumentsTreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every mouse move over the tree.
            _presenter.OnCheckOnCalculationUpdate();
        }

        #region Specific Commandsets

        // Override inherited Dispose() method
        protected override void Dispose(bool disposing)
        {
            // Presenter and designer components are disposed only on an explicit dispose, not from
            // a finalizer.
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        /// <summary>
        /// The object builder creates a new presenter for this property; the setter links it back
        /// to this view, and it must run before OnLoad, which reads _presenter without a null
        /// check.
        /// </summary>
        [CreateNew]
        public CalculationTreeViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        CalculationTreeViewPresenter _presenter;
    }
}
