/*
 * Shows a tree built from an ITree under a single " all " root node, marks its depth-1 and depth-2
 * nodes with validation results from the presenter's ApplicationService, and turns user actions
 * into published composite-UI events. The selection, New, Duplicate and Delete actions describe
 * the current node with one text: a DD_LEVEL marker chosen by the node's depth, the parent Tag at
 * depth 2, the node's own Tag and, in most handlers, its FullPath. The current node is held in
 * tncurrent behind the treenodecurrent_dd property, whose setter also highlights the node and
 * enables or disables the toolbar and context-menu actions. The presenter must be injected through
 * the Presenter setter before the control loads, because OnLoad and the tree-filling code call
 * into it. After New, Duplicate or Delete the view shows a wait cursor and clears its selection,
 * and a later ProjectUpdate or ProjectSave notification resets the cursor.
 */
namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using Microsoft.Practices.CompositeUI.EventBroker;
	using Microsoft.Practices.CompositeUI.SmartParts;
	using Microsoft.Practices.CompositeUI.Utility;
	using Microsoft.Practices.ObjectBuilder;

	using Common.Interfaces;
	using Common.Library;
    using Infrastructure.Interface;

    #region DataDistributionTreeView

    /// <summary>
    /// Represents a view used to display ProjectDataDistribution data.
    /// </summary>
    [SmartPart]
    public class DataDistributionTreeView : UserControl, IDataDistributionTreeView
    {
        #region EventPublicationAttribute
        /// <summary>
        /// Raised when the user clicks on a tree view node of the control.
        /// </summary>
        [EventPublication("ApplicationDetailsTreeNodeSelected", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ApplicationDetailsTreeNodeSelected;

        /// <summary>
        /// Raised when the user wants to delete data from the database (menu item: delete).
        /// </summary>
        [EventPublication("ApplicationDetailsTreeNodeDelete", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ApplicationDetailsTreeNodeDelete;

        /// <summary>
        /// Raised when the user wants to duplicate data at the database (menu item: duplicate).
        /// </summary>
        [EventPublication("ApplicationDetailsTreeNodeDuplicate", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ApplicationDetailsTreeNodeDuplicate;

        /// <summary>
        /// Raised when the user wants to test data.
        /// </summary>
        [EventPublication("ApplicationDetailsTest", PublicationScope.Global)]
        public event EventHandler<EventArgs> ApplicationDetailsTest;
        
        /// <summary>
        /// Raised when the user sends a request to Add new values (menu item: new).
        /// </summary>
        [EventPublication("ApplicationDetailsTreeNodeNew", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs> ApplicationDetailsTreeNodeNew;
        #endregion

        #region Private Fields
        /// <summary>
        /// Backing node for treenodecurrent_dd; write it only through that property so that the
        /// highlight and the enabled state of the actions stay in step with it.
        /// </summary>
        private TreeNode tncurrent;
        /// <summary>
        /// Injected through the Presenter setter; OnLoad, FillTreeView and AddNodes dereference it,
        /// so it must be set before the control loads.
        /// </summary>
        private DataDistributionTreeViewPresenter _presenter;
        /// <summary>
        /// Owns the context menu and image list created in InitializeComponent and is disposed with
        /// them in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion
        
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DataDistributionTreeView"/> class.
        /// </summary>
        public DataDistributionTreeView()
        {
            // Only builds the child controls; the presenter is not available yet and arrives later
            // through the Presenter setter.
            InitializeComponent();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Runs before base.OnLoad, so the presenter is told the view is ready before Load
            // subscribers run; a view loaded without an injected presenter throws here.
            this._presenter.OnViewReady();

            base.OnLoad(e);
        }
        #endregion

        #region EventSubscriptionAttribute
        /// <summary>
        /// Saves project data.
        /// </summary>                                                                                                                         
        [EventSubscription("ProjectSave")]
        public void OnProjectSave(object sender, EventArgs e)
        {
            // A save is handled as an update whose UpdateType is Save, so it passes the type
            // filter in OnUpdateProjectData.
            sProjectUpdateData data = new sProjectUpdateData();
            data.Reason = eProjectUpdateReason.Save;
            data.UpdateType = eProjectUpdateType.Save;

            this.OnUpdateProjectData(this, new DataEventArgs<sProjectUpdateData>(data));
        }

        /// <summary>
        /// Updates project data.
        /// </summary>
        [EventSubscription("ProjectUpdate")]
        public void OnUpdateProjectData(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            // Resets the wait cursor left by the New, Duplicate and Delete handlers, for every
            // update type, before the filter below.
            this.Cursor = Cursors.Default;

            // Only Save and eAny updates reselect and republish the current node; all other update
            // types return here.
            if (e.Data.UpdateType != eProjectUpdateType.Save &&
                e.Data.UpdateType != eProjectUpdateType.eAny)
            {
                return;
            }

            try
            {
                // New, Duplicate and Delete clear the current node, so nothing is republished
                // unless a node has been made current since.
                if (treenodecurrent_dd != null)
                {
                    // Assigning SelectedNode raises AfterSelect when the selection changes, so
                    // treeViewDD_AfterSelect may publish the node as well.
                    treeViewDD.SelectedNode = treenodecurrent_dd;

                    string s;

                    // Depth decides the marker: no parent gives the RSG text, a parent without a
                    // parent gives a space and the PDC text, and deeper nodes give a space, the
                    // PMU text and " @" plus the parent Tag.
                    if (treenodecurrent_dd.Parent == null)
                    {
                        s = DD_LEVEL.RSG.ToString();
                    }
                    else
                    {
                        s = treenodecurrent_dd.Parent.Parent == null
                            ? " " + DD_LEVEL.PDC
                            : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
                    }

                    // Unlike the selection handlers, no FullPath is appended here. For a depth-2
                    // node with parent Tag 3 and own Tag 7 the text is a space, the PMU text, then
                    // " @3 @7 ".
                    s += " @" + treenodecurrent_dd.Tag + " ";

                    // The tree type, not the control, is passed as the sender.
                    ApplicationDetailsTreeNodeSelected(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

                    // Trimming drops the leading space so that the PDC or PMU text sits at index 0
                    // for the prefix checks below; the RSG description reaches the last branch.
                    s = s.Trim();

                    if (s.IndexOf(DD_LEVEL.PDC.ToString()) == 0)
                    {
                        // Each branch keeps the validation error icon if the node already shows it
                        // and otherwise sets the icon for its depth; SelectedImageIndex is
                        // computed after ImageIndex is assigned, so it copies that result.
                        treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                        treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                    }
                    else if (s.IndexOf(DD_LEVEL.PMU.ToString()) == 0)
                    {
                        treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                        treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                    }
                    else
                    {
                        treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                        treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the reselection or from a subscriber is shown with its stack
                // trace and not passed back to the event broker.
                Common.Library.ErrorInfoHandler.Show(ex.Message + ex.StackTrace, "DataDistributionTreeView.OnUpdateProjectData");
            }
        }
        #endregion

        #region FillTreeView
        /// <summary>
        /// Fills the tree view with tree elements.
        /// </summary>
        /// <param name="tree">Tree of elements.</param>
        /// <param name="eTypeOfTree">Selected type of tree.</param>
        public void FillTreeView(ITree tree, TreeTypes eTypeOfTree)
        {
            // Only TT_DATA_DISTRIBUTION is filled; any other tree type leaves the control
            // unchanged.
            switch (eTypeOfTree)
            {
                case TreeTypes.TT_DATA_DISTRIBUTION:
                    this.FillTreeView(treeViewDD, tree, eTypeOfTree);
                    break;
            }
        }

        /// <summary>
        /// Fills TreeView element with tree elements.
        /// </summary>
        /// <param name="TreeView">TreeView element.</param>
        /// <param name="tree">Tree of elements.</param>
        private void FillTreeView(System.Windows.Forms.TreeView TreeView, ITree tree, TreeTypes eTypeOfTree)
        {
            // Remembers the Tag of the old selection before Clear, for AddNodes to compare against
            // the new children.
            object oSelected = null;

            if ( TreeView.SelectedNode != null )
            {
                oSelected   = TreeView.SelectedNode.Tag;
            }

            // TreeViewUpdate suppresses repainting while nodes are rebuilt, and the using block
            // ends the update even on the early return for a null tree.
            using (new TreeViewUpdate(TreeView))
            {
                TreeView.Nodes.Clear();
                // A null tree leaves the control empty and skips the reselection below.
                if (tree == null)
                {
                    return;
                }
                // The single root is labelled " all " plus the tree type and tagged with the ITree
                // root object, while deeper nodes get string Tags from AddNodes.
                TreeNode root = TreeView.Nodes.Add(" all " + eTypeOfTree.ToString());
                root.Tag = tree.Root;
                // recursive function of the "add nodes" 
                AddNodes(root.Nodes, tree.Root, oSelected );
                // ExpandAll runs inside the update block, so the fully expanded tree is painted
                // once.
                TreeView.ExpandAll();
            }

            // With a current node, its description is rebuilt and the matching node in the new
            // tree is found by depth: the root for depth 0, the same Tag text for depth 1, and for
            // depth 2 the child, under the parent whose Tag equals the extracted server id, whose
            // Tag equals the extracted index.
            if (treenodecurrent_dd != null)
            {
                string s;

                if (treenodecurrent_dd.Parent == null)
                {
                    s = DD_LEVEL.RSG.ToString();
                }
                else
                {
                    s = treenodecurrent_dd.Parent.Parent == null
                        ? " " + DD_LEVEL.PDC
                      : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
                }

                s += " @" + treenodecurrent_dd.Tag + " ";

                // Both ids are parsed by the application service from the same description text
                // that OnUpdateProjectData publishes, without FullPath.
                int nCurrentPMUServerIndx = this._presenter.ApplicationService.ExtractIndex4PMUServer(s);
                int nCurrentInternalPDCServerID = this._presenter.ApplicationService.ExtractinternalPDCServerID(s);
                int nCurrentLevel = treenodecurrent_dd.Level;
                string sCurrentTag = treenodecurrent_dd.Tag.ToString();

                // TreeView.Nodes holds only the root, so this outer loop runs once; icons are
                // refreshed at every depth during the search, and any error icon is kept.
                foreach (TreeNode iaNode in TreeView.Nodes)   // type levell
                {
                    iaNode.ImageIndex = (iaNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                    iaNode.SelectedImageIndex = (iaNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                    if (nCurrentLevel == 0)
                    {
                        TreeView.SelectedNode = iaNode;
                        treenodecurrent_dd = TreeView.SelectedNode;
                    }


                    foreach (TreeNode isNode in iaNode.Nodes) //  typelevel 2
                    {
                        isNode.ImageIndex = (isNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                        isNode.SelectedImageIndex = (isNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                        foreach (TreeNode pmuNode in isNode.Nodes)
                        {
                            pmuNode.ImageIndex = (pmuNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                            pmuNode.SelectedImageIndex = (pmuNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                        }
                        // A depth-1 match compares Tag text only; if several nodes share that Tag,
                        // the last one visited wins.
                        if (nCurrentLevel == 1 && isNode.Tag.ToString() == sCurrentTag)
                        {
                            TreeView.SelectedNode = isNode;
                            treenodecurrent_dd = TreeView.SelectedNode;
                        }
                        // Depth-2 Tags are compared only under the parent whose Tag is the
                        // extracted server id, so equal index values under other parents are not
                        // selected.
                        if (nCurrentLevel == 2 && isNode.Tag.ToString() == nCurrentInternalPDCServerID.ToString() )
                        {
                            foreach (TreeNode pmuNode in isNode.Nodes)
                            {
                                if (pmuNode.Tag.ToString() == nCurrentPMUServerIndx.ToString())
                                {
                                    // Assigning SelectedNode can raise AfterSelect, which
                                    // publishes the new selection.
                                    TreeView.SelectedNode = pmuNode;
                                    treenodecurrent_dd = TreeView.SelectedNode;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without a current node, the icons are refreshed and the last depth-2 node
                // visited becomes current, which is the last child of the last depth-1 node that
                // has children; with no depth-2 nodes it stays null and the selection is cleared.
                foreach (TreeNode iaNode in TreeView.Nodes)   // type levell
                {
                    iaNode.ImageIndex = (iaNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                    iaNode.SelectedImageIndex = (iaNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);


                    foreach (TreeNode isNode in iaNode.Nodes) //  typelevel 2
                    {
                        isNode.ImageIndex = (isNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                        isNode.SelectedImageIndex = (isNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                        foreach (TreeNode pmuNode in isNode.Nodes)
                        {
                            pmuNode.ImageIndex = (pmuNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                            pmuNode.SelectedImageIndex = (pmuNode.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                            // Reassigned on every iteration, so only the final node stays current;
                            // each assignment also repaints the highlight through the setter.
                            treenodecurrent_dd = pmuNode;
                            treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                            treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                        }
                    }
                }

                TreeView.SelectedNode = treenodecurrent_dd;
            }
        }

        /// <summary>
        /// Adds nodes recursive.
        /// </summary>
        /// <param name="nodes">Tree node collection.</param>
        /// <param name="parent">Current note.</param>
        /// <param name="oSelected">Selected tree node.</param>
        /// <returns>The newly added tree node.</returns>
        private TreeNode AddNodes(TreeNodeCollection nodes, INode parent, object oSelected)
        {
            // Holds the node created for oSelected, if any; a match deeper in the recursion
            // replaces a match at this level, and later siblings replace earlier ones.
            TreeNode selectedNode = null;
            IEnumerable<ValidationInfo> res = new List<ValidationInfo>();
            // for each child of parent -> add a node 
            foreach (INode child in parent.DirectChildren)
            {
                // Each child's _data() must contain "@": the text before the first "@" becomes the
                // label and Name, and the text after it becomes the Tag and the first tooltip.
                // Without "@", IndexOf returns -1 and Substring throws.
                string s = child._data().Substring(0, child._data().IndexOf("@"));

                // add a node
                TreeNode tn = nodes.Add(s);

                // extract the internal LogPMU_Server_Index
                int nCurrentInternalPDCServerID = -1;
                int nCurrentIdx4PMUServer       = -1;
                // Level is read after Add, when the node is attached and its depth is known: 1 for
                // children of the root, 2 for their children.
                if (tn.Level == 2)
                {
                    // A depth-2 node needs its own index and its parent's server id, and a depth-1
                    // node only its own id; deeper nodes keep -1 and are not validated.
                    nCurrentIdx4PMUServer       = this._presenter.ApplicationService.ExtractIndex4PMUServer(child._data());
                    nCurrentInternalPDCServerID = this._presenter.ApplicationService.ExtractinternalPDCServerID(child.Parent._data());
                }
                else if (tn.Level == 1)
                {
                    nCurrentInternalPDCServerID = this._presenter.ApplicationService.ExtractinternalPDCServerID(child._data());
                }
                
                // Worked example: for "Name@12" the "@" is at 4 and the length is 7, so 7 - 4 - 1
                // = 2 characters are taken and s1 is "12".
                string s1 = child._data().Substring(child._data().IndexOf("@") + 1, child._data().Length - child._data().IndexOf("@") - 1);

                tn.Name = s;
                tn.ToolTipText = s1;

                // remember the associated object in the Tag field of the node
                tn.Tag = s1;

                // remember the selected node
                if (child == oSelected)
                {
                    selectedNode = tn;
                }
                // recursively add child nodes
                TreeNode sn = this.AddNodes(tn.Nodes, child, oSelected);
                if (sn != null)
                {
                    selectedNode = sn;
                }

                // Children are added by the recursion above before this node is validated. Depth-1
                // and depth-2 nodes replace the tooltip with a numbered list of validation
                // messages, so a node with no results ends up with an empty tooltip.
                int errorNodeCount = 0;
                if (tn.Level == 1) //inter pdc server
                {
                    tn.ToolTipText = "";
                    // Depth-1 validation passes the server id cast to uint.
                    res = this._presenter.ApplicationService.Validate_item(TreeTypes.TT_DATA_DISTRIBUTION, (uint)nCurrentInternalPDCServerID);
                    if (tn.SelectedImageIndex == (int)tvIcons.tiValidateError)
                        tn.SelectedImageIndex = (int)tvIcons.DMSmlImgIndx;
                    // Every result sets the error icon and appends "n.)message" and a newline;
                    // results A and B give "1.)A", a newline, "2.)B", a newline.
                    foreach (ValidationInfo r in res)
                    {
                        errorNodeCount++;
                        // error handling 
                        tn.SelectedImageIndex = (int)tvIcons.tiValidateError;
                        tn.ImageIndex = (int)tvIcons.tiValidateError;
                        tn.ToolTipText += errorNodeCount + ".)" + r.ToolTipMessage + Environment.NewLine;                        
                    }
                    continue;
                }
                else if (tn.Level == 2) // pmus
                {
                    errorNodeCount = 0;
                    tn.ToolTipText = "";
                    // Same pattern for depth 2, keyed by the parent's server id and this node's
                    // index.
                    res = this._presenter.ApplicationService.Validate_item(TreeTypes.TT_DATA_DISTRIBUTION, nCurrentInternalPDCServerID, nCurrentIdx4PMUServer);
                    if (tn.SelectedImageIndex == (int)tvIcons.tiValidateError)
                        tn.SelectedImageIndex = (int)tvIcons.DMSmlImgIndx;
                    foreach (ValidationInfo r in res)
                    {
                        errorNodeCount++;
                        // error handling 
                        tn.SelectedImageIndex = (int)tvIcons.tiValidateError;
                        tn.ImageIndex = (int)tvIcons.tiValidateError;
                        tn.ToolTipText += errorNodeCount + ".)" + r.ToolTipMessage + Environment.NewLine;
                    }
                }
            }
            return selectedNode;
        }
        #endregion

        /// <summary>
        /// Runs on every selection change, whether the user or code assigns SelectedNode; it makes
        /// the node current and publishes its description.
        /// </summary>
        private void treeViewDD_AfterSelect(object sender, TreeViewEventArgs e)
        {
            treenodecurrent_dd = e.Node;

            string s;

            if ( treenodecurrent_dd.Parent == null)
            {
                s = DD_LEVEL.RSG.ToString();
            }
            else
            {
                s = treenodecurrent_dd.Parent.Parent == null
                    ? " " + DD_LEVEL.PDC
                  : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
            }

            string ss = s;

            // Selection events carry FullPath after the Tag, for example " @7 " followed by the
            // node's path of labels.
            s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

            ApplicationDetailsTreeNodeSelected(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

            s = s.Trim();

            if (s.IndexOf(DD_LEVEL.PDC.ToString()) == 0)
            {
                treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
            }
            else if (s.IndexOf(DD_LEVEL.PMU.ToString()) == 0)
            {
                treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
            }
            else
            {
                treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
            }
        }

        /// <summary>
        /// Reachable only through the context menu, which treeViewDD_MouseUp opens over a node and
        /// then makes that node current, so treenodecurrent_dd is set here.
        /// </summary>
        private void toolStripMenuItem_New_Click(object sender, EventArgs e)
        {
            // The wait cursor stays until OnUpdateProjectData resets it.
            this.Cursor = Cursors.WaitCursor;

            string s;

            if ( treenodecurrent_dd.Parent == null)
            {
                s = DD_LEVEL.RSG.ToString() ;
            }
            else
            {
                s = treenodecurrent_dd.Parent.Parent == null
                    ? " " + DD_LEVEL.PDC
                  : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
            }

           // The description must be built before the current node is cleared below.
           s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

           // Selection and current node are cleared before publishing, which also disables Delete
           // and Duplicate through the setter.
           treeViewDD.SelectedNode = null;
           treenodecurrent_dd = null;
           ApplicationDetailsTreeNodeNew(this.treetypecurrent, new  Infrastructure.Interface.EventArgs<string>(s));
        }

        private void toolStripMenuItem_Delete_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            string s;

            if (treenodecurrent_dd.Parent == null)
            {
                s = DD_LEVEL.RSG.ToString();
            }
            else
            {
                s = treenodecurrent_dd.Parent.Parent == null
                    ? " " + DD_LEVEL.PDC
                  : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
            }

            // Same description and clearing as New; the request is then published as a delete.
            s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

            treeViewDD.SelectedNode = null;
            treenodecurrent_dd = null;
            ApplicationDetailsTreeNodeDelete.Invoke(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

            s = s.Trim();
        }

        private void toolStripMenuItem_Duplicate_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            string s;

            if ( treenodecurrent_dd.Parent == null)
            {
                s = DD_LEVEL.RSG.ToString();
            }
            else
            {
                s = treenodecurrent_dd.Parent.Parent == null
                    ? " " + DD_LEVEL.PDC
                  : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
            }

            // Same description and clearing as New; the request is then published as a duplicate.
            s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

            treeViewDD.SelectedNode = null;
            treenodecurrent_dd = null;
            ApplicationDetailsTreeNodeDuplicate.Invoke(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));
        }

        /// <summary>
        /// Constant tree type, used as the sender of the selection, New, Duplicate and Delete
        /// events.
        /// </summary>
        public TreeTypes treetypecurrent
        {
            get
            {           
                return TreeTypes.TT_DATA_DISTRIBUTION;
            }
	    }

        public TreeNode treenodecurrent_dd
        {
            // Reading the property also paints the held node light gray, so every access reasserts
            // the highlight.
            get
            {
                if (tncurrent != null)
                {
                        tncurrent.BackColor = Color.LightGray;
                }

                return tncurrent;
            }
            set
            {
                try
                {
                    // The previous node is returned to white only when a different node replaces
                    // it.
                    if (tncurrent != null && value != tncurrent)
                    {
                        tncurrent.BackColor = Color.White;
                    }
                    tncurrent = value;
                    if (tncurrent != null)
                    {
                        // Nodes whose Tag text contains NodeTree.ROOT cannot be deleted or
                        // duplicated, and all others can; New is enabled for any non-null node.
                        if (tncurrent.Tag.ToString().IndexOf(NodeTree.ROOT) < 0)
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

                        toolStripButton_New.Enabled = true;
                        toolStripMenuItem_New.Enabled = true;

                        tncurrent.BackColor = Color.LightGray;
                    }
                    else
                    {
                        // Clearing disables Delete and Duplicate but leaves New as it was, so the
                        // New button can still be used with no current node and then publishes
                        // "ROOT".
                        toolStripButton_Delete.Enabled = false;
                        toolStripButton_Duplicate.Enabled = false;

                        toolStripMenuItem_Delete.Enabled = false;
                        toolStripMenuItem_Duplicate.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    // A node with a null Tag throws in ToString; that and any other exception is
                    // shown, not rethrown, after tncurrent has already been assigned.
                    ErrorInfoHandler.Show( ex.StackTrace + ex.Message, " DataDistributionTreeView ");
                }
            }
        }

        private void toolStripButton_Test_Click(object sender, EventArgs e)
        {
            // Publishes only the current node's Tag text, with the tree type as sender and global
            // scope, unlike the work-item events of the other actions.
            if (treenodecurrent_dd != null) // element must be selected
            {
                ApplicationDetailsTest.Invoke(TreeTypes.TT_DATA_DISTRIBUTION, new Infrastructure.Interface.EventArgs<string>(treenodecurrent_dd.Tag.ToString()));
            }
        }

        private void treeViewDD_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The node under the pointer is selected, which can raise AfterSelect; a right click also
        /// opens the context menu at that point, and the node is then made current and published
        /// again. Releasing over empty space clears the current node but leaves the tree's own
        /// selection.
        /// </summary>
        private void treeViewDD_MouseUp(object sender, MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // The mouse position is in the tree's client coordinates, which GetNodeAt and Show
            // with this control both use.
            TreeNode tn = treeViewDD.GetNodeAt(p);

            if (tn != null)
            {
                treeViewDD.SelectedNode = tn;

                if (e.Button == MouseButtons.Right) 
                {
                    // Show returns without waiting for a choice, so the lines below run before any
                    // menu item can be clicked.
                    contextMenuStrip1.Show(treeViewDD, p);
                }

                treenodecurrent_dd = tn;

                string s;

                if (treenodecurrent_dd.Parent == null)
                {
                    s = DD_LEVEL.RSG.ToString();
                }
                else
                {
                    s = treenodecurrent_dd.Parent.Parent == null
                        ? " " + DD_LEVEL.PDC
                      : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
                }

                s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

                ApplicationDetailsTreeNodeSelected(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

                s = s.Trim();

                if (s.IndexOf(DD_LEVEL.PDC.ToString()) == 0)
                {
                    treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                    treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.DMSmlImgIndx);
                }
                else if (s.IndexOf(DD_LEVEL.PMU.ToString()) == 0)
                {
                    treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                    treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.MGmlImgIndx);
                }
                else
                {
                    treenodecurrent_dd.ImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                    treenodecurrent_dd.SelectedImageIndex = (treenodecurrent_dd.ImageIndex == (int)tvIcons.tiValidateError ? (int)tvIcons.tiValidateError : (int)tvIcons.ODmlImgIndx);
                }
            }
            else
            {
                treenodecurrent_dd = null;
            }
        }


        /// <summary>
        /// Duplicates the selected DD element.
        /// </summary>
        private void toolStripButton_Duplicate_Click(object sender, EventArgs e)
        {
            // The toolbar version checks for a current node and otherwise does nothing, not even
            // setting the wait cursor.
            if (treenodecurrent_dd != null) // element must be selected
            {
                this.Cursor = Cursors.WaitCursor;

                string s;

                if (treenodecurrent_dd.Parent == null)
                {
                    s = DD_LEVEL.RSG.ToString();
                }
                else
                {
                    s = treenodecurrent_dd.Parent.Parent == null
                        ? " " + DD_LEVEL.PDC
                      : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
                }

                s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

                treeViewDD.SelectedNode = null;
                this.treenodecurrent_dd = null;
                ApplicationDetailsTreeNodeDuplicate(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));
            }
        }

        private void toolStripButton_Delete_Click(object sender, EventArgs e)
        {
            // Same check as the toolbar Duplicate; the description and clearing match the menu
            // Delete.
            if (treenodecurrent_dd != null) // element must be selected
            {
                this.Cursor = Cursors.WaitCursor;

                string s;

                if (treenodecurrent_dd.Parent == null)
                {
                    s = DD_LEVEL.RSG.ToString();
                }
                else
                {
                    s = treenodecurrent_dd.Parent.Parent == null
                        ? " " + DD_LEVEL.PDC
                      : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
                }

                s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

                treeViewDD.SelectedNode = null;
                treenodecurrent_dd = null;
                ApplicationDetailsTreeNodeDelete(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

            }
        }

        private void toolStripButton_New_Click(object sender, EventArgs e)
        {
            // Unlike Duplicate and Delete, the wait cursor is set even when no node is current.
            this.Cursor = Cursors.WaitCursor;

            // With nothing current, the request carries the text "ROOT" in place of a node
            // description.
            if (treenodecurrent_dd == null)
            {
                ApplicationDetailsTreeNodeNew(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>("ROOT"));
                return;
            }

            string s;

            if (treenodecurrent_dd.Parent == null)
            {
                s = DD_LEVEL.RSG.ToString();
            }
            else
            {
                s = treenodecurrent_dd.Parent.Parent == null
                    ? " " + DD_LEVEL.PDC
                  : " " + DD_LEVEL.PMU + " @" + treenodecurrent_dd.Parent.Tag;
            }

            s += " @" + treenodecurrent_dd.Tag + " " + treenodecurrent_dd.FullPath;

            treeViewDD.SelectedNode = null;
            treenodecurrent_dd = null;
            ApplicationDetailsTreeNodeNew(this.treetypecurrent, new Infrastructure.Interface.EventArgs<string>(s));

        }

        

        #region Protected Methods
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>        
        protected override void Dispose(bool disposing)
        {
            // The presenter is disposed first, then the designer components, both only on explicit
            // disposal.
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

        #region Private Methods
        /// <summary>
        /// Designer layout: a three-row table with an 18-pixel caption, a 24-pixel toolbar and the
        /// tree filling the rest. The New, Duplicate and Delete buttons start disabled until a node
        /// becomes current, while Test starts enabled. The tree uses imageList4DD, loaded from the
        /// resource stream, and shows node tooltips, which AddNodes fills with validation messages.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataDistributionTreeView));
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.treeViewDD = new System.Windows.Forms.TreeView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_New = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Duplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Test = new System.Windows.Forms.ToolStripButton();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_New = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Duplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList4DD = new System.Windows.Forms.ImageList(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 24);
            // 
            // treeViewDD
            // 
            this.treeViewDD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewDD.ImageList = this.imageList4DD;
            this.treeViewDD.Location = new System.Drawing.Point(0, 42);
            this.treeViewDD.Margin = new System.Windows.Forms.Padding(0);
            this.treeViewDD.Name = "treeViewDD";
            this.treeViewDD.SelectedImageIndex = 0;
            this.treeViewDD.Size = new System.Drawing.Size(150, 108);
            this.treeViewDD.TabIndex = 1;
            this.treeViewDD.ShowNodeToolTips = true;
            this.treeViewDD.MouseUp += new System.Windows.Forms.MouseEventHandler(this.treeViewDD_MouseUp);
            this.treeViewDD.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewDD_AfterSelect);
            this.treeViewDD.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewDD_MouseDown);
            // 
            // imageList4DD
            // 
            this.imageList4DD.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList4DD.ImageStream")));
            this.imageList4DD.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList4DD.Images.SetKeyName(0, "DeviceMaster.png");
            this.imageList4DD.Images.SetKeyName(1, "Critical.ico");
            this.imageList4DD.Images.SetKeyName(2, "Folder.ico");
            this.imageList4DD.Images.SetKeyName(3, "MeasuringGroup.png");
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.treeViewDD, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 18F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(150, 150);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_New,
            this.toolStripButton_Duplicate,
            this.toolStripButton_Delete,
            this.toolStripButton_Test});
            this.toolStrip1.Location = new System.Drawing.Point(0, 18);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new System.Drawing.Size(150, 24);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton_New
            // 
            this.toolStripButton_New.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_New.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_New.Image")));
            this.toolStripButton_New.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_New.Name = "toolStripButton_New";
            this.toolStripButton_New.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_New.Text = "New";
            this.toolStripButton_New.Click += new System.EventHandler(this.toolStripButton_New_Click);
            this.toolStripButton_New.Enabled = false;
            // 
            // toolStripButton_Duplicate
            // 
            this.toolStripButton_Duplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Duplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Duplicate.Image")));
            this.toolStripButton_Duplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Duplicate.Name = "toolStripButton_Duplicate";
            this.toolStripButton_Duplicate.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Duplicate.Text = "duplicate";
            this.toolStripButton_Duplicate.Click += new System.EventHandler(this.toolStripButton_Duplicate_Click);
            this.toolStripButton_Duplicate.Enabled = false;
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Delete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton_Delete.Image")));
            this.toolStripButton_Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Delete.Text = "del";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.toolStripButton_Delete_Click);
            this.toolStripButton_Delete.Enabled = false;
            // 
            // toolStripButton_Test
            // 
            this.toolStripButton_Test.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Test.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Test.Name = "toolStripButton_Test";
            this.toolStripButton_Test.Size = new System.Drawing.Size(23, 21);
            this.toolStripButton_Test.Text = "Test";
            this.toolStripButton_Test.Click += new System.EventHandler(this.toolStripButton_Test_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(150, 18);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "PDCServers and log. PMUs";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_New,
            this.toolStripMenuItem_Duplicate,
            this.toolStripMenuItem_Delete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(130, 70);
            // 
            // toolStripMenuItem_New
            // 
            this.toolStripMenuItem_New.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_New.Image")));
            this.toolStripMenuItem_New.Name = "toolStripMenuItem_New";
            this.toolStripMenuItem_New.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_New.Text = "New";
            this.toolStripMenuItem_New.Click += new System.EventHandler(this.toolStripMenuItem_New_Click);
            // 
            // toolStripMenuItem_Delete
            // 
            this.toolStripMenuItem_Delete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Delete.Image")));
            this.toolStripMenuItem_Delete.Name = "toolStripMenuItem_Delete";
            this.toolStripMenuItem_Delete.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_Delete.Text = "Delete";
            this.toolStripMenuItem_Delete.Click += new System.EventHandler(this.toolStripMenuItem_Delete_Click);
            // 
            // toolStripMenuItem_Duplicate
            // 
            this.toolStripMenuItem_Duplicate.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_Duplicate.Image")));
            this.toolStripMenuItem_Duplicate.Name = "toolStripMenuItem_Duplicate";
            this.toolStripMenuItem_Duplicate.Size = new System.Drawing.Size(129, 22);
            this.toolStripMenuItem_Duplicate.Text = "Duplicate";
            this.toolStripMenuItem_Duplicate.Click += new System.EventHandler(this.toolStripMenuItem_Duplicate_Click);
            // 
            // DataDistributionTreeView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "DataDistributionTreeView";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Calls BeginUpdate on construction and EndUpdate on Dispose, so a using block brackets a
        /// batch of node changes and repainting resumes even after an early return or exception;
        /// each instance must be disposed once.
        /// </summary>
        private class TreeViewUpdate : IDisposable
        {
            TreeView TreeView;

            public TreeViewUpdate(TreeView TreeView)
            {
                this.TreeView = TreeView;
                TreeView.BeginUpdate();
            }

            public void Dispose()
            {
                this.TreeView.EndUpdate();
            }
        }
        #region Presenter
        /// <summary>
        /// Sets the presenter to use with this view.
        /// </summary>
        [CreateNew]
        public DataDistributionTreeViewPresenter Presenter
        {
            // Set by injection through [CreateNew]; it also gives the presenter its View back
            // reference before OnLoad calls OnViewReady.
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }
        #endregion
        #region Control Elements
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        /// <summary>
        /// Tree view element.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewDD;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        /// <summary>
        /// The New, Duplicate and Delete buttons mirror the menu items; the treenodecurrent_dd
        /// setter drives their Enabled state.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton_New;
        private System.Windows.Forms.ToolStripButton toolStripButton_Duplicate;
        private System.Windows.Forms.ToolStripButton toolStripButton_Test;
        private System.Windows.Forms.ToolStripButton toolStripButton_Delete;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Opened only from treeViewDD_MouseUp, on a right click over a node.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_New;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Delete;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Duplicate;
        #endregion

        /// <summary>
        /// Image list for the tree; node icons are chosen by casting tvIcons values to indexes into
        /// it.
        /// </summary>
        private System.Windows.Forms.ImageList imageList4DD;

    }
    #endregion
}
