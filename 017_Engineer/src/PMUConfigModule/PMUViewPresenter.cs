/*
 * Connects a PMU configuration view, made of a tree of PMU devices and their PMUs, a detail form
 * and a measurement grid, to the configuration object taken from the project service. The tree
 * selection sets the index pair idxPMUDev/idxPMU and the current device and PMU. These decide
 * which measurements are listed, what gets validated and where new items go. Form and grid edits
 * are written into that object, committed with cd.SaveChanges and followed by a tree rebuild and
 * reselection. skipMGridCellValueChangedEvent keeps the grid handlers away from the presenter's
 * own cell writes, and the suppress flags let a paste save once. OnViewReady must run first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using System.Globalization;
using System.Net;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Siemens.Energy.Siguard.Engineer.PMUConfigModule
{
    /// <summary>
    /// Represents the presenter for the PMU configuration view. The presenter handles events from the view
    /// and gets or sets data from the model.
    /// </summary>
    public class PMUViewPresenter : Presenter<IPMUView>
    {
        /// <summary>
        /// Positions of the selected PMU inside its device's PMUs array and of the device inside
        /// cd.PMUDevs, with -1 meaning nothing is selected at that level. Both -1 lists every
        /// measurement, a device alone lists that device's measurements, and both set lists one
        /// PMU's. Every change is mirrored into View.IdxPMUDev/IdxPMU.
        /// </summary>
        private int idxPMU = -1;
        private int idxPMUDev = -1;
        private const int magicNoPMUDevPMU = -1;

        // first declare all services you want to access as private members:
        private IPMUConfigService _pmuConfigService;
        /// <summary>
        /// Used for the configuration data (PMUConfigData) in the two OnUpdateProjectData
        /// overloads; all other model and tree work goes through _pmuConfigService.
        /// </summary>
        private IProjectService _projectService;

        /// <summary>
        /// The values must match the grid's column order, because they are compared with
        /// e.ColumnIndex and used as cell indices. UpdateMeasurementGrid passes its Rows.Add values
        /// in this order plus one more trailing value, so the grid has a last column beyond this
        /// list, read everywhere through ColumnCount - 1.
        /// </summary>
        enum dgvPMUsColIdx  // column indices of PMUs grid
        {
            /// <summary>
            /// Holds the measurement ID as text; CurrentCellChanged and UserDeletedRow parse it
            /// back with UInt32.Parse.
            /// </summary>
            MmID = 0,           // is hidden for the user
            MmName = 1,
            PMUDevName = 2,
            PMUID = 3,
            Index = 4,
            MmType = 5,
            MmUnit = 6,
            MmArchive = 7,
            /// <summary>
            /// Each Act/Val pair is a checkbox and a number; the six limit pairs below map in order
            /// onto Limit[0]..Limit[5], so MmLow3 is Limit[0], MmLow1 is Limit[2] and MmHigh1 is
            /// Limit[3].
            /// </summary>
            MmNominalAct = 8,
            MmNominalVal = 9,
            MmLow3Act = 10,
            MmLow3Val = 11,
            MmLow2Act = 12,
            MmLow2Val = 13,
            MmLow1Act = 14,
            MmLow1Val = 15,
            MmHigh1Act = 16,
            MmHigh1Val = 17,
            MmHigh2Act = 18,
            MmHigh2Val = 19,
            MmHigh3Act = 20,
            MmHigh3Val = 21,
            /// <summary>
            /// HasPSSFactor receives the bool returned by cd.PSS.GetFactor, and PSSFactor receives
            /// the factor it outputs.
            /// </summary>
            HasPSSFactor = 22,
            PSSFactor = 23
        }

        /// <summary>
        /// The CompositeUI container injects the service through this write-only setter; the
        /// presenter reads only the private field afterwards.
        /// </summary>
        [ServiceDependency]
        public IPMUConfigService PmuConfigService
        {
            set { this._pmuConfigService = value; }
        }

        [ServiceDependency]
        public IProjectService ProjectService
        {
            set { this._projectService = value; }
        }

        # region ControllerState

        /// <summary>
        /// Bit masks built by ValidatePMUDev/ValidatePMU and handed to View.UpdatePMUDevsPMUsInfo;
        /// grid edits also overwrite pmuErrorStatus with measurement validation results before
        /// passing it to SetPMUsGridCellBgColor.
        /// </summary>
        private short pmuDevErrorStatus = 0;    // don't know anything about them here
        private short pmuErrorStatus = 0;       // all from the view, store stuff here pre-emptievly

        /// <summary>
        /// Replaced on every data-ready and undo/redo event. idxPMUDev, idxPMU, currentPMUDev and
        /// currentPMU all point into its arrays, so each replacement is followed by resetting them.
        /// </summary>
        private IConfigData cd = null;          // current configuration from project service
        private PMUDev currentPMUDev = null;    // current considered PMU device
        private PMU currentPMU = null;          // current considered PMU

        /// <summary>
        /// Only its runtime type is used: PMUDev or PMU picks the target of create, delete and
        /// duplicate, and null (root or nothing) makes create add a device and makes
        /// delete/duplicate do nothing.
        /// </summary>
        private object selectedTreeNodeTag = null;  // tag of the selected node in the tree view

        /// <summary>
        /// Set true around every cell write made by the presenter so CellValueChanged and
        /// CurrentCellChanged ignore it; it must be set back to false afterwards or real user edits
        /// would be dropped too.
        /// </summary>
        private bool skipMGridCellValueChangedEvent = false;

        // suppress possible save project action
        private bool suppressSaveChanges = false;
        /// <summary>
        /// Set by CellValueChanged when an edit needed saving while suppressSaveChanges was true;
        /// PasteFromClipboard then saves once and clears it.
        /// </summary>
        private bool suppressedSaveChanges = false;
        /// <summary>
        /// Raised by edits to name, ref index, type and unit; consumed (set false) when a save
        /// rebuilds the tree and reselects the node.
        /// </summary>
        private bool forceTreeViewUpdate = false;
        #endregion

        /// <summary>
        /// The order matters here. First the flags are cleared. Then the current data is loaded
        /// through the ProjectUpdate handler, then the tree is filled from the service's root node
        /// with the root expanded and selected. The grid handlers are attached last.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            suppressSaveChanges = false;
            suppressedSaveChanges = false;
            forceTreeViewUpdate = false;

            // Reason UndoRedo plus UpdateType ePmu makes both branches of OnUpdateProjectData run:
            // the reload that resets selection and the refresh of info labels and grid.
            sProjectUpdateData pud = new sProjectUpdateData();
            pud.Reason = eProjectUpdateReason.UndoRedo;
            pud.UpdateType = eProjectUpdateType.ePmu;
            OnUpdateProjectData(this, new DataEventArgs<sProjectUpdateData>(pud));

            base.View.PmuTreeView.ShowRootLines = true; //add the root line to the tree view
            // Clearing first means calling OnViewReady again leaves a single root node.
            base.View.PmuTreeView.Nodes.Clear();
            base.View.PmuTreeView.Nodes.Add(_pmuConfigService.RootNode);
            base.View.PmuTreeView.Nodes[0].Expand();
            base.View.PmuTreeView.SelectedNode = base.View.PmuTreeView.Nodes[0];

            // hook into all DataGridView events setting changed flags (some events are essential heart of the PMU Config view)
            base.View.MeasurementGrid.CurrentCellChanged += new EventHandler(MeasurementGrid_CurrentCellChanged);
            base.View.MeasurementGrid.CellValueChanged += new DataGridViewCellEventHandler(MeasurementGrid_CellValueChanged);
            base.View.MeasurementGrid.DefaultValuesNeeded += new DataGridViewRowEventHandler(MeasurementGrid_DefaultValuesNeeded);
            base.View.MeasurementGrid.UserDeletedRow += new DataGridViewRowEventHandler(MeasurementGrid_UserDeletedRow);
            base.View.MeasurementGrid.UserAddedRow += new DataGridViewRowEventHandler(MeasurementGrid_UserAddedRow);
            base.View.MeasurementGrid.DataError += new DataGridViewDataErrorEventHandler(MeasurementGrid_DataError);
            base.View.MeasurementGrid.KeyDown += new KeyEventHandler(MeasurementGrid_KeyDown);
        }

        /// <summary>
        /// Grid conversion or validation errors are written to the log under "PMUConfigModule" and,
        /// with ThrowException false, are not rethrown by the grid; a combo cell value missing from
        /// its Items list ends up here.
        /// </summary>
        private void MeasurementGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            LogEntry logEntry = new LogEntry();
            logEntry.Message = e.Exception.Message;
            logEntry.Categories.Add("PMUConfigModule");
            Logger.Write(logEntry);
            e.ThrowException = false;
        }

        void MeasurementGrid_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
        }

        /// <summary>
        /// Hands closing over to the base presenter's CloseView.
        /// </summary>
        public override void OnCloseView()
        {
            this.CloseView();
        }

        /// <summary>
        /// Reacts to the "ProjectSave" topic by disabling the whole view.
        /// </summary>
        [EventSubscription("ProjectSave")]
        public void OnProjectSave(object sender, EventArgs e)
        {
            base.View.ViewEnabled = false;
        }

        /// <summary>
        /// Runs the full reload first so the view shows an unselected empty state, then disables
        /// it.
        /// </summary>
        [EventSubscription("ProjectEventDataEmpty")]
        public void OnProjectEmpty(object sender, EventArgs e)
        {
            OnUpdateProjectData(sender, e);
            base.View.ViewEnabled = false;  // as at start-up: no project to edit
        }

        /// <summary>
        /// Handles "ProjectEventDataReady": the configuration is fetched again, all selection state
        /// in the presenter and the view is cleared to -1/null, and the info labels are refreshed
        /// with zero error statuses. With no selection, the rebuilt grid lists every measurement
        /// and forbids adding and deleting rows.
        /// </summary>
        [EventSubscription("ProjectEventDataReady")]
        public void OnUpdateProjectData(object sender, EventArgs e)
        {
            base.View.ViewEnabled = true;

            cd = _projectService.PMUConfigData;
            base.View.SetConfigData(cd);

            currentPMUDev = null;
            currentPMU = null;
            selectedTreeNodeTag = null; // otherwise UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, pmuDevErrorStatus, pmuErrorStatus); will update the tree view if no project is loaded into project service
            idxPMUDev = -1;
            idxPMU = -1;
            base.View.IdxPMUDev = idxPMUDev;
            base.View.IdxPMU = idxPMU;
            // Error statuses are passed as 0 because nothing is selected to validate.
            base.View.UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, 0, 0);

            UpdateMeasurementGrid();
        }

        /// <summary>
        /// Handles "ProjectUpdate". UndoRedo reloads the data and clears selection; ePmu,
        /// eChannelChanged and eAny refresh labels and grid keeping the current selection. Both can
        /// apply: UndoRedo with ePmu rebuilds the grid twice, while eChannelChanged with another
        /// reason only refreshes.
        /// </summary>
        [EventSubscription("ProjectUpdate")]
        public void OnUpdateProjectData(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            if (e.Data.Reason == eProjectUpdateReason.UndoRedo)
            {
                cd = _projectService.PMUConfigData;
                base.View.SetConfigData(cd);

                currentPMUDev = null;
                currentPMU = null;
                selectedTreeNodeTag = null; // otherwise UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, pmuDevErrorStatus, pmuErrorStatus); will update the tree view if no project is loaded into project service
                idxPMUDev = -1;
                idxPMU = -1;
                base.View.IdxPMUDev = idxPMUDev;
                base.View.IdxPMU = idxPMU;
                UpdateMeasurementGrid();
            }

            if (e.Data.UpdateType == eProjectUpdateType.ePmu || e.Data.UpdateType == eProjectUpdateType.eChannelChanged || e.Data.UpdateType == eProjectUpdateType.eAny)
            {
                // number of phasors changed i.e. number of measurements assigned to a PMU
                base.View.UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, 0, 0);
                UpdateMeasurementGrid();
            }
        }

        #region MainView BasicEvents

        /// <summary>
        /// Maps the clicked node to state by its tag. A null tag clears the selection. A PMUDev tag
        /// selects that device with no PMU. Any other tag is treated as a PMU whose parent node
        /// carries its device. Validation runs for what is selected, then the view indices, labels
        /// and grid are refreshed.
        /// </summary>
        public void OnTreeNodeSelect(TreeViewEventArgs e)
        {
            selectedTreeNodeTag = e.Node.Tag;
            if (e.Node.Tag == null)    // wenn nichts ausgewaehlt wird
            {
                idxPMUDev = -1;
                idxPMU = -1;
                currentPMUDev = null;
                currentPMU = null;
                pmuDevErrorStatus = 0;    // was 2 (empty pmu dev), but this variable should not be updated by view but Controller
            }
            else if (e.Node.Tag != null && e.Node.Tag.GetType() == typeof(PMUDev))
            {
                // The tag has to be one of the entries of cd.PMUDevs; Array.IndexOf gives -1
                // otherwise and the indexing on the following lines would fail.
                idxPMUDev = Array.IndexOf(cd.PMUDevs, ((PMUDev)e.Node.Tag));
                idxPMU = -1;
                currentPMU = null;

                currentPMUDev = cd.PMUDevs[idxPMUDev];
                // With currentPMUDev set, ValidatePMUDev ignores the passed value and computes a
                // fresh status; pmuErrorStatus keeps its previous value here.
                pmuDevErrorStatus = ValidatePMUDev(pmuDevErrorStatus);
            }
            else    // PMU selected
            {
                // A PMU node's tag is not enough to find its device, so the parent node's PMUDev
                // tag gives the device index and the PMU is then searched inside that device's
                // PMUs.
                idxPMUDev = Array.IndexOf(cd.PMUDevs, ((PMUDev)e.Node.Parent.Tag));
                idxPMU = Array.IndexOf(cd.PMUDevs[idxPMUDev].PMUs, ((PMU)e.Node.Tag));

                currentPMUDev = cd.PMUDevs[idxPMUDev];
                currentPMU = cd.PMUDevs[idxPMUDev].PMUs[idxPMU];
                pmuDevErrorStatus = ValidatePMUDev(pmuDevErrorStatus);
                pmuErrorStatus = ValidatePMU(pmuErrorStatus);
            }
            // update configuration labels (no update so user should not be aware of configuration data change on refocus!)
            base.View.IdxPMUDev = idxPMUDev;
            base.View.IdxPMU = idxPMU;
            base.View.UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, pmuDevErrorStatus, pmuErrorStatus);
            UpdateMeasurementGrid();
        }

        /// <summary>
        /// Receives one changed field from the detail form; the sending control's Name selects the
        /// property. Each case writes only when the value differs, setting changed. After any
        /// change both device and PMU are revalidated, and only when the view reports a user edit
        /// is the data saved with ePmu and the node reselected so a renamed label shows.
        /// </summary>
        public void OnPMUDevInfoChanged<T>(object sender, T newValue)
        {
            // I may get a non selected tree node click here!
            if (currentPMUDev != null)
            {
                bool changed = false;
                // sender must be a Control; names not listed below fall through with changed left
                // false, so nothing is written or saved.
                string senderName = ((Control)sender).Name;

                // actual used currentPMUDev idx & currentPMU idx - for tree view updates (if neccessary)
                int aidxPMU = idxPMU;
                int aidxPMUDev = idxPMUDev;

                switch (senderName)
                {
                    case "tbPMUDevName":
                        // T is unconstrained, so the value is boxed to object before the as-cast;
                        // a T that is not string yields null here.
                        if (currentPMUDev.name != ((object)newValue as string))
                        {
                            currentPMUDev.name = ((object)newValue as string);
                            changed = true;
                        }
                        break;
                    case "tbPMUDevID":
                        // Convert.ToInt16 throws for text that is not a number or lies outside
                        // -32768..32767, for example 40000, and this method does not catch it.
                        short pmuDevID = Convert.ToInt16(newValue);
                        if (currentPMUDev.PMUDevID != pmuDevID)
                        {
                            currentPMUDev.PMUDevID = pmuDevID;
                            changed = true;
                        }
                        break;
                    case "tbIPAddr":
                        // Addresses are compared by their text form, so a new but equal IPAddress
                        // object does not count as a change; the value must be an IPAddress for
                        // ToString to be callable.
                        if (currentPMUDev.IPAddr.ToString() != ((object)newValue as IPAddress).ToString())
                        {
                            currentPMUDev.IPAddr = ((object)newValue as IPAddress);
                            changed = true;
                        }
                        break;
                    case "tbPort":
                        // Ports use ushort, so 0..65535 is accepted and 70000 makes
                        // Convert.ToUInt16 throw.
                        ushort port = Convert.ToUInt16(newValue);
                        if (currentPMUDev.IPPort != port)
                        {
                            currentPMUDev.IPPort = port;
                            changed = true;
                        }
                        break;
                    case "tbTimeout":
                        short timeout = Convert.ToInt16(newValue);
                        if (currentPMUDev.Timeout != timeout)
                        {
                            currentPMUDev.Timeout = timeout;
                            changed = true;
                        }
                        break;
                    case "tbUDPPort":
                        ushort _udpport = Convert.ToUInt16(newValue);
                        if (currentPMUDev.UDPPort != _udpport)
                        {
                            currentPMUDev.UDPPort = _udpport;
                            changed = true;
                        }
                        break;
                    case "cbRepRate":
                        short _reprate = Convert.ToInt16(newValue);
                        if (currentPMUDev.RepRate != _reprate)
                        {
                            currentPMUDev.RepRate = _reprate;
                            changed = true;
                        }
                        break;
                    case "cbComType":
                        if (currentPMUDev.CommType != ((object)newValue as string))
                        {
                            currentPMUDev.CommType = ((object)newValue as string);
                            changed = true;
                        }
                        break;
                    case "tbPMUName":       // main PMU window is not valid any more with pmu dev is not valid!!!
                        // Without a selected PMU the PMU fields are ignored and changed stays
                        // false.
                        if (currentPMU != null && currentPMU.name != ((object)newValue as string))
                        {
                            currentPMU.name = ((object)newValue as string);
                            changed = true;
                        }
                        break;
                    case "tbPMUID":
                        short pmuID = Convert.ToInt16(newValue);
                        if (currentPMU != null && currentPMU.PMUID != pmuID)
                        {
                            currentPMU.PMUID = pmuID;
                            changed = true;
                        }
                        break;
                }
                if (changed == true)
                {
                    // Both statuses are recomputed even for a device-only change, because PMU and
                    // device uniqueness checks both read the shared configuration.
                    pmuDevErrorStatus = ValidatePMUDev(pmuDevErrorStatus);
                    pmuErrorStatus = ValidatePMU(pmuErrorStatus);
                    // Form fills done by the view itself still write the model objects above, but
                    // only user edits are saved and reselected.
                    if (base.View.UserChangedPMUDevInfo == true)
                    {
                        cd.SaveChanges(eProjectUpdateType.ePmu);
                        // update selected node (rename node changed name)
                        TreeNode tn = null;
                        // The PMU node is preferred only when the tree selection is a PMU;
                        // otherwise, or if no node is found, the device node is selected.
                        if (aidxPMU != -1 && selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMU))
                        {
                            tn = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[aidxPMUDev].PMUs[aidxPMU]);
                        }
                        if (tn == null && aidxPMUDev != -1)
                        {
                            tn = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[aidxPMUDev]);
                        }
                        if (tn != null)
                        {
                            base.View.PmuTreeView.SelectedNode = tn;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The status starts from the PMU's own ValidatePMU bits, then 1 is added for a non-unique
        /// PMUID and 2 for a non-unique name. Example: own bits 0, duplicate ID and duplicate name
        /// give 3. With no current PMU the passed value is returned as it is.
        /// </summary>
        public short ValidatePMU(short errorStatus)
        {
            if (currentPMU != null)
            {
                errorStatus = currentPMU.ValidatePMU();
                if (_pmuConfigService.IsPMUIDUnique(currentPMU.PMUID) == false)
                {
                    errorStatus += 1;
                }
                if (_pmuConfigService.IsPMUNameUnique(currentPMU.name) == false)
                {
                    errorStatus += 2;
                }
            }
            return errorStatus;
        }

        /// <summary>
        /// The status starts from the device's own ValidatePMUDev bits. 1024 is added for a
        /// non-unique PMUDevID, while 128 (non-unique name) and 2048 (non-unique address/port
        /// combination) are only added when not already set, so they act like a bitwise OR.
        /// Example: own bits 128, duplicate name and duplicate combination give 128 + 2048 = 2176.
        /// </summary>
        public short ValidatePMUDev(short errorStatus)
        {
            if (currentPMUDev != null)
            {
                errorStatus = currentPMUDev.ValidatePMUDev();
                if (_pmuConfigService.IsPMUDevIDUnique(currentPMUDev.PMUDevID) == false)
                {
                    errorStatus += 1024;
                }
                if (_pmuConfigService.IsPMUDevNameUnique(currentPMUDev.name) == false)
                {
                    if ((errorStatus & 128) == 0)
                        errorStatus += 128;
                }
                // Uniqueness is judged on the communication type, IP address, TCP port and UDP
                // port together.
                if (_pmuConfigService.IsIPAddrPortCombinationUnique(currentPMUDev.CommType, currentPMUDev.IPAddr, currentPMUDev.IPPort, currentPMUDev.UDPPort) == false)
                {
                    if ((errorStatus & 2048) == 0)
                        errorStatus += 2048;
                }
            }
            return errorStatus;
        }

        /// <summary>
        /// A device or a PMU selection both add a PMU to the device at idxPMUDev; only a null tag
        /// (root or nothing) adds a new device.
        /// </summary>
        public void OnCreateNew()
        {
            base.View.ViewEnabled = false;  // when creating something new see to that changed flags are processed before
            base.View.ViewEnabled = true;

            // check which node is selected, if pmu dev, create new pmu, if nothing is selected, create new pmu dev
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMUDev))
            {
                OnCreateNewPMU();
                return;
            }
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMU))
            {
                OnCreateNewPMU();
                return;
            }
            // create new PMU dev (standard case)
            OnCreateNewPMUDev();
        }

        /// <summary>
        /// The code treats cd.NoPMUDevs as the index of the last device, so right after creation
        /// that slot holds the new device whose node gets selected.
        /// </summary>
        public void OnCreateNewPMUDev()
        {
            _pmuConfigService.CreateNewPMUDev();
            cd.SaveChanges(eProjectUpdateType.ePmu);
            // select the newly created node
            base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[cd.NoPMUDevs]);
            //	also PMUDev tags are squeezed into nodes root node tag, so it is: cd.PMUDevs[] is right
        }

        /// <summary>
        /// The device index is copied before the save, and the new PMU is looked up at index NoPMUs
        /// of that same device, the last slot. Callers must have a device selected; OnCreateNew
        /// only calls this when the tag is a PMUDev or PMU.
        /// </summary>
        public void OnCreateNewPMU()
        {
            int currPMUDevIdx = idxPMUDev;
            _pmuConfigService.CreateNewPMU(idxPMUDev);
            cd.SaveChanges(eProjectUpdateType.ePmu);
            // select the newly created node
            PMUDev pmuDev = cd.PMUDevs[currPMUDevIdx];
            base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(pmuDev.PMUs[pmuDev.NoPMUs]);
            // cannot be cd.PMUDevs[cd.NoPMUDevs].PMUs[cd.PMUDevs[cd.NoPMUDevs].NoPMUs]; because new pmu dev possibly was created automatically. activated message is no guarantee
        }

        /// <summary>
        /// Deleting a device moves the selection to the device before it; deleting a PMU moves it
        /// to its parent device. Both clear the matching current objects and view indices before
        /// saving, so nothing points at the removed item.
        /// </summary>
        public void OnDeleteSelectedTreeViewItem()
        {
            base.View.ViewEnabled = false;  // when deleting something, see to that changed flags are processed before
            base.View.ViewEnabled = true;

            // check which node is selected, if pmu dev, delete pmu dev, only if a PMU is selected delete thatPMU
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMUDev))
            {
                // Example: deleting the device at index 3 selects index 2 afterwards; deleting
                // index 0 gives -1, so no node is selected and the tag is cleared.
                int selectedPMUDevIdx = idxPMUDev - 1;

                _pmuConfigService.DeletePMUDev(idxPMUDev, true);

                currentPMUDev = null;
                currentPMU = null;
                base.View.IdxPMUDev = -1;
                base.View.IdxPMU = -1;
                cd.SaveChanges(eProjectUpdateType.ePmu);    // signal update of global reference data, too

                if (selectedPMUDevIdx > -1 && selectedPMUDevIdx <= cd.NoPMUDevs)
                {
                    // select target node
                    PMUDev pmuDev = cd.PMUDevs[selectedPMUDevIdx];
                    base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(pmuDev);
                }
                else
                {
                    // With the tag null, a following create adds a device and delete or duplicate
                    // do nothing until another node is picked.
                    selectedTreeNodeTag = null;
                }
                return;
            }
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMU))
            {
                // Copied before the service call and save, so the parent device can be reselected
                // from the index that was valid at the time of deletion.
                int currentPMUDevIdx = idxPMUDev;

                _pmuConfigService.DeletePMU(idxPMUDev, idxPMU, true);

                currentPMU = null;
                base.View.IdxPMU = -1;
                cd.SaveChanges(eProjectUpdateType.ePmu);    // signal update of global reference data, too

                // select the target node
                PMUDev pmuDev = cd.PMUDevs[currentPMUDevIdx];
                base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(pmuDev);
            }
        }

        /// <summary>
        /// Duplicates are appended, so a duplicated device is the last entry of cd.PMUDevs and a
        /// duplicated PMU is the last entry (index NoPMUs) of its device's PMUs, and that node is
        /// selected.
        /// </summary>
        public void OnDuplicateSelectedTreeViewItem()
        {
            base.View.ViewEnabled = false;  // when duplicating something, see to that changed flags are processed before
            base.View.ViewEnabled = true;

            // check which node is selected, if pmu dev, duplicate pmu dev, only if a PMU is selected duplicate that PMU
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMUDev))
            {
                _pmuConfigService.DuplicatePMUDev(idxPMUDev);
                cd.SaveChanges(eProjectUpdateType.ePmu);    // signal update of global reference data, too
                // duplicated PDCs are always attached to PMUDev list so they are at the end
                base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[cd.NoPMUDevs]);
                return;
            }
            if (selectedTreeNodeTag != null && selectedTreeNodeTag.GetType() == typeof(PMU))
            {
                int currentPMUDevIdx = idxPMUDev;

                _pmuConfigService.DuplicatePMU(idxPMUDev, idxPMU);
                cd.SaveChanges(eProjectUpdateType.ePmu);    // signal update of global reference data, too
                // duplicated PMUs are attached to a PMUDevs list so tey are at the end of that list
                PMUDev pmuDev = cd.PMUDevs[currentPMUDevIdx];
                base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(pmuDev.PMUs[pmuDev.NoPMUs]);
            }
        }
        #endregion

        #region MainView EventHandlers
        /// <summary>
        /// Writes tab-separated clipboard text into the grid from the current cell, row by row,
        /// skipping hidden columns, read-only cells and the last column. Each cell write runs
        /// CellValueChanged, which applies it to the model; with suppressSaveChanges set, those
        /// writes only mark that a save is due. One SaveChanges follows the whole paste.
        /// </summary>
        public void PasteFromClipboard()
        {
            try
            {
                suppressSaveChanges = true;

                // Show the current clipboard contents
                string pastetext = Clipboard.GetText();
                // Both CR and LF split lines and empty pieces are dropped, so "a\tb\r\nc\td\r\n"
                // yields the two lines "a\tb" and "c\td" and blank lines are never pasted.
                string[] pasteLines = pastetext.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                if (base.View.MeasurementGrid.CurrentCell != null)
                {
                    int iR0 = base.View.MeasurementGrid.CurrentCell.RowIndex;
                    int iC0 = base.View.MeasurementGrid.CurrentCell.ColumnIndex;

                    if (iC0 > -1 && iR0 > -1)
                    {
                        int rowindex = iR0;

                        // Get the number of rows from the clipboard content.
                        for (int rc = 0; rc < pasteLines.Length; rc++)
                        {
                            // Split it into cells.
                            string line = pasteLines[rc];
                            int addColumns = 0;

                            // if an empty colunm is copied, if first and last colunm were copied, first char should be '\t' if it was the first just
                            // one space should be copied. This matches the offset to the dataGridView and not to the source of clipboard content
                            if (line.StartsWith("\t"))
                                if (line.Split('\t').Length == base.View.MeasurementGrid.Columns.GetColumnCount(DataGridViewElementStates.Visible) + 1)
                                    line = line.Remove(0, 1);

                            // If the clipboard content have more lines than the grid, ignore the additional last line, 
                            // because it is empty due to the copied logic.
                            if (rowindex >= base.View.MeasurementGrid.RowCount || line.Length <= 0)
                                break;
                            string[] pasteWords = line.Split('\t');

                            // If the clipboard content have more columns than the grid do insert an empty column in the grid.
                            for (int cc = 0; cc < pasteWords.Length; cc++)
                            {
                                // The last column holds the measurement's position in
                                // cd.Measurements and is never pasted into. Example: with 25
                                // columns and a paste starting at column 20, words go to columns
                                // 20..23 and the fifth word stops the line.
                                if ((iC0 + cc) >= base.View.MeasurementGrid.ColumnCount - 1)
                                    break;

                                // A hidden cell at the unshifted position pushes this and later
                                // words one column further to the right, so pasted text lands on
                                // visible columns.
                                if (!base.View.MeasurementGrid[(iC0 + cc), rowindex].Visible)
                                    addColumns++;

                                // wenns nicht ReadOnly is
                                if (!base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex].ReadOnly)
                                {
                                    if (base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex] is DataGridViewCheckBoxCell)
                                    {
                                        // Checkbox cells accept only the exact strings "True" and
                                        // "False"; any other text leaves the cell unchanged.
                                        if ("True" == pasteWords[cc] || "False" == pasteWords[cc])
                                            CheckCellPasted((iC0 + cc + addColumns), rowindex, (pasteWords[cc] == "True" ? true : false));
                                    }
                                    else if (base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex] is DataGridViewTextBoxCell)
                                    {
                                        // The raw text is assigned; the parsing and validation
                                        // happen in CellValueChanged, which marks a cell as failed
                                        // when the text does not parse.
                                        base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex].Value = pasteWords[cc];
                                    }
                                    else if (base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex] is DataGridViewComboBoxCell)
                                    {
                                        base.View.MeasurementGrid[(iC0 + cc + addColumns), rowindex].Value = pasteWords[cc];
                                    }
                                }
                            }
                            rowindex++;
                        }
                        // The current cell is set back to the paste start, since the writes above
                        // may have moved it.
                        base.View.MeasurementGrid.CurrentCell = base.View.MeasurementGrid[iC0, iR0];
                        // A single save with eChannelChanged covers every cell changed by the
                        // paste. When a pasted edit asked for it, the tree is also rebuilt and the
                        // PMU node, or else the device node, is reselected by the current indices.
                        if (suppressedSaveChanges == true)
                        {
                            cd.SaveChanges(eProjectUpdateType.eChannelChanged);
                            suppressedSaveChanges = false;
                            if (forceTreeViewUpdate == true)
                            {
                                _pmuConfigService.UpdatePMUDevsTreeView();
                                if (idxPMUDev != -1 && idxPMU != -1)
                                {
                                    base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[idxPMUDev].PMUs[idxPMU]);
                                }
                                else if (idxPMUDev != -1)
                                {
                                    base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[idxPMUDev]);
                                }
                                forceTreeViewUpdate = false;
                            }
                        }
                    }
                }
                // Also cleared in the catch below, so a clipboard failure does not leave later
                // edits unsaved.
                suppressSaveChanges = false;
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                suppressSaveChanges = false;
                String errMsg = "The Clipboard could not be accessed. Please try again.";
                String caption = "No Access to Clipboard";
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                MessageBoxIcon icon = MessageBoxIcon.Error;
                MessageBox.Show(errMsg, caption, buttons, icon);
            }
        }

        public bool RequestPMUConfig()
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the device tree through the service, with no reselection.
        /// </summary>
        public void UpdateTreeView()
        {
            _pmuConfigService.UpdatePMUDevsTreeView();
        }
        #endregion

        #region Helper
        /// <summary>
        /// Rebuilds the grid for the current selection. Rows are cleared with the skip flag set,
        /// add/delete permissions follow the selection, and each measurement attached to the
        /// selected device/PMU gets a row. Each row's unit list is then refilled, its name, index
        /// and unit cells are validated and reported to the view, and the grid is disabled when
        /// nothing is selected and under two rows are listed.
        /// </summary>
        private void UpdateMeasurementGrid()
        {
            string copiedName = null; // if a measurement name is not unique it will be renamed
            short pmuRefIndex = 0;
            short uniqueRefIndex = 0;
            bool ret;
            // number of measurements has to be counted
            short Kpmus = 0;
            short Ks = 0;
            short i = 0;
            Boolean internalPSSFactorActive = false;
            double pssFactor = 0.0;

            // Clearing rows must not reach CellValueChanged, which would treat the removed values
            // as user edits.
            skipMGridCellValueChangedEvent = true;
            
            base.View.MeasurementGrid.Rows.Clear();
            
            skipMGridCellValueChangedEvent = false;
            base.View.MeasurementGrid.AutoResizeColumns();
                        
            base.View.MeasurementGrid.AllowUserToAddRows = true;
            base.View.MeasurementGrid.AllowUserToDeleteRows = true;
            // fromIdx/toIdx make the outer loop run exactly once in every case:
            // idxPMUDev..idxPMUDev+1, or 0..1 with no device selected.
            int fromIdx = idxPMUDev;
            int toIdx = fromIdx + 1;
            // Adding and deleting rows are allowed only with a PMU selected, since a new row is
            // attached to the PMU at idxPMUDev/idxPMU in CellValueChanged.
            if (fromIdx == -1)
            {
                toIdx = 1;
                fromIdx = 0;
                base.View.MeasurementGrid.AllowUserToAddRows = false;
                base.View.MeasurementGrid.AllowUserToDeleteRows = false;
            }
            else if (idxPMU == -1)
            {
                base.View.MeasurementGrid.AllowUserToAddRows = false;
                base.View.MeasurementGrid.AllowUserToDeleteRows = false;
            }
            for (; fromIdx < toIdx; fromIdx++)
            {
                // cd.NoMeasurements is used as the last valid index, so the bound is inclusive.
                for (i = 0; i <= cd.NoMeasurements; i++)
                {
                    // get indices of details of measuremnet configuration
                    if (cd.GetAllIndices(cd.Measurements[i].ID, ref Kpmus, ref Ks, ref pmuRefIndex) == true)
                    {
                        // only according measurement are shown
                        bool displayThis = false;
                        // Example: idxPMUDev 1 with idxPMU -1 lists every measurement whose device
                        // index is 1, whatever its PMU; with idxPMU 0 also set, only those with
                        // PMU index 0 remain.
                        if (-1 == idxPMU && -1 == idxPMUDev)
                        {
                            displayThis = true;
                        }
                        else if (-1 == idxPMU)
                        {
                            if (Kpmus == idxPMUDev)
                            {
                                displayThis = true;
                            }
                        }
                        else
                        {
                            if (Kpmus == idxPMUDev)
                            {
                                if (Ks == idxPMU)
                                {
                                    displayThis = true;
                                }
                            }
                        }
                        //also PDCs are in PMUDev list so all other gui/model stuff is done properly, just the pdc is not counted in phasors (see if case)
                        if (displayThis == true)
                        {
                            // The returned bool fills the HasPSSFactor column and the output value
                            // fills PSSFactor.
                            internalPSSFactorActive = cd.PSS.GetFactor(cd.Measurements[i].ID, out pssFactor);

                            skipMGridCellValueChangedEvent = true;  // mono raises CellValueChanged for the values of an added row (UpdateMmUnitComboBoxEntries clears it)
                            // The arguments follow dgvPMUsColIdx; the extra last value i stores
                            // the measurement's position in cd.Measurements, which later handlers
                            // read back from the last cell. Rows.Add returns the new row's index,
                            // used for the cell updates below.
                            int iR = base.View.MeasurementGrid.Rows.Add(
                                cd.Measurements[i].ID.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Name.ToString(CultureInfo.InvariantCulture),
                                cd.PMUDevs[Kpmus].name,
                                cd.PMUDevs[Kpmus].PMUs[Ks].PMUID.ToString(CultureInfo.InvariantCulture),
                                cd.PMUDevs[Kpmus].PMUs[Ks].Ref[pmuRefIndex].Index.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Type.ToString(),
                                cd.UT.GetUnit(cd.Measurements[i].RefUnitTypeId).ToString(),
                                cd.Measurements[i].Archive,
                                cd.Measurements[i].Nominal.isActive,
                                cd.Measurements[i].Nominal.Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[0].isActive,
                                cd.Measurements[i].Limit[0].Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[1].isActive,
                                cd.Measurements[i].Limit[1].Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[2].isActive,
                                cd.Measurements[i].Limit[2].Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[3].isActive,
                                cd.Measurements[i].Limit[3].Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[4].isActive,
                                cd.Measurements[i].Limit[4].Value.ToString(CultureInfo.InvariantCulture),
                                cd.Measurements[i].Limit[5].isActive,
                                cd.Measurements[i].Limit[5].Value.ToString(CultureInfo.InvariantCulture),
                                internalPSSFactorActive,
                                pssFactor.ToString(CultureInfo.InvariantCulture),
                                i.ToString(CultureInfo.InvariantCulture)
                                );
                            // The unit dropdown items depend on the measurement type and the cell
                            // keeps its value (removeValue false); a value outside the items would
                            // raise DataError.
                            UpdateMmUnitComboBoxEntries(base.View.MeasurementGrid["MmUnit", iR], cd.Measurements[i].Type, false);
                            // e2s1 starts from the measurement's own validation bits; the name
                            // uniqueness check can only add 0x0002 when that bit is clear.
                            // Example: own bits 0 and a duplicate name give 0x0002, which the next
                            // call checks for the name cell.
                            short e2s1 = cd.Measurements[i].ValidateMeasurement();
                            if ((e2s1 & 0x0002) == 0) //  leave checks as long as errors were not detected
                            {
                                ret = _pmuConfigService.IsMeasurementNameUnique(cd.Measurements[i].ID, out copiedName);
                                if (ret == false)
                                {
                                    e2s1 += 0x0002;
                                }
                            }
                            base.View.SetPMUsGridCellBgColor(iR, (int)dgvPMUsColIdx.MmName, false, e2s1, 0x0002);

                            // A non-unique ref index adds 0x0010, checked for the Index cell; the
                            // Unit cell is checked against bit 0x0020.
                            if (_pmuConfigService.IsPMUMeasurementRefIndexUnique(cd.Measurements[i].ID, out uniqueRefIndex) == false)
                            {
                                e2s1 += 0x0010;
                            }
                            base.View.SetPMUsGridCellBgColor(iR, (int)dgvPMUsColIdx.Index, false, e2s1, 0x0010);
                            base.View.SetPMUsGridCellBgColor(iR, (int)dgvPMUsColIdx.MmUnit, false, e2s1, 0x0020);
                        }
                    }
                }
            }
            base.View.MeasurementGrid.AutoResizeColumns();

            // disable things if no Measurement assigned to PMUDev so that GUI support user
            if (idxPMUDev == -1 && base.View.MeasurementGrid.RowCount < 2)
            {
                base.View.MeasurementGrid.Enabled = false;
            }
            else
            {
                base.View.MeasurementGrid.Enabled = true;
            }
        }

        /// <summary>
        /// Rewrites one existing row from measurement iM by column name, in the same layout
        /// UpdateMeasurementGrid uses, including the trailing "iM" column. When the measurement has
        /// no device/PMU reference nothing is written. The writes happen with the skip flag set so
        /// they are not taken as edits.
        /// </summary>
        private void UpdateMeasurementGridRow(int rowIndex, int iM)
        {
            short Kpmus = 0;
            short Ks = 0;
            short pmuRefIndex = 0;
            Boolean internalPSSFactorActive = false;
            double pssFactor = 0.0;
            DataGridViewRow dgvRow = base.View.MeasurementGrid.Rows[rowIndex];
            Measurement mm = cd.Measurements[iM];
            // get indices of details of measurement configuration
            if (cd.GetAllIndices(mm.ID, ref Kpmus, ref Ks, ref pmuRefIndex) == false)
                return;

            internalPSSFactorActive = cd.PSS.GetFactor(mm.ID, out pssFactor);
            skipMGridCellValueChangedEvent = true;
            dgvRow.Cells["MmID"].Value = mm.ID.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmName"].Value = mm.Name;
            dgvRow.Cells["PMUDevName"].Value = cd.PMUDevs[Kpmus].name;
            dgvRow.Cells["PMUID"].Value = cd.PMUDevs[Kpmus].PMUs[Ks].PMUID.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["Index"].Value = cd.PMUDevs[Kpmus].PMUs[Ks].Ref[pmuRefIndex].Index.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmType"].Value = mm.Type.ToString();
            dgvRow.Cells["MmUnit"].Value = cd.UT.GetUnit(mm.RefUnitTypeId).ToString();
            dgvRow.Cells["MmArchive"].Value = mm.Archive;
            dgvRow.Cells["MmNominalAct"].Value = mm.Nominal.isActive;
            dgvRow.Cells["MmNominalVal"].Value = mm.Nominal.Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmLow3Act"].Value = mm.Limit[0].isActive;
            dgvRow.Cells["MmLow3Val"].Value = mm.Limit[0].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmLow2Act"].Value = mm.Limit[1].isActive;
            dgvRow.Cells["MmLow2Val"].Value = mm.Limit[1].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmLow1Act"].Value = mm.Limit[2].isActive;
            dgvRow.Cells["MmLow1Val"].Value = mm.Limit[2].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmHigh1Act"].Value = mm.Limit[3].isActive;
            dgvRow.Cells["MmHigh1Val"].Value = mm.Limit[3].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmHigh2Act"].Value = mm.Limit[4].isActive;
            dgvRow.Cells["MmHigh2Val"].Value = mm.Limit[4].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["MmHigh3Act"].Value = mm.Limit[5].isActive;
            dgvRow.Cells["MmHigh3Val"].Value = mm.Limit[5].Value.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["HasPSSFactor"].Value = internalPSSFactorActive;
            dgvRow.Cells["PSSFactor"].Value = pssFactor.ToString(CultureInfo.InvariantCulture);
            dgvRow.Cells["iM"].Value = iM.ToString(CultureInfo.InvariantCulture);
            skipMGridCellValueChangedEvent = false;
        }

        /// <summary>
        /// Keeps the selection in step with the grid when the user moves to a row of another PMU,
        /// which happens when the grid lists a whole device or every measurement. Only the index
        /// fields, current objects and labels change; the grid and tree are not rebuilt, but later
        /// adds, deletes and edits target the new PMU.
        /// </summary>
        private void MeasurementGrid_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGridViewCell meas = base.View.MeasurementGrid.CurrentCell;
            // Excluded are the header, the last row (the new-row placeholder when adding is
            // allowed), presenter-driven cell moves and rows without an ID.
            if (meas != null && meas.RowIndex != -1 && meas.RowIndex != base.View.MeasurementGrid.RowCount - 1 && !skipMGridCellValueChangedEvent && base.View.MeasurementGrid[((int)dgvPMUsColIdx.MmID), meas.RowIndex].Value != null)     // sorting has no effect because the headers are not in the range of these ifs
            {
                uint selMID = UInt32.Parse(base.View.MeasurementGrid[((int)dgvPMUsColIdx.MmID), meas.RowIndex].Value.ToString());
                short Kpmus = -1;
                short Ks = -1;
                short pmuRefIndex = 0;
                bool found = cd.GetAllIndices(selMID, ref Kpmus, ref Ks, ref pmuRefIndex);
                if (found == true)
                {
                    // Example: listing all measurements and clicking a row whose measurement sits
                    // in device 2, PMU 0 sets idxPMUDev 2 and idxPMU 0; the passed statuses are
                    // the stored ones, not recomputed.
                    if ((idxPMUDev != Kpmus) || (idxPMU != Ks))     // if another not yet selected PMU has been clicked (don't know if this method thats reacting on internal rebuild of PMUnit grid)
                    {
                        // update references
                        idxPMUDev = Kpmus;
                        idxPMU = Ks;
                        currentPMUDev = cd.PMUDevs[idxPMUDev];
                        currentPMU = currentPMUDev.PMUs[idxPMU];
                        // update view
                        base.View.IdxPMUDev = idxPMUDev;
                        base.View.IdxPMU = idxPMU;
                        base.View.UpdatePMUDevsPMUsInfo(currentPMUDev, currentPMU, pmuDevErrorStatus, pmuErrorStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Applies one grid cell edit to the model. A row whose last cell is empty first gets a new
        /// measurement and reference under the selected PMU. Then the edited column decides which
        /// field of the measurement, PMU or PSS data changes. A change leads to a save (postponed
        /// during paste or while the cell is still in edit mode) and, when asked for, a tree
        /// rebuild.
        /// </summary>
        private void MeasurementGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (skipMGridCellValueChangedEvent == true)
                return;
            if (e.RowIndex == base.View.MeasurementGrid.NewRowIndex)  // mono tells the new row's value before it commits the row: take it then (not if the row was cancelled)
            {
                base.View.MeasurementGrid.BeginInvoke((Action)(() => { if (e.RowIndex != base.View.MeasurementGrid.NewRowIndex) MeasurementGrid_CellValueChanged(sender, e); }));
                return;
            }

            int iM;
            string cV;
            string copiedName = null;
            bool dummyFlag = false;
            bool firstRefAdded = false;
            double pssFactor = 0.0;

            bool needsTreeUpdate = false;
            // An empty last cell means the row has no measurement yet, so it is created before the
            // edited value is applied.
            if (base.View.MeasurementGrid[(base.View.MeasurementGrid.ColumnCount - 1), e.RowIndex].Value == null)
            {
                    // This depends on a selected PMU; rows can only be added when one is, through
                    // the permissions set in UpdateMeasurementGrid.
                    _pmuConfigService.CreateNewMeasurement(idxPMUDev, idxPMU);

                    needsTreeUpdate = true;
                    // The new measurement is taken to be the last one, at index cd.NoMeasurements.
                    iM = cd.NoMeasurements;

                    skipMGridCellValueChangedEvent = true;
                    base.View.MeasurementGrid[base.View.MeasurementGrid.ColumnCount - 1, e.RowIndex].Value = iM.ToString();
                    base.View.MeasurementGrid[0, e.RowIndex].Value = cd.Measurements[iM].ID;

                    short NoRefN;
                    // NoRef is treated as the index of the last used Ref slot: it is incremented
                    // and the new reference goes into that slot. Example: NoRef 2 becomes 3 and
                    // Ref[3] is filled; NoRef -1 becomes 0, which firstRefAdded below detects as
                    // the PMU's first reference.
                    NoRefN = (short)(cd.PMUDevs[idxPMUDev].PMUs[idxPMU].NoRef + 1);
                    cd.PMUDevs[idxPMUDev].PMUs[idxPMU].NoRef = NoRefN;

                    // AdaptRefIndex yields the highest Index among other rows of the same type, or
                    // 0 when there are none, so the new index is one above. Example: Phasor rows
                    // with indices 1 and 3 give 4; no same-type rows give 1.
                    short refIndex = AdaptRefIndex(iM, e.RowIndex);
                    refIndex++;

                    // The same index is kept in the PMU's Ref slot and in the measurement's
                    // RefIndex, and the Ref slot also records the measurement ID.
                    cd.PMUDevs[idxPMUDev].PMUs[idxPMU].Ref[NoRefN].Index = refIndex;
                    cd.Measurements[iM].RefIndex = refIndex;
                    cd.PMUDevs[idxPMUDev].PMUs[idxPMU].Ref[NoRefN].RefID = cd.Measurements[iM].ID;
                    
                    base.View.MeasurementGrid["Index", e.RowIndex].Value = refIndex;
                    base.View.MeasurementGrid["MmType", e.RowIndex].Value = cd.Measurements[iM].Type.ToString();
                    skipMGridCellValueChangedEvent = false;
                    // firstRefAdded makes the save below rebuild the tree even without
                    // forceTreeViewUpdate.
                    if (cd.PMUDevs[idxPMUDev].PMUs[idxPMU].NoRef == 0)
                    {
                        firstRefAdded = true;
                    }
            }
            else
            {
                // now the measurement is assumed to exist
                iM = int.Parse(base.View.MeasurementGrid[(base.View.MeasurementGrid.ColumnCount - 1), e.RowIndex].Value.ToString());
            }

            bool parseSuccessful = false;

            if (-1 == e.RowIndex) // if no row is selected (e.g. header row of datagrid view)
                return;

            // An empty cell is treated as "", which fails every numeric parse and reads as false
            // in the checkbox cases.
            if (base.View.MeasurementGrid[e.ColumnIndex, e.RowIndex].Value != null)
            {
                cV = base.View.MeasurementGrid[e.ColumnIndex, e.RowIndex].Value.ToString();
            }
            else
            {
                cV = "";
            }
            switch (e.ColumnIndex)
            {
                case (int)dgvPMUsColIdx.MmName:
                    // The name is written first, then checked. A duplicate adds 0x0002 to
                    // pmuErrorStatus; otherwise the status is replaced by the measurement's
                    // validation bits, and bit 0x0002 is then reported for the cell.
                    // forceTreeViewUpdate is set so the tree relabels after the save.
                    if (cd.Measurements[iM].Name != cV)
                    {
                        cd.Measurements[iM].Name = cV;
                        needsTreeUpdate = true;
                        if (_pmuConfigService.IsMeasurementNameUnique(cd.Measurements[iM].ID, out copiedName) == false)
                        {
                            pmuErrorStatus += 0x0002;
                        }
                        else
                        {
                            pmuErrorStatus = cd.Measurements[(iM)].ValidateMeasurement();
                        }
                        base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, false, pmuErrorStatus, 0x0002);
                        forceTreeViewUpdate = true;
                    }
                    break;

                case (int)dgvPMUsColIdx.PMUDevName:
                    if (currentPMUDev.PMUs[idxPMU].name != cV)
                    {
                        currentPMUDev.PMUs[idxPMU].name = cV;
                        needsTreeUpdate = true;
                        pmuErrorStatus = cd.PMUDevs[idxPMUDev].PMUs[idxPMU].ValidatePMU();
                        base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, false, pmuErrorStatus, 0x0080);
                    }
                    break;
                // Parsed as short with the current UI culture; text such as "abc" or "70000"
                // fails, leaves the PMU ID unchanged and is reported as a parse failure for the
                // cell, checked against bit 0x0001.
                case (int)dgvPMUsColIdx.PMUID:
                    short testInt0 = new short();
                    parseSuccessful = short.TryParse(cV, NumberStyles.Integer, CultureInfo.CurrentUICulture, out testInt0);
                    if (parseSuccessful == true && cd.PMUDevs[idxPMUDev].PMUs[idxPMU].PMUID != testInt0)
                    {
                        cd.PMUDevs[idxPMUDev].PMUs[idxPMU].PMUID = testInt0;
                        needsTreeUpdate = true;
                    }
                    pmuErrorStatus = cd.PMUDevs[idxPMUDev].PMUs[idxPMU].ValidatePMU();
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0001);
                    break;
                // GetPMURefIndex finds this measurement's Ref slot in the selected PMU; a changed
                // value is written to that slot and to the measurement's RefIndex together so both
                // stay equal. Text that does not parse changes nothing and is not reported here.
                case (int)dgvPMUsColIdx.Index:
                    short testInt1 = new short();
                    parseSuccessful = short.TryParse(cV, NumberStyles.Integer, CultureInfo.CurrentUICulture, out testInt1);
                    short newRefIndex = testInt1;
                    short pmuRefIndex = cd.GetPMURefIndex(cd.Measurements[iM].ID, (short)idxPMUDev, (short)idxPMU);
                    if (parseSuccessful == true && cd.PMUDevs[idxPMUDev].PMUs[idxPMU].Ref[pmuRefIndex].Index != newRefIndex)
                    {
                        cd.PMUDevs[idxPMUDev].PMUs[idxPMU].Ref[pmuRefIndex].Index = newRefIndex;
                        cd.Measurements[iM].RefIndex = newRefIndex;
                        needsTreeUpdate = true;
                        forceTreeViewUpdate = true;
                    }
                    break;
                // Enum.IsDefined with a string needs the exact member name, so "phasor" for Phasor
                // fails and the cell is set back to the stored type. A real change runs
                // MmTypeChanged, which refreshes the unit list and may reset limits.
                case (int)dgvPMUsColIdx.MmType:
                    parseSuccessful = System.Enum.IsDefined(typeof(Measurement.MTypes), cV);
                    if (parseSuccessful == true && cd.Measurements[iM].Type != StringToEnum<Measurement.MTypes>(cV))
                    {
                        cd.Measurements[iM].Type = StringToEnum<Measurement.MTypes>(cV);
                        needsTreeUpdate = true;
                        MmTypeChanged(iM, base.View.MeasurementGrid["MmUnit", e.RowIndex]);
                    }
                    else if (parseSuccessful == false)
                    {
                        base.View.MeasurementGrid[e.ColumnIndex, e.RowIndex].Value = cd.Measurements[iM].Type.ToString();
                    }
                    pmuErrorStatus = cd.Measurements[iM].ValidateMeasurement();
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0004);
                    forceTreeViewUpdate = true;    // measurement name contains the type explicitely
                    break;
                // The unit text is turned into an id; an id of 0 is stored as 0 and the cell is
                // emptied. Any change forces a tree rebuild.
                case (int)dgvPMUsColIdx.MmUnit:
                    if (cd.Measurements[iM].RefUnitTypeId != cd.UT.GetUnitTypeId(cV))
                    {
                        cd.Measurements[iM].RefUnitTypeId = cd.UT.GetUnitTypeId(cV);
                        needsTreeUpdate = true;
                        if (cd.UT.GetUnitTypeId(cV) == 0)
                        {
                            cd.Measurements[iM].RefUnitTypeId = 0; // make a "?"
                            base.View.MeasurementGrid[e.ColumnIndex, e.RowIndex].Value = string.Empty;  // cannot/must not contain "?"
                        }
                        forceTreeViewUpdate = true;    // measurement name contains the type explicitely
                    }
                    break;
                // Checkbox cells give "True" or "False" from bool.ToString, so any other text,
                // including "", counts as false.
                case (int)dgvPMUsColIdx.MmArchive:
                    if (cd.Measurements[iM].Archive != (cV == "True" ? true : false))
                    {
                        cd.Measurements[iM].Archive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                    }
                    break;
                // Changing an activation checkbox sets dummyFlag, which makes the code after the
                // switch call UpdateMeasurementHasLimit for this measurement.
                case (int)dgvPMUsColIdx.MmNominalAct:
                    var dummy0 = (bool)(cd.Measurements[iM].Nominal.isActive != (cV == "True" ? true : false));
                    if (dummy0)
                    {
                        cd.Measurements[iM].Nominal.isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                // InvariantCulture with only a leading sign and a decimal point allowed: "1.5" and
                // "-0.25" parse, while "1,5", "1e3" and " 2" fail. A failure leaves the value
                // unchanged and is reported with mask 0x0000, so only the parse result counts for
                // the cell.
                case (int)dgvPMUsColIdx.MmNominalVal:
                    double testDouble2 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble2);
                    double cDoubleV = testDouble2;
                    if (parseSuccessful == true && cd.Measurements[iM].Nominal.Value != cDoubleV)
                    {
                        cd.Measurements[iM].Nominal.Value = cDoubleV;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                // MmLow3 maps to Limit[0]; the following cases go up through Limit[1] to Limit[5]
                // in the order of dgvPMUsColIdx.
                case (int)dgvPMUsColIdx.MmLow3Act:
                    var dummy1 = (bool)(cd.Measurements[iM].Limit[0].isActive != (cV == "True" ? true : false));
                    if (dummy1)
                    {
                        cd.Measurements[iM].Limit[0].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmLow3Val:
                    double testDouble3 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble3);
                    double cMmLow3Val = testDouble3;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[0].Value != cMmLow3Val)
                    {
                        cd.Measurements[iM].Limit[0].Value = cMmLow3Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                case (int)dgvPMUsColIdx.MmLow2Act:
                    var dummy2 = (bool)(cd.Measurements[iM].Limit[1].isActive != (cV == "True" ? true : false));
                    if (dummy2)
                    {
                        cd.Measurements[iM].Limit[1].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmLow2Val:
                    double testDouble4 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble4);
                    double cMmLow2Val = testDouble4;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[1].Value != cMmLow2Val)
                    {
                        cd.Measurements[iM].Limit[1].Value = cMmLow2Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                case (int)dgvPMUsColIdx.MmLow1Act:
                    var dummy3 = (bool)(cd.Measurements[iM].Limit[2].isActive != (cV == "True" ? true : false));
                    if (dummy3)
                    {
                        cd.Measurements[iM].Limit[2].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmLow1Val:
                    double testDouble5 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble5);
                    double cMmLow1Val = testDouble5;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[2].Value != cMmLow1Val)
                    {
                        cd.Measurements[iM].Limit[2].Value = cMmLow1Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                case (int)dgvPMUsColIdx.MmHigh1Act:
                    var dummy4 = (bool)(cd.Measurements[iM].Limit[3].isActive != (cV == "True" ? true : false));
                    if (dummy4)
                    {
                        cd.Measurements[iM].Limit[3].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmHigh1Val:
                    double testDouble6 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble6);
                    double cMmHi1Val = testDouble6;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[3].Value != cMmHi1Val)
                    {
                        cd.Measurements[iM].Limit[3].Value = cMmHi1Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                case (int)dgvPMUsColIdx.MmHigh2Act:
                    var dummy5 = (bool)(cd.Measurements[iM].Limit[4].isActive != (cV == "True" ? true : false));
                    if (dummy5)
                    {
                        cd.Measurements[iM].Limit[4].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmHigh2Val:
                    double testDouble7 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble7);
                    double cMmHi2Val = testDouble7;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[4].Value != cMmHi2Val)
                    {
                        cd.Measurements[iM].Limit[4].Value = cMmHi2Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                case (int)dgvPMUsColIdx.MmHigh3Act:
                    var dummy6 = (bool)(cd.Measurements[iM].Limit[5].isActive != (cV == "True" ? true : false));
                    if (dummy6)
                    {
                        cd.Measurements[iM].Limit[5].isActive = (cV == "True" ? true : false);
                        needsTreeUpdate = true;
                        dummyFlag = true;
                    }
                    break;
                case (int)dgvPMUsColIdx.MmHigh3Val:
                    double testDouble8 = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble8);
                    double cMmHi3Val = testDouble8;
                    if (parseSuccessful == true && cd.Measurements[iM].Limit[5].Value != cMmHi3Val)
                    {
                        cd.Measurements[iM].Limit[5].Value = cMmHi3Val;
                        needsTreeUpdate = true;
                    }
                    base.View.SetPMUsGridCellBgColor(e.RowIndex, e.ColumnIndex, !parseSuccessful, pmuErrorStatus, 0x0000);
                    break;
                // A valid number that differs from the stored factor either sets it (non-zero,
                // after UpdateMeasurementPSSRefId) or removes the PSS entry (0.0). Example: 0.0 to
                // 1.2 stores 1.2, and 1.2 to 0 removes it. Text that does not parse changes
                // nothing.
                case (int)dgvPMUsColIdx.PSSFactor :
                    double testDouble1PSSFactor = new double();
                    parseSuccessful = double.TryParse(cV, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out testDouble1PSSFactor);
                    double cMmPssFactorVal = testDouble1PSSFactor;

                    // error code for wrong format must be set on editing end
                    if (parseSuccessful == true)
                    {
                        // check needed since it is possible that pss factor not existing.
                        // two methods were developped to identify the two different cases
                        cd.PSS.GetFactor(cd.Measurements[iM].ID, out pssFactor);
                        if (pssFactor != cMmPssFactorVal)
                        {
                            // if one of the pss factors has the value 0.0 list element must be deleted else new element must be created
                            if (cMmPssFactorVal != 0.0)
                            {
                                _pmuConfigService.UpdateMeasurementPSSRefId(iM);
                                cd.PSS.SetFactor(cd.Measurements[iM].ID, cMmPssFactorVal);
                            }
                            else
                            {
                                _pmuConfigService.DeleteMeasurementPSSRefId(iM);
                            }

                            needsTreeUpdate = true;
                        }
                    }
                    break;
            }
            // adapt limit status bit locally because it is not part of configuration data aka the underlying document (and thereby must not be saved)
            // returned bool says if limited state changed true=yes
            if (dummyFlag == true)
            {
                base.View.MeasurementGrid["HasPSSFactor", e.RowIndex].Value = _pmuConfigService.UpdateMeasurementHasLimit(iM);
            }
            // During a paste only the need to save is recorded; PasteFromClipboard saves once
            // after the last cell.
            if (needsTreeUpdate == true && suppressSaveChanges == true)
            {
                suppressedSaveChanges = true;
            }
            if (needsTreeUpdate == true && suppressSaveChanges == false)
            {
                // Saves with eChannelChanged. When a first reference was added or a rebuild was
                // forced, the tree is rebuilt, the selected PMU node is found again and the force
                // flag is cleared; firstRefAdded is captured from this call.
                Action save = delegate
                {
                    cd.SaveChanges(eProjectUpdateType.eChannelChanged);
                    if (firstRefAdded == true || forceTreeViewUpdate == true)
                    {
                        _pmuConfigService.UpdatePMUDevsTreeView();
                        if (idxPMUDev != -1 && idxPMU != -1)
                        {
                            base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[idxPMUDev].PMUs[idxPMU]);
                        }
                        forceTreeViewUpdate = false;
                    }
                };
                // mono commits an edit inside its move to the next cell, which it has taken already: the grid is rebuilt after the move
                if (base.View.MeasurementGrid.IsCurrentCellInEditMode)
                    base.View.MeasurementGrid.BeginInvoke(save);
                else
                    save();
            }
        }

        /// <summary>
        /// Only rows backed by a measurement (last cell set) are handled. The measurement's
        /// reference in the selected PMU and its PSS data are removed by ID, then the measurement
        /// is deleted by its position, saved, and the tree rebuilt with the PMU reselected. Both
        /// indices must be set; deleting is only allowed when a PMU is selected.
        /// </summary>
        private void MeasurementGrid_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // the last cell of the row holds the measurement index directly
            // e.Row.Index cannot be used because the Index is totally different from measurement to an added row
            if (e.Row.Cells[base.View.MeasurementGrid.ColumnCount - 1].Value != null)
            {
                int currRealMeasurementIndex = int.Parse(e.Row.Cells[base.View.MeasurementGrid.ColumnCount - 1].Value.ToString());
                // Cell 0 is the MmID column, holding the measurement ID.
                uint selMID = UInt32.Parse(e.Row.Cells[0].Value.ToString());
                // first remove reference in PMU refID and in Pss Data
                _pmuConfigService.DeletePMUMeasurementRefID(idxPMUDev, idxPMU, selMID);

                _pmuConfigService.DeleteMeasurement(currRealMeasurementIndex);

                cd.SaveChanges(eProjectUpdateType.eChannelChanged);

                _pmuConfigService.UpdatePMUDevsTreeView();
                base.View.PmuTreeView.SelectedNode = _pmuConfigService.FindTreeNodeByTag(cd.PMUDevs[idxPMUDev].PMUs[idxPMU]);
            }
        }

        /// <summary>
        /// Scans every real row except the one being edited, reads its position in cd.Measurements
        /// from the last cell, and among rows of the same measurement type takes the largest number
        /// in the Index column. Returns 0 when no such row exists. The parses throw if a last cell
        /// or Index cell holds non-numeric text.
        /// </summary>
        private short AdaptRefIndex(int iM, int currentRowIndex)
        {
            short searchRefIndex = 0;
            foreach (DataGridViewRow row in base.View.MeasurementGrid.Rows)
            {
                // don't get row at which the new value is set already, not needed anyway
                if (row.IsNewRow == false && row.Index != currentRowIndex)
                {
                    uint rowMID = UInt32.Parse(row.Cells[base.View.MeasurementGrid.ColumnCount - 1].Value.ToString());
                    if (cd.Measurements[rowMID].Type == cd.Measurements[iM].Type)
                    {
                        // search for actual highest ref index of measurements with same measurement type
                        if (row.Cells["MmType"].Value != null && false == string.IsNullOrEmpty(row.Cells["Index"].Value.ToString()))
                        {
                            short readRefIndex = short.Parse(row.Cells["Index"].Value.ToString());
                            searchRefIndex = Math.Max(readRefIndex, searchRefIndex);
                        }
                    }
                }
            }
            return searchRefIndex;
        }

        /// <summary>
        /// Prefills the grid's new row with the selected device name and PMU ID and gives its unit
        /// cell the Analog unit list. The skip flag keeps these writes out of CellValueChanged.
        /// </summary>
        private void MeasurementGrid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            skipMGridCellValueChangedEvent = true;
            // init new rows with default values (Phasor ID & num of Phasors is incremented) if there is no PMU selected -1
            if (idxPMUDev != -1)
            {
                e.Row.Cells[((int)dgvPMUsColIdx.PMUDevName)].Value = cd.PMUDevs[idxPMUDev].name;
            }
            if (idxPMU != -1)
            {
                e.Row.Cells[((int)dgvPMUsColIdx.PMUID)].Value = cd.PMUDevs[idxPMUDev].PMUs[idxPMU].PMUID;
            }
            UpdateMmUnitComboBoxEntries(e.Row.Cells["MmUnit"], Measurement.MTypes.Analog, false);
            skipMGridCellValueChangedEvent = false;
        }

        /// <summary>
        /// Rebuilds the Items of one unit combo cell for a measurement type. The value is saved and
        /// cleared before Items.Clear, because a combo cell whose value is not among its Items
        /// raises DataError. The value is restored afterwards unless removeValue is set. Analog
        /// offers units 1..2, Phasor 1..8, and Digital none, with its value dropped.
        /// </summary>
        private void UpdateMmUnitComboBoxEntries(DataGridViewCell mmUnitCell, Measurement.MTypes mType, bool removeValue)
        {
            // mmUnitCell must be a combo box cell; otherwise cell is null and the next line
            // throws.
            DataGridViewComboBoxCell cell = mmUnitCell as DataGridViewComboBoxCell;
            object oldValue = cell.Value;

            skipMGridCellValueChangedEvent = true;
            cell.Value = null;
            cell.Items.Clear();

            // only add "?" to dropdown when cell value is actually "?" and the entire column is not in remove mode (e.g. when Meas Type is changed)
            if (oldValue != null && oldValue.ToString() == "?" && removeValue == false)
                cell.Items.Add(UnitTypes.Unit[0]);

            switch (mType)
            {
                case Measurement.MTypes.Analog:
                    cell.Items.Add(UnitTypes.Unit[1]);
                    cell.Items.Add(UnitTypes.Unit[2]);
                    break;
                case Measurement.MTypes.Phasor:
                    cell.Items.Add(UnitTypes.Unit[1]);
                    cell.Items.Add(UnitTypes.Unit[2]);
                    cell.Items.Add(UnitTypes.Unit[3]);
                    cell.Items.Add(UnitTypes.Unit[4]);
                    cell.Items.Add(UnitTypes.Unit[5]);
                    cell.Items.Add(UnitTypes.Unit[6]);
                    cell.Items.Add(UnitTypes.Unit[7]);
                    cell.Items.Add(UnitTypes.Unit[8]);
                    break;
                case Measurement.MTypes.Digital:
                    oldValue = null;
                    break;
            }
            if (removeValue == false)
            {
                cell.Value = oldValue;
            }
            skipMGridCellValueChangedEvent = false;
        }

        /// <summary>
        /// Runs after the new type was stored, so oldM.Type is already the new type. The unit list
        /// is rebuilt empty of value for it. For Digital the unit id and all six limits are reset,
        /// the row is rewritten from the model and the unit cell is emptied; other types keep their
        /// limits.
        /// </summary>
        private void MmTypeChanged(int iM, DataGridViewCell mmUnitCell)
        {
            DataGridViewComboBoxCell cell = mmUnitCell as DataGridViewComboBoxCell;
            // get actual copy of measurement 
            Measurement oldM = cd.Measurements[iM];
            Measurement newM = (Measurement)oldM.Clone();

            // remove all element of Mmunit combobox to have a clean start for reinit below
            UpdateMmUnitComboBoxEntries(mmUnitCell, oldM.Type, true);

            // set reasonable default values
            switch (oldM.Type)
            {
                case Measurement.MTypes.Digital:
                    oldM.RefUnitTypeId = 0;       // min em

                    oldM.Limit[0].isActive = false;
                    oldM.Limit[0].Value = 0.0;
                    oldM.Limit[1].isActive = false;
                    oldM.Limit[1].Value = 0.0;
                    oldM.Limit[2].isActive = false;
                    oldM.Limit[2].Value = 0.0;
                    oldM.Limit[3].isActive = false;
                    oldM.Limit[3].Value = 0.0;
                    oldM.Limit[4].isActive = false;
                    oldM.Limit[4].Value = 0.0;
                    oldM.Limit[5].isActive = false;
                    oldM.Limit[5].Value = 0.0;

                    //No update of all rows necessary
                    UpdateMeasurementGridRow(mmUnitCell.RowIndex, iM);
                    
                    // base.View.MeasurementGrid.CurrentCell retains content just a temporarily fix is available
                    cell.Value = null;
                    break;
            }
        }

        /// <summary>
        /// Parses only exact member names; anything else is logged and default(T) is returned, the
        /// zero value of the enum. Example: "Digital" parses, "digital" logs and yields the zero
        /// value.
        /// </summary>
        static T StringToEnum<T>(string name)
        {
            if (System.Enum.IsDefined(typeof(T), name))
            {
                return (T)System.Enum.Parse(typeof(T), name);
            }
            LogEntry logEntry = new LogEntry();
            logEntry.Message = string.Format("{0} not valid for enum type {1}", name, typeof(T).ToString());
            logEntry.Categories.Add("PMUConfigModule");
            Logger.Write(logEntry);
            return default(T);
        }
        #endregion

        #region Copy & Paste
        /// <summary>
        /// Copies the selected cells in the grid's own clipboard format. Returns true only when
        /// data was placed on the clipboard; the key handler uses the result as e.Handled. A
        /// clipboard failure shows an error box and returns false.
        /// </summary>
        public bool CopyToClipboard()
        {
            if (base.View.MeasurementGrid.GetCellCount(DataGridViewElementStates.Selected) > 0)
            {
                // Add the selection to the clipboard.
                try
                {
                    DataObject dataObj = base.View.MeasurementGrid.GetClipboardContent();
                    if (dataObj != null)
                        Clipboard.SetDataObject(dataObj);
                    else
                        return false; // Selected is not empty but content is an empty string (insert some "\t")
                    return true;
                }
                catch (System.Runtime.InteropServices.ExternalException)
                {
                    String errMsg = "The Clipboard could not be accessed. Please try again.";
                    String caption = "No Access to Clipboard";
                    MessageBoxButtons buttons = MessageBoxButtons.OK;
                    MessageBoxIcon icon = MessageBoxIcon.Error;
                    MessageBox.Show(errMsg, caption, buttons, icon);
                    return false;
                }
            }
            else
            {
                // Nothing was selected, no copy
                return false;
            }
        }

        /// <summary>
        /// Ctrl+C or Ctrl+Insert copies and returns, and Ctrl+V or Shift+Insert pastes. Delete with
        /// deletion allowed and exactly one selected row goes straight to the row-delete handler,
        /// marked handled so the grid does nothing more with the key.
        /// </summary>
        private void MeasurementGrid_KeyDown(object sender, KeyEventArgs e)        // MMGRID
        {
            // The non-short-circuit | has the same result here, since both sides are plain bool
            // tests.
            if ((e.Control && e.KeyCode == Keys.C) | (e.Control && e.KeyCode == Keys.Insert))
            {
                e.Handled = this.CopyToClipboard();
                return;
            }
            if ((e.Control && e.KeyCode == Keys.V) | (e.Shift && e.KeyCode == Keys.Insert))
            {
                // Shift+Insert => Key Down without Shift and Control = Key Up ;-}
                PasteFromClipboard();
            }
            if (e.KeyCode == Keys.Delete && base.View.MeasurementGrid.AllowUserToDeleteRows && base.View.MeasurementGrid.SelectedRows.Count == 1)
            {
                // mono removes the selected row without telling UserDeletedRow
                e.Handled = true;
                // Multi-row selections are not handled here because of the Count == 1 check.
                MeasurementGrid_UserDeletedRow(sender, new DataGridViewRowEventArgs(base.View.MeasurementGrid.SelectedRows[0]));
            }
        }

        /// <summary>
        /// Sets a checkbox cell from pasted text only when the value actually changes, so no extra
        /// CellValueChanged is raised. Bool-typed cells get the bool and string-typed cells get
        /// "True"/"False" from bool.ToString; cells of other value types are left alone.
        /// </summary>
        private void CheckCellPasted(int col, int row, bool checkstate)
        {
            DataGridViewCheckBoxCell checkCell = (DataGridViewCheckBoxCell)base.View.MeasurementGrid[col, row];
            if (checkCell.ValueType == typeof(bool))
            {
                // cell format is bool
                if (null == checkCell.Value || (bool)checkCell.Value != checkstate)
                    checkCell.Value = checkstate;
            }
            else if (checkCell.ValueType == typeof(string))
            {
                // cell format is string
                if (null == checkCell.Value || ("false" == (string)checkCell.Value && true == checkstate) || ("true" == (string)checkCell.Value && false == checkstate))
                    checkCell.Value = checkstate.ToString(CultureInfo.InvariantCulture);
            }
        }
        #endregion
    }
}
