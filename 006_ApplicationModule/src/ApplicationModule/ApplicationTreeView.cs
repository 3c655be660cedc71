/*
 * Shows the voltage-stability (nose curve), ISD and PSR item trees in one tab control and turns
 * what the user does in them into broker events. The presenter, injected through Presenter, fills
 * each tree through FillTreeView. FillTreeView rebuilds the nodes from an ITree whose node strings
 * hold "label@tag", and marks ISD and nose-curve items that fail validation. Selecting, clicking,
 * the toolbar and the context menu publish ApplicationDetails events, most with the tree type as
 * sender and the node tag as argument. The shared state is treetypecurrent plus one current-node
 * field per tree. Handlers and property setters keep these in step with the selection and the
 * enabled commands, and ProjectSave or a Save ProjectUpdate re-selects and re-announces the stored
 * node.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;




namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
    [SmartPart]
    public partial class ApplicationTreeView : UserControl, IApplicationTreeView
    {
		/// <summary>
		/// The tree type that the toolbar, the context menu and save handling act on. For RESULT,
		/// the New, Delete and Duplicate menu items fall through to their PSR branch, and
		/// OnProjectSave reads the nose-curve node.
		/// </summary>
		public TreeTypes treetypecurrent
        {
            get
            {
                return ttcurrent;
            }
            set
            {
                ttcurrent = value;
            }
        }

        #region private members

        /// <summary>
        /// Image index of the top level nodes of a tree.
        /// </summary>
        private const int FOLDER_IMAGE_INDEX = 2;

        /// <summary>
        /// Node last chosen in the ISD tree. FillTreeView rebinds it by tag string to the rebuilt
        /// node, because Nodes.Clear discards the old node objects.
        /// </summary>
        private TreeNode tncurrent_isd;
        
        /// <summary>
        /// Current node of the ISD tree. Both accessors touch the shared toolbar and context menu,
        /// so assign this property rather than tncurrent_isd when the selection changes.
        /// </summary>
        public TreeNode treenodecurrent_isd
        {
            get
            {
                // Reading repaints the node light gray, so every null check on this property also
                // renews the highlight.
                if (tncurrent_isd != null)
                {
                    tncurrent_isd.BackColor = Color.LightGray;
                }
                return tncurrent_isd;
            }
            set
            {
                try
                {
                    // Un-highlight the node being replaced before the field is overwritten, since
                    // the old reference is gone afterwards.
                    if (tncurrent_isd != null)
                    {
                        tncurrent_isd.BackColor = Color.White;
                    }

                    tncurrent_isd = value;
                    if (tncurrent_isd != null)
                    {
                        // The toolbar and the context menu always get the same enabled state, so
                        // the two entry points agree on what can be done with the node.
                        if (tncurrent_isd.Tag.ToString().IndexOf(NodeTree.ROOT) < 0)//don't allow to delete root node.
                        {
                            toolStripButton_Delete.Enabled = true;
                            toolStripButton_Duplicate.Enabled = true;

                            toolStripMenuItem_Delete.Enabled = true;
                            toolStripMenuItem_Duplicate.Enabled = true;
                        }
                        else
                        {
                            toolStripButton_Delete.Enabled = false;
                            toolStripButton_Duplicate.Enabled = false;

                            toolStripMenuItem_Delete.Enabled = false;
                            toolStripMenuItem_Duplicate.Enabled = false;
                        }

                        // New is enabled for any node, root included. No branch here turns it off,
                        // so once enabled it stays on even after the property is set to null.
                        toolStripButton_New.Enabled = true;
                        toolStripMenuItem_New.Enabled = true;
                        tncurrent_isd.BackColor = Color.LightGray;
                    }
                    else
                    {
                        // With no node, only Delete and Duplicate are switched off.
                        toolStripButton_Delete.Enabled = false;
                        toolStripButton_Duplicate.Enabled = false;

                        toolStripMenuItem_Delete.Enabled = false;
                        toolStripMenuItem_Duplicate.Enabled = false;
                    }
                }
                catch (System.Exception Ex)
                {
                    // A node with a null Tag makes ToString throw after the field has already been
                    // assigned. The error is shown, and the command states stay as they were.
                    ErrorInfoHandler.Show(Ex.StackTrace + Ex.Message, " ApplicationTreeView ");
                }
                // Runs even after an error. The buttons and menu items serve all trees, so
                // whichever current-node setter ran last decides the tooltip wording.
                toolStripButton_Delete.ToolTipText = "Delete island";
                toolStripButton_New.ToolTipText = "New island detection";
                toolStripButton_Duplicate.ToolTipText = "Duplicate island detection";

                toolStripMenuItem_Delete.ToolTipText = "Delete island";
                toolStripMenuItem_New.ToolTipText = "New island detection";
                toolStripMenuItem_Duplicate.ToolTipText = "Duplicate island detection";
            }
        }

        /// <summary>
        /// Node last chosen in the nose-curve tree, rebound by tag in FillTreeView just like the
        /// ISD node.
        /// </summary>
        private TreeNode tncurrent_nc;

        /// <summary>
        /// Same highlight and command logic as treenodecurrent_isd, with nose-curve tooltips.
        /// </summary>
        public TreeNode treenodecurrent_nc
        {
            get
            {
                if (tncurrent_nc != null)
                {
                    tncurrent_nc.BackColor = Color.LightGray;
                }
                return tncurrent_nc;
            }
            set
            {
                try
                {
                    if (tncurrent_nc != null)
                    {
                        tncurrent_nc.BackColor = Color.White;
                    }

                    tncurrent_nc = value;
                    if (tncurrent_nc != null)
                    {
                        // Only a non-root node may be deleted or duplicated. Toolbar and menu are
                        // set together.
                        if (tncurrent_nc.Tag.ToString().IndexOf(NodeTree.ROOT) < 0)//don't allow to delete root node.
                        {
                            toolStripButton_Delete.Enabled = true;
                            toolStripButton_Duplicate.Enabled = true;

                            toolStripMenuItem_Delete.Enabled = true;
                            toolStripMenuItem_Duplicate.Enabled = true;
                        }
                        else
                        {
                            toolStripButton_Delete.Enabled = false;
                            toolStripButton_Duplicate.Enabled = false;

                            toolStripMenuItem_Delete.Enabled = false;
                            toolStripMenuItem_Duplicate.Enabled = false;
                        }

                        // New stays enabled whenever any nose-curve node, root included, is
                        // stored.
                        toolStripButton_New.Enabled = true;
                        toolStripMenuItem_New.Enabled = true;
                        tncurrent_nc.BackColor = Color.LightGray;
                    }
                    else
                    {
                        toolStripButton_Delete.Enabled = false;
                        toolStripButton_Duplicate.Enabled = false;

                        toolStripMenuItem_Delete.Enabled = false;
                        toolStripMenuItem_Duplicate.Enabled = false;
                    }
                }
                catch (System.Exception Ex)
                {
                    ErrorInfoHandler.Show(Ex.StackTrace + Ex.Message, " ApplicationTreeView ");
                }

                // Rewritten on every assignment, error or not, so the wording follows the last
                // tree whose node was set.
                toolStripButton_Delete.ToolTipText = "Delete voltage stability curve";
                toolStripButton_New.ToolTipText = "New voltage stability curve";
                toolStripButton_Duplicate.ToolTipText = "Duplicate voltage stability curve";

                toolStripMenuItem_Delete.ToolTipText = "Delete voltage stability curve";
                toolStripMenuItem_New.ToolTipText = "New voltage stability curve";
                toolStripMenuItem_Duplicate.ToolTipText = "Duplicate voltage stability curve";
            }
        }

        /// <summary>
        /// Current PSR node.
        /// </summary>
        private TreeNode tncurrent_psr;

        /// <summary>
        /// Plain accessors with no highlight or command-state logic, so storing a PSR node leaves
        /// the toolbar and menu as the previous tree left them.
        /// </summary>
        public TreeNode treenodecurrent_psr
        {
            get
            {
                return tncurrent_psr;
            }
            set
            {
                tncurrent_psr = value;
            }
        }

        /// <summary>
        /// Starts as RESULT, which has no tab of its own. Until a tab change or a tree mouse-up
        /// sets a real type, the toolbar buttons fall to their default case and do nothing.
        /// </summary>
        private TreeTypes ttcurrent = TreeTypes.RESULT;

        /// <summary>
        /// Static, so every instance of the view shares it. While it is true, the tree mouse-down
        /// handlers publish nothing.
        /// </summary>
        static bool b_initialized = false;

        /// <summary>
        /// The associated presenter and view.
        /// </summary>
        private ApplicationTreeViewPresenter _presenter;
        #endregion


        #region constructor and destructor
        public ApplicationTreeView()
		{
			InitializeComponent();
            // Captions become the exact TreeTypes names because tabControl1_SelectedIndexChanged
            // parses the caption back with Enum.Parse. A designer caption such as
            // "Voltage-stability curves" would not parse.
            tabPageISDs.Text = TreeTypes.ISD.ToString();
            tabPageNoseCurves.Text = TreeTypes.NOSECURVE.ToString();
            tabPagePSRs.Text = TreeTypes.PSR.ToString();
		}
        #endregion

		#region event definitions

		/// <summary>
		/// These events reach subscribers in this WorkItem only. Apart from the tab event, they are
		/// raised with the tree type as sender and the node tag, or the literal "ROOT", in an
		/// EventArgs&lt;string&gt;.
		/// </summary>
		[EventPublication("ApplicationDetailsTabPageSelected", PublicationScope.WorkItem)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTabPageSelected;
		[EventPublication("ApplicationDetailsTreeNodeSelected", PublicationScope.WorkItem)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTreeNodeSelected;
		[EventPublication("ApplicationDetailsTreeNodeDelete", PublicationScope.WorkItem)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTreeNodeDelete;
		[EventPublication("ApplicationDetailsTreeNodeDuplicate", PublicationScope.WorkItem)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTreeNodeDuplicate;
		/// <summary>
		/// The only event published globally, so subscribers outside this WorkItem receive Test
		/// requests too.
		/// </summary>
		[EventPublication("ApplicationDetailsTest", PublicationScope.Global)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTest;
		[EventPublication("ApplicationDetailsTreeNodeNew", PublicationScope.WorkItem)]
		public event EventHandler<System.EventArgs> ApplicationDetailsTreeNodeNew;

        /// <summary>
        /// Sends a save through the same path as a broker ProjectUpdate, then announces the current
        /// node once more.
        /// </summary>
        [EventSubscription("ProjectSave")]
     public void OnProjectSave(object sender, EventArgs e) //Project Save implies that the item under edit will be updated
        {
            sProjectUpdateData ProjectUpdateData = new sProjectUpdateData();
            ProjectUpdateData.Reason = eProjectUpdateReason.Save;
            ProjectUpdateData.UpdateType = eProjectUpdateType.Save;
            // Called directly with a Save update, so the stored node of the current tree is
            // re-selected and announced even though no broker event arrived.
            OnUpdateProjectData(this, new DataEventArgs<sProjectUpdateData>(ProjectUpdateData));

            // Chooses the stored node for the current type: ISD, then PSR, otherwise the
            // nose-curve node, which also covers RESULT. With nothing stored the method stops
            // after the update.
            if ((treetypecurrent == TreeTypes.ISD ? this.treenodecurrent_isd : (treetypecurrent == TreeTypes.PSR ? this.treenodecurrent_psr : this.treenodecurrent_nc)) == null)
            {
                return;
            }
            this.ApplicationDetailsTreeNodeSelected(treetypecurrent,
                new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>((treetypecurrent == TreeTypes.ISD ? treenodecurrent_isd.Tag.ToString() : (treetypecurrent == TreeTypes.PSR ? treenodecurrent_psr.Tag.ToString() : treenodecurrent_nc.Tag.ToString()))));
        }

        /// <summary>
        /// Any update restores the default cursor, undoing the wait cursor the New handlers set.
        /// Only a Save update goes on to re-select.
        /// </summary>
        [EventSubscription("ProjectUpdate")]
        public void OnUpdateProjectData(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            this.Cursor = Cursors.Default;
           if (e.Data.UpdateType != eProjectUpdateType.Save)
            {
                return;
            }
            // Puts the stored node of the current tree back into its TreeView and republishes it
            // as selected, so subscribers reload the item being edited. Types with no stored node
            // do nothing.
            if (treetypecurrent == TreeTypes.NOSECURVE && this.treenodecurrent_nc != null)
            {
                // Logs to the ApplicationModule category through the Enterprise Library Logger
                // before re-selecting.
                LogEntry zLogEntry = new LogEntry();
                zLogEntry.Message = (" Trying to select old node ");
                zLogEntry.Categories.Add("ApplicationModule");
                Logger.Write(zLogEntry);

                this.treeViewNoseCurves.SelectedNode = treenodecurrent_nc;

                this.ApplicationDetailsTreeNodeSelected(treetypecurrent,
                new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_nc.Tag.ToString()));
            }
            else if (treetypecurrent == TreeTypes.ISD && this.treenodecurrent_isd != null)
            {
                this.treeViewISDs.SelectedNode = treenodecurrent_isd;
                this.ApplicationDetailsTreeNodeSelected(treetypecurrent,
                new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_isd.Tag.ToString()));
            }
            else if (treetypecurrent == TreeTypes.PSR && this.treenodecurrent_psr != null) 
            {
                this.treeViewPSRs.SelectedNode = treenodecurrent_psr;
                this.ApplicationDetailsTreeNodeSelected(treetypecurrent,
                 new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
            }
        }
        #endregion
   
        protected override void OnLoad(EventArgs e)
        {
            // The presenter is told the view is ready before base.OnLoad raises Load. Presenter
            // must already have been injected at this point.
            this.Presenter.OnViewReady();

            base.OnLoad(e);
        }
		#region IApplicationTreeView Member

		/// <summary>
		/// Fills the tree view.
		/// </summary>
		/// <param name="tree">The tree.</param>
		public void FillTreeView(ITree tree, TreeTypes eTypeOfTree)
		{
            // Routes the tree to its TreeView. RESULT and any other type are ignored, leaving all
            // three trees unchanged.
            switch (eTypeOfTree)
            {
                case TreeTypes.ISD:
                    this.FillTreeView(treeViewISDs, tree, eTypeOfTree);
                    break;
                case TreeTypes.NOSECURVE:
                    this.FillTreeView(treeViewNoseCurves, tree, eTypeOfTree);
                    break;
                case TreeTypes.PSR:
                    this.FillTreeView(treeViewPSRs, tree, eTypeOfTree);
                    break;
                default:
                    break;
            }
		}
        /// <summary>
        /// Selects a page.
        /// </summary>
        /// <param name="eTypeOfTree">Type of the tree.</param>
        public void SelectPage(TreeTypes eTypeOfTree)
        {
            // The three tree types do nothing here, and the tab control is not switched. Any other
            // value, RESULT included, only shows an error.
            switch (eTypeOfTree)
            {
                case TreeTypes.NOSECURVE:
                   break;
                case TreeTypes.ISD:

                   break;
                case TreeTypes.PSR:
                   break;
                default:
                    ErrorInfoHandler.Show("Unknown page", " ApplicationTreeView.SelectPage");
                    break;
            }
        }

		/// <summary>
		/// Fills the tree view which is given as the first parameter.
		/// </summary>
		/// <param name="TreeView">The tree view.</param>
		/// <param name="tree">The tree.</param>
		void FillTreeView(TreeView TreeView, ITree tree, TreeTypes eTypeOfTree)
        { 
            try
            {
                // Remember the selected node's Tag before Clear discards it. AddNodes compares it
                // by reference with each child INode.
                object oSelected = null;
                if (TreeView.SelectedNode != null)
                {
                    oSelected = TreeView.SelectedNode.Tag;
                }

                // Suspends painting during the rebuild. The using block ends the update even on
                // the early return below or on an exception.
                using (new TreeViewUpdate(TreeView))
                {
                    TreeView.Nodes.Clear();
                    // A null tree leaves the view empty and returns before the selection and sort
                    // steps. The stored current node then still refers to a node no longer shown.
                    if (tree == null)
                    {
                        return;
                    }

                    TreeNode root;
                    // One synthetic root per tree, labelled " all " plus the type name, for
                    // example " all ISD". Its Tag is the tree's root INode object, not a tag
                    // string like the children have.
                    root = TreeView.Nodes.Add(" all " + eTypeOfTree.ToString());
                    root.Tag = tree.Root; 

                    AddNodes(root.Nodes, tree.Root, oSelected, eTypeOfTree);
                }

                // Restore the selection in the rebuilt tree, matching by tag string because the
                // old TreeNode objects no longer exist.
                switch (eTypeOfTree)
                {
                    case TreeTypes.ISD:

                        if (this.treenodecurrent_isd != null) // a tree node was selected 
                        {

                            // The outer loop visits only the single root node and gives it the
                            // folder icon. Only the root's direct children are compared, so a
                            // stored node deeper down is not matched: nothing is selected and the
                            // field keeps the old object.
                            foreach (TreeNode zTreeNode in TreeView.Nodes)
                            {
                                zTreeNode.ImageIndex = FOLDER_IMAGE_INDEX;
                                zTreeNode.SelectedImageIndex = FOLDER_IMAGE_INDEX;
                                foreach (TreeNode zTreeNode_Child in zTreeNode.Nodes)
                                {
                                    if (this.treenodecurrent_isd != null && zTreeNode_Child.Tag.ToString() == this.treenodecurrent_isd.Tag.ToString())
                                    {
                                        TreeView.SelectedNode = zTreeNode_Child;
                                        // Assigning through the setter rebinds the field to the
                                        // new object, highlights it and updates the commands.
                                        this.treenodecurrent_isd = TreeView.SelectedNode;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With nothing stored, each direct child is assigned in turn and the
                            // last one wins. Children A, B, C leave C stored and selected. If the
                            // root has no children, the field stays null and no node is selected.
                            foreach (TreeNode zTreeNode in TreeView.Nodes)
                            {
                                zTreeNode.ImageIndex = FOLDER_IMAGE_INDEX;
                                zTreeNode.SelectedImageIndex = FOLDER_IMAGE_INDEX;
                                foreach (TreeNode zTreeNode_Child in zTreeNode.Nodes)
                                {
                                    this.treenodecurrent_isd = zTreeNode_Child;
                                }
                            }
                            TreeView.SelectedNode = this.treenodecurrent_isd;
                        }
                        break;

                    case TreeTypes.PSR:
                        // PSR gets no folder icon and no lookup by tag; the stored reference is
                        // handed back unchanged.
                        TreeView.SelectedNode = this.treenodecurrent_psr;
                        break;
                    

                    case TreeTypes.NOSECURVE:
                        // Same restore as for ISD, applied to the nose-curve node.
                        if (this.treenodecurrent_nc != null)
                        {
                            foreach (TreeNode zTreeNode in TreeView.Nodes)
                            {
                                zTreeNode.ImageIndex = FOLDER_IMAGE_INDEX;
                                zTreeNode.SelectedImageIndex = FOLDER_IMAGE_INDEX;
                                foreach (TreeNode zTreeNode_Child in zTreeNode.Nodes)
                                {
                                    if (this.treenodecurrent_nc != null && zTreeNode_Child.Tag.ToString() == this.treenodecurrent_nc.Tag.ToString())
                                    {
                                        TreeView.SelectedNode = zTreeNode_Child;
                                        this.treenodecurrent_nc = TreeView.SelectedNode;
                                    }
                                }
                            }
                        }
                        else
                        {
                            foreach (TreeNode zTreeNode in TreeView.Nodes)
                            {
                                zTreeNode.ImageIndex = FOLDER_IMAGE_INDEX;
                                zTreeNode.SelectedImageIndex = FOLDER_IMAGE_INDEX;
                                foreach (TreeNode zTreeNode_Child in zTreeNode.Nodes)
                                {
                                    this.treenodecurrent_nc = zTreeNode_Child;
                                }
                            }
                            TreeView.SelectedNode = this.treenodecurrent_nc;
                        }

                        break;
                    case TreeTypes.RESULT:
                        break;
                }
                if (TreeView != null)
                {
                    // Sorting runs last. The "last child" chosen above therefore follows the order
                    // AddNodes added the children, not the sorted display order.
                    TreeView.Sort();
                }
            }
            catch (System.Exception Ex)
            {
                // Failures such as a node string without '@' or a non-numeric tag in AddNodes end
                // up here and are shown to the user. The tree keeps whatever had been built so
                // far.
                ErrorInfoHandler.Show(" Severe Error in Applicattion  " + Ex.Message + Ex.StackTrace, " ApplicationTreeView.FillTreeView ");
            }
        }

		/// <summary>
		/// Adds the nodes.
		/// </summary>
		/// <param name="nodes">The nodes.</param>
		/// <param name="parent">The parent.</param>
		TreeNode AddNodes(TreeNodeCollection nodes, INode parent, object oSelected, TreeTypes tt)
		{
            // Recursively mirrors parent's children into nodes. It returns the TreeNode whose
            // INode is oSelected by reference, preferring a match found deeper down, or null when
            // nothing matches.
            TreeNode oNode = null;
            IEnumerable<ValidationInfo> zlistS_ValidationInfo = new List<ValidationInfo>();
            string sshowtext;
            string sTag;

			foreach (INode child in parent.DirectChildren)
			{

                sshowtext=child._data().Substring(0, child._data().IndexOf("@"));
                sTag=child._data().Substring(child._data().IndexOf("@") + 1, child._data().Length - child._data().IndexOf("@") - 1);
				TreeNode item = nodes.Add(sshowtext);
                item.Name = sshowtext;
				// This tag tooltip is replaced by an empty string a few steps later, and
				// validation messages are then appended to that.
				item.ToolTipText = sTag;
				item.Tag = sTag;
				// Start with the normal icon; validation below may switch it to the critical one.
				item.ImageIndex = NodeTree.NO_CRITICAL_EDIT_INDEX;
				item.SelectedImageIndex = NodeTree.NO_CRITICAL_EDIT_INDEX;
                item.ToolTipText = "";
                int zi = 0;
                // ISD and nose-curve items are validated by the presenter's ApplicationService.
                // Their tag must convert to UInt32, or Convert throws. PSR nodes get no
                // validation.
                if (tt == TreeTypes.ISD)
                {
                   zlistS_ValidationInfo = this.Presenter.ApplicationService.Validate_item(tt, Convert.ToUInt32(sTag));

                    // Each validation entry switches both icons to the critical one and appends a
                    // numbered line. Two entries give "1.)first" and "2.)second", each followed by
                    // a newline.
                    foreach (ValidationInfo zValidationInfo in zlistS_ValidationInfo)
                    {
                        zi++;
                        item.SelectedImageIndex = NodeTree.CRITICAL_EDIT_INDEX;
                        item.ImageIndex = NodeTree.CRITICAL_EDIT_INDEX;
                        item.ToolTipText = item.ToolTipText + zi.ToString() + ".)" + zValidationInfo.ToolTipMessage
                            + System.Environment.NewLine;
                    }
                 }
                else
                 if (tt == TreeTypes.NOSECURVE)
                 {
                     zlistS_ValidationInfo = this.Presenter.ApplicationService.Validate_item(tt, Convert.ToUInt32(sTag));

                     foreach (ValidationInfo zValidationInfo in zlistS_ValidationInfo)
                     {
                         zi++;
                         item.SelectedImageIndex = NodeTree.CRITICAL_EDIT_INDEX;
                         item.ImageIndex = NodeTree.CRITICAL_EDIT_INDEX;
                         item.ToolTipText = item.ToolTipText + zi.ToString() + ".)" + zValidationInfo.ToolTipMessage
                             + System.Environment.NewLine;
                     }
                 }


                     // Reference match with the remembered selection. A match inside this child's
                     // subtree overrides it, because the recursive result is checked afterwards.
                     if ((object)child == oSelected)
				{
					oNode = item;
				}
				var testAddNodes = AddNodes(item.Nodes, child, oSelected, tt);
				if (testAddNodes != null)
				{
					oNode = testAddNodes;
				}
			}

			return oNode;
		}

		#endregion

		#region Event Handlers

		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            // Turns the caption back into a TreeTypes value, relying on the captions set in the
            // constructor; an unknown caption makes Enum.Parse throw. Unlike the tree events, this
            // one sends the view itself as sender and the type as EventArgs<TreeTypes>.
            TreeTypes tt = (TreeTypes)Enum.Parse(typeof(TreeTypes), this.tabControl1.SelectedTab.Text);
            this.treetypecurrent = tt;
            ApplicationDetailsTabPageSelected(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeTypes>(tt));
			//fire an event about the selected tree type
		}

		private void treeViewNoseCurves_AfterSelect(object sender, TreeViewEventArgs e)
		{
            TreeTypes zTreetypecurrent = TreeTypes.NOSECURVE;
            // Runs for user and programmatic selection alike. Assigning through the property moves
            // the highlight and updates the commands before the selection is announced;
            // treetypecurrent is not changed here.
            this.treenodecurrent_nc = e.Node; // keep track of selected tree node for update after edit
            this.ApplicationDetailsTreeNodeSelected(zTreetypecurrent,
                                 new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(e.Node.Tag.ToString()));
		}

		private void treeViewISDs_AfterSelect(object sender, TreeViewEventArgs e)
		{
            TreeTypes zTreetypecurrent = TreeTypes.ISD;
            // Same bookkeeping as for nose curves, so FillTreeView and OnProjectSave find this
            // node again later.
            this.treenodecurrent_isd = e.Node; // keep track of selected tree node for update after edit
            this.ApplicationDetailsTreeNodeSelected(zTreetypecurrent, 
                                 new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(e.Node.Tag.ToString()));
        }

        private void treeViewPSRs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // PSR selection is only announced. The current PSR node is stored by the mouse-up
            // handler instead.
            TreeTypes zTreetypecurrent = TreeTypes.PSR;
            this.ApplicationDetailsTreeNodeSelected(zTreetypecurrent,
                                 new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(e.Node.Tag.ToString()));
        }

        private void treeViewPSRs_MouseUp(object sender, MouseEventArgs e)
        {
            // if a node is not right clicked it will stay selected!

            Point mousePosition = new Point(e.X, e.Y);
            // Hit-tests the release point so a right click also selects the node under the
            // pointer. The menu is then shown anchored to treeViewNoseCurves at this point.
            TreeNode node = treeViewPSRs.GetNodeAt(mousePosition);
            if (node != null)
            {
                treeViewPSRs.SelectedNode = node;
                if (e.Button == MouseButtons.Right)
                {
                    contextMenuStrip1.Show(this.treeViewNoseCurves, mousePosition);
                }
                // The type and node are stored after the selection, so the menu items act on PSR.
                // Releasing over empty space changes nothing here.
                treetypecurrent = TreeTypes.PSR;
                treenodecurrent_psr = node; // for context menu
            }
        }


        private void treeViewISDs_MouseUp(object sender, MouseEventArgs e)
        {
            // if a node is not right clicked it will stay selected!

            Point mousePosition = new Point(e.X, e.Y);
            // Same hit-test as for PSR. Here the selection is also announced directly, and
            // releasing over empty space clears the current ISD node, which disables Delete and
            // Duplicate.
            TreeNode node = treeViewISDs.GetNodeAt(mousePosition);
            if (node != null)
            {
               treeViewISDs.SelectedNode = node;
                if (e.Button == MouseButtons.Right)
                {
                    contextMenuStrip1.Show(this.treeViewNoseCurves, mousePosition);
                }
                treetypecurrent = TreeTypes.ISD;
                treenodecurrent_isd = node; // for context menu

                this.ApplicationDetailsTreeNodeSelected(TreeTypes.ISD, 
                   new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(node.Tag.ToString()));
            }
            else
            {
                treenodecurrent_isd = null;
            }
        }

     
		private void treeViewNoseCurves_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressing in a tree announces its type as the active page even without a tab change,
            // unless the static flag is set. treetypecurrent itself is only updated on mouse-up.
            if (ApplicationTreeView.b_initialized)
            {
                return;
            }
            this.ApplicationDetailsTabPageSelected(this, 
                new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeTypes>(TreeTypes.NOSECURVE));
        }

        private void treeViewISDs_MouseDown(object sender, MouseEventArgs e)
        {
            // Same as the nose-curve mouse-down, announcing ISD.
            if (ApplicationTreeView.b_initialized)
            {
                return;
            }
            this.ApplicationDetailsTabPageSelected(this,
                new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<TreeTypes>(TreeTypes.ISD));
        }

        private void treeViewNoseCurves_MouseUp(object sender, MouseEventArgs e)
        {
            // if a node is not right clicked it will stay selected!

            Point mousePosition = new Point(e.X, e.Y);
            // Same hit-test, selection, type update and announcement as the ISD tree. Empty space
            // clears the current nose-curve node.
            TreeNode node = treeViewNoseCurves.GetNodeAt(mousePosition);
            if (node != null)
            {
                treeViewNoseCurves.SelectedNode = node;
                if (e.Button == MouseButtons.Right)
                {
                    contextMenuStrip1.Show(this.treeViewNoseCurves, mousePosition);
                }
                treetypecurrent = TreeTypes.NOSECURVE;
                treenodecurrent_nc = node; // for context menu

                this.ApplicationDetailsTreeNodeSelected(TreeTypes.NOSECURVE,
                    new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(node.Tag.ToString()));
            }
            else
            {
                treenodecurrent_nc = null;
            }
        }


		#endregion

        /// <summary>
        /// Empty, so the menu opens with whatever enabled states the current-node setters last gave
        /// it.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void toolStripMenuItem_New_Click(object sender, EventArgs e)
        {
            // The wait cursor stays until OnUpdateProjectData resets it on the next ProjectUpdate.
            this.Cursor = Cursors.WaitCursor;
            if (treetypecurrent == TreeTypes.NOSECURVE)
            {
                // The tag is read before the node is cleared, because clearing drops the
                // reference. With the node cleared, a later FillTreeView takes its no-selection
                // branch and selects the root's last direct child.
                string stag = treenodecurrent_nc.Tag.ToString();
                treeViewNoseCurves.SelectedNode = null;
                this.treenodecurrent_nc = null;
                this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
            }
            else if (treetypecurrent == TreeTypes.ISD)
            {
                string stag = treenodecurrent_isd.Tag.ToString();
                treeViewISDs.SelectedNode = null;
                this.treenodecurrent_isd = null;
                this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
            }
            else
            {
                // Any other type, RESULT included, sends the PSR node's tag, and the PSR selection
                // is not cleared.
                this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
            }

        }
        private void toolStripMenuItem_Delete_Click(object sender, EventArgs e)
        {
            if (treetypecurrent == TreeTypes.NOSECURVE)
            {
                // Announces first, then clears the stored node through the setter, which disables
                // Delete and Duplicate. The TreeView selection is not cleared here, unlike with
                // the toolbar Delete.
                this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_nc.Tag.ToString()));
                this.treenodecurrent_nc = null;
            }
            else if (treetypecurrent == TreeTypes.ISD)
            {
                this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_isd.Tag.ToString()));
                this.treenodecurrent_isd = null;
            }
            else
            {
                this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
            }
        }

        private void toolStripMenuItem_Duplicate_Click(object sender, EventArgs e)
        {
            if (treetypecurrent == TreeTypes.NOSECURVE)
            {
                // Nose curves announce first and clear afterwards, while ISDs clear first. The tag
                // is captured beforehand in both, so the event always carries the original item's
                // tag.
                string stag = treenodecurrent_nc.Tag.ToString();
                this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                treeViewNoseCurves.SelectedNode = null;
                this.treenodecurrent_nc = null;
            }
            else if (treetypecurrent == TreeTypes.ISD)
            {
                string stag = treenodecurrent_isd.Tag.ToString();

                this.treenodecurrent_isd = null;
                treeViewISDs.SelectedNode = null;
                this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
            }
            else
            {
                this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
            }
        }

        private void toolStripButton_Test_Click(object sender, EventArgs e)
        {
            // Sends the current node's tag with the globally published Test event. ISD and
            // nose-curve skip when nothing is stored, and RESULT does nothing.
            switch (treetypecurrent)
            {
                case TreeTypes.ISD:
                    if (this.treenodecurrent_isd != null)
                    {
                        this.ApplicationDetailsTest(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(this.treenodecurrent_isd.Tag.ToString()));
                    }
                    break;
                case TreeTypes.NOSECURVE:
                    if (this.treenodecurrent_nc != null)
                    {
                        this.ApplicationDetailsTest(TreeTypes.NOSECURVE, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(this.treenodecurrent_nc.Tag.ToString()));
                    }
                    break;
                case TreeTypes.PSR:
                    this.ApplicationDetailsTest(TreeTypes.PSR, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(this.treenodecurrent_psr.Tag.ToString()));
                    break;
                default:
                    break;
            }
        }

        private void toolStripButton_Duplicate_Click(object sender, EventArgs e)
        {
            switch (treetypecurrent)
            {
                case TreeTypes.ISD:
                    // Acts only when a node is stored. Selection and stored node are cleared
                    // before the event, so a later FillTreeView falls to its last-child choice.
                    if (treenodecurrent_isd != null)
                    {
                        string stag = treenodecurrent_isd.Tag.ToString();

                        treeViewISDs.SelectedNode = null;
                        treenodecurrent_isd = null;
                        this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.NOSECURVE:
                    if (treenodecurrent_nc != null)
                    {
                        string stag = treenodecurrent_nc.Tag.ToString();
                        treeViewNoseCurves.SelectedNode = null;
                        this.treenodecurrent_nc = null;
                        this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.PSR:
                    if (treenodecurrent_psr != null)
                    {
                        this.ApplicationDetailsTreeNodeDuplicate(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
                    }
                    break;
                default:
                    break;
            }
        }

        private void toolStripButton_Delete_Click(object sender, EventArgs e)
        {
            switch (treetypecurrent)
            {
                case TreeTypes.ISD:
                    // Same capture, clear, announce order as Duplicate: by the time the tree is
                    // refilled, the removed item is no longer the stored node.
                    if (treenodecurrent_isd != null)
                    {
                        string stag = treenodecurrent_isd.Tag.ToString();
                        treeViewISDs.SelectedNode = null;
                        this.treenodecurrent_isd = null;
                        this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.NOSECURVE:
                    if (treenodecurrent_nc != null)
                    {
                        string stag = treenodecurrent_nc.Tag.ToString();
                        treeViewNoseCurves.SelectedNode = null;
                        this.treenodecurrent_nc = null;
                        this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.PSR:
                    if (treenodecurrent_psr != null)
                    {
                        this.ApplicationDetailsTreeNodeDelete(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr.Tag.ToString()));
                    }
                    break;
                default:
                    break;
            }
        }

        private void toolStripButton_New_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            switch (treetypecurrent)
            {
                case TreeTypes.ISD:
                    // With no stored node, the literal "ROOT" is sent as tag, so a new item can be
                    // requested with nothing selected.
                    if (treenodecurrent_isd == null)
                    {
                        this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>("ROOT"));
                    }
                    else
                    {
                        // Otherwise the selected node's tag is sent, after the selection is
                        // cleared.
                        string stag = treenodecurrent_isd.Tag.ToString();
                        treeViewISDs.SelectedNode = null;
                        this.treenodecurrent_isd = null;
                        this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.NOSECURVE:
                    if (treenodecurrent_nc == null)
                    {
                        this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>("ROOT"));
                    }
                    else
                    {
                        string stag = treenodecurrent_nc.Tag.ToString();
                        treeViewNoseCurves.SelectedNode = null;
                        this.treenodecurrent_nc = null;
                        this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(stag));
                    }
                    break;
                case TreeTypes.PSR:
                    // PSR sends "ROOT" or the stored node's tag and keeps its selection.
                    this.ApplicationDetailsTreeNodeNew(treetypecurrent, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(treenodecurrent_psr == null ? "ROOT" : treenodecurrent_psr.Tag.ToString()));
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// [CreateNew] makes ObjectBuilder inject a new presenter, and the setter links it back to
        /// this view. OnLoad and AddNodes both go through Presenter, so they depend on this
        /// injection, and a null value throws in the setter.
        /// </summary>
        [CreateNew]
        public ApplicationTreeViewPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view owns its presenter and disposes it together with the designer
                // container, which holds the image lists and the context menu.
                if (_presenter != null)
                    _presenter.Dispose();

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
		#region TreeViewUpdate

		/// <summary>
		/// Represents the logic to update a tree view.
		/// The fast update mode is started on construction and ended on disposal.
		/// </summary>
		private class TreeViewUpdate : IDisposable
		{
			private TreeView TreeView;

			/// <summary>
			/// Initializes a new instance of the <see cref="ApplicationTreeView.TreeViewUpdate"/> class.
			/// </summary>
			/// <param name="TreeView">The tree view.</param>
			public TreeViewUpdate(TreeView TreeView)
			{
				this.TreeView = TreeView;
				// Every BeginUpdate here needs the EndUpdate in Dispose, so create this only in a
				// using block; painting then resumes even when the rebuild throws.
				TreeView.BeginUpdate();
			}

			#region IDisposable Members

			/// <summary>
			/// Ends the fast update mode of the tree view.
			/// </summary>
			public void Dispose()
			{
				TreeView.EndUpdate();
			}

			#endregion
		}

		#endregion


        /// <summary>
        /// Empty; node tooltips come from ShowNodeToolTips and the ToolTipText that AddNodes
        /// builds.
        /// </summary>
        private void treeViewISDs_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty as well; nose-curve tooltips also come from AddNodes.
        /// </summary>
        private void treeViewNoseCurves_MouseHover(object sender, EventArgs e)
        {

        }

    }
}
