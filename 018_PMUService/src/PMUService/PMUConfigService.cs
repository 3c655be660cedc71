/*
 * Keeps the phasor measurement configuration held by the project service: devices, the PMUs inside
 * each device, the measurements they reference and the PSS operand list. Every collection is a
 * fixed array paired with a counter that holds the index of the last used slot, so loops run up to
 * and including that counter, and create, delete and duplicate operations grow the counter and
 * shift entries by deep copy. A tree of device and PMU nodes is rebuilt from that data when
 * project or validation events arrive, marking invalid entries with the critical icon. The same
 * uniqueness and validity checks feed both the tree icons and the error list returned to the
 * validation service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using System.Collections;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Net;

namespace Siemens.Energy.Siguard.Engineer.PMUService
{
	[Service(typeof(IPMUConfigService))]
	public class PMUConfigService : IPMUConfigService, IValidator
	{
		#region private member variables
		/// <summary>
		/// Set through the injected property below; the service is also told about this object as
		/// soon as it arrives.
		/// </summary>
		IValidationService _ValidatorService;
		/// <summary>
		/// Source of the configuration data read and changed by every method; it must be injected
		/// before any event, validation or edit call is made.
		/// </summary>
		IProjectService _ProjectService;
		/// <summary>
		/// Root of the device tree; it never gets a tag, so walking up from a node stops here with
		/// a null tag at level 0.
		/// </summary>
		TreeNode	_rootNode = new TreeNode( "All PMUs" );
		TreeNode	_selectedNode = null;
		public PMUConfigService()
		{
		}

	    /// <summary>
	    /// Injection runs the setter, which registers this object as a validator, so Validate can
	    /// be called from then on.
	    /// </summary>
	    [ServiceDependency]
	    public IValidationService ValidationService
	    {
	        set
	        {
	            _ValidatorService = value;
                _ValidatorService.AddValidator(this);
	        }
	    }
		
		[ServiceDependency]
		public IProjectService ProjectService
		{
			set	{_ProjectService = value;}
		}

        /// <summary>
        /// Runs for two topics, the first on the UI thread; both lead to a full rebuild of the
        /// tree.
        /// </summary>
        [EventSubscription("OnNewValidationResult", ThreadOption = ThreadOption.UserInterface)]
        [EventSubscription("ProjectEventDataReady")]
		public void OnUpdateProjectData(object sender, EventArgs e)
		{
		    UpdatePMUDevsTreeView();
		}

        [EventSubscription("ProjectUpdate")]
		public void OnUpdateProject(object sender, DataEventArgs<sProjectUpdateData> e)
		{
            // Rebuilds only for channel or PMU updates, or for station updates that come from undo
            // or redo; all other updates leave the tree as it is.
            if (e.Data.UpdateType == eProjectUpdateType.eChannelChanged ||
                e.Data.UpdateType == eProjectUpdateType.ePmu ||
                (e.Data.Reason == eProjectUpdateReason.UndoRedo && e.Data.UpdateType == eProjectUpdateType.STATION))
                UpdatePMUDevsTreeView();
		}
		#endregion

		#region IValidator members

		/// <summary>
		/// Walks every device, then each of its PMUs, then each measurement reference of that PMU,
		/// and collects one entry per failed check; checks that pass add nothing, so an empty list
		/// means no errors were found.
		/// </summary>
		public IEnumerable<ValidationInfo> Validate()
		{
			List<ValidationInfo>	validationInfoList = new List<ValidationInfo>();
			ValidationInfo			validationInfo = null;
			
			IConfigData configData = _ProjectService.PMUConfigData;
			// The counter is the last index, not a count, hence the inclusive bound; this holds
			// for all loops over devices, PMUs, references and measurements.
			for (int iPMUDev=0; iPMUDev<=configData.NoPMUDevs; iPMUDev++)
			{
				PMUDev pmuDev = configData.PMUDevs[iPMUDev];
				validationInfoList.AddRange(ValidatePMUDevGeneral(pmuDev));

				validationInfo = ValidatePMUDevID(pmuDev);
				if (validationInfo != null) validationInfoList.Add(validationInfo);

				validationInfo = ValidatePMUDevName(pmuDev);
				if (validationInfo != null) validationInfoList.Add(validationInfo);

				validationInfo = ValidateIPAddrPortCombination(pmuDev);
				if (validationInfo != null) validationInfoList.Add(validationInfo);

				// Declared as Int16 to match the type of the PMU counter it is compared with.
				Int16 iPMU;
                for (iPMU = 0; iPMU <= pmuDev.NoPMUs; iPMU++)
                {
                    PMU pmu = pmuDev.PMUs[iPMU];
                    validationInfoList.AddRange(ValidatePMUGeneral(pmuDev, pmu));

                    validationInfo = ValidatePMUID(pmuDev, pmu);
                    if (validationInfo != null) validationInfoList.Add(validationInfo);

                    validationInfo = ValidatePMUName(pmuDev, pmu);
                    if (validationInfo != null) validationInfoList.Add(validationInfo);

                    for (Int16 iRef=0; iRef <= pmu.NoRef; iRef++)
                    {
                        // Measurements are looked up by the ID stored in the reference, not by
                        // their position in the array.
                        validationInfo = ValidateMeasurementName(pmuDev, pmu, pmu.Ref[iRef].RefID);
                        if (validationInfo != null) validationInfoList.Add(validationInfo);

                        validationInfo = ValidatePMUMeasurementRefIndexUnique(pmuDev, pmu, pmu.Ref[iRef].RefID);
                        if (validationInfo != null) validationInfoList.Add(validationInfo);

                        validationInfoList.AddRange(ValidatePMUMeasurementGeneral(pmuDev, pmu, pmu.Ref[iRef].RefID));
                    } // reference loop
                } // PMU loop
            } // PMU Dev loop

			return validationInfoList;
		}
		#endregion

		public TreeNode RootNode
		{
			get { return _rootNode; }
		}

		/// <summary>
		/// Depth-first search that returns the first node whose text matches exactly, or null; the
		/// root node itself is never compared.
		/// </summary>
		public TreeNode FindTreeNodeByText(string text)
		{
			return FindTreeNodeByTextRecursive(_rootNode, text);
		}

		/// <summary>
		/// Uses the stack-based search, which also tests the root and compares tags with
		/// object.Equals rather than by reference.
		/// </summary>
		public TreeNode FindTreeNodeByTag(object tag)
		{
			return FindTreeNodeByTagNotRecursive(_rootNode, tag);
		}

		/// <summary>
		/// Walks up the parent chain until a node tagged with exactly the PMUDev type is found; a
		/// PMU node therefore returns its owning device.
		/// </summary>
		public PMUDev GetNodePMUDev(TreeNode node)
		{
			// Only the root has a null tag, so level 0 returns null; a null tag deeper down means
			// the node was built outside this tree and is treated as an error.
			if (node.Tag == null)
			{
				if (node.Level == 0)
					return null;
				
				throw new Exception("Node without PMUDev root parent");
			}
			
            // Exact type comparison, so a tag of a type derived from PMUDev is not matched and the
            // walk goes on upward.
            if (node.Tag.GetType() == typeof(PMUDev))
            {
                return (PMUDev)node.Tag;
            }
            
			return GetNodePMUDev(node.Parent);
		}
		
		public object GetNodeProperties(TreeNode node)
		{
		    return node.Tag;
		}

		/// <summary>
		/// Throws away all child nodes and builds them again from the current data, so node objects
		/// and their tags from earlier calls must not be kept.
		/// </summary>
		public void UpdatePMUDevsTreeView()
		{
			// mono selects the next node when the selected one is removed: its tag is outdated
			if (_rootNode.TreeView != null) _rootNode.TreeView.SelectedNode = null;
			// Clearing is needed because every call adds a complete new set of device nodes.
			_rootNode.Nodes.Clear();

            PMUDev[] pmuDevs = _ProjectService.PMUConfigData.PMUDevs;
            for (int iPMUDev = 0; iPMUDev <= _ProjectService.PMUConfigData.NoPMUDevs; iPMUDev++)
            {
                string name = pmuDevs[iPMUDev].name;
                // An empty name shows the ID in brackets, e.g. ID 7 appears as "[ 7 ]".
                if (name.Length == 0)
                    name = "[ " + pmuDevs[iPMUDev].PMUDevID + " ]";
                
                TreeNode pmuDevTreeNode = new TreeNode(name);
                pmuDevTreeNode.Tag = pmuDevs[iPMUDev];
                // The validity check includes the uniqueness checks, so two devices with the same
                // ID both get the critical icon.
                if (IsPMUDevValid(pmuDevs[iPMUDev]))
                {
                    // NodeType values are used as image list indexes, so the enum order must match
                    // the order of images in the tree view's list.
                    pmuDevTreeNode.ImageIndex = (int)NodeType.PMUDev;
                    pmuDevTreeNode.SelectedImageIndex = (int)NodeType.PMUDev;
                }
                else
                {
                    pmuDevTreeNode.ImageIndex = (int)NodeType.Critical;
                    pmuDevTreeNode.SelectedImageIndex = (int)NodeType.Critical;
                }
                
                _rootNode.Nodes.Add(pmuDevTreeNode);

                // One node per PMU of this device, named and tagged the same way as the device
                // node.
                for (int iPMU = 0; iPMU <= pmuDevs[iPMUDev].NoPMUs; iPMU++)
                {
                    bool expand = false;
                    
                    name = pmuDevs[iPMUDev].PMUs[iPMU].name;
                    if (name.Length == 0)
                    name = "[ " + pmuDevs[iPMUDev].PMUs[iPMU].PMUID + " ]";
                
                    TreeNode pmuTreeNode = new TreeNode( name );
                    pmuTreeNode.Tag = pmuDevs[iPMUDev].PMUs[iPMU];
                    if (IsPMUValid(pmuDevs[iPMUDev].PMUs[iPMU]))
                    {
                        pmuTreeNode.ImageIndex = (int)NodeType.PMU;
                        pmuTreeNode.SelectedImageIndex = (int)NodeType.PMU;
                    }
                    else
                    {
                        pmuTreeNode.ImageIndex = (int)NodeType.Critical;
                        pmuTreeNode.SelectedImageIndex = (int)NodeType.Critical;
                        // An invalid PMU also marks its parent device as critical and expands it,
                        // so the faulty PMU is visible even when the device itself is valid.
                        expand = true;
                    }
                    
                    pmuDevTreeNode.Nodes.Add(pmuTreeNode);

                    if (expand)
                    {
                        pmuDevTreeNode.ImageIndex = (int)NodeType.Critical;
                        pmuDevTreeNode.SelectedImageIndex = (int)NodeType.Critical;
                        pmuDevTreeNode.Expand();
                    }
                    
                }
            }
			
			// Expand all pmuDev first level items
			_rootNode.Expand();

			// Update GUI
			if (_rootNode.TreeView != null)
				_rootNode.TreeView.Sort();
		}

		/// <summary>
		/// Add a new PMU device to current configuration
		/// </summary>
		public void CreateNewPMUDev()
		{
			IConfigData configData = _ProjectService.PMUConfigData;

		    // Counter 98 means 99 devices; after the increment the last index is 99, so at most
		    // 100 devices fit.
		    if (configData.NoPMUDevs > 98)
			{
				ErrorInfoHandler.Show(" You are not allowed to create another PMU ", "CreateNewPMU");
				return;
			}

			// Add new PMU Dev to collection
			configData.NoPMUDevs += 1;
			// The counter is raised first because it is also the index of the new slot.
			configData.PMUDevs[configData.NoPMUDevs] = new PMUDev();
		}
		
		/// <summary>
		/// Delete PMU Dev from PMU Dev collection
		/// </summary>
		public void DeletePMUDev(int idxPMUDev, bool deleteCascading)
		{
			IConfigData	configData = _ProjectService.PMUConfigData;
		    PMUDev pmuDev = configData.PMUDevs[idxPMUDev];
            // Saved before the loop because each DeletePMU call lowers the device's own counter.
            Int16 noPMUs = pmuDev.NoPMUs;

            if (deleteCascading)
            {
                // Runs noPMUs + 1 times, e.g. counter 2 means three PMUs, and each call removes
                // the entry at index 0.
                for (Int16 iPMU = 0; iPMU <= noPMUs; iPMU++)
                {
                    // will shift down always for 0
                    DeletePMU(idxPMUDev, 0, true);
                }
            }

            // shift down other pmu devs
			for (Int32 i = idxPMUDev; i < configData.NoPMUDevs; i++)
			{
				// Deep copies, so the moved device is a new object and tree tags built earlier no
				// longer point at it.
				configData.PMUDevs[i] = HCloner.DeepCopy<PMUDev>(configData.PMUDevs[i+1]);
			}

            // decrement counter
			configData.NoPMUDevs -= 1;
		}

		/// <summary>
		/// Appends a deep copy of the device at the end and gives every PMU of the copy its own
		/// copies of the measurements, so the two devices share no measurement IDs.
		/// </summary>
		public bool DuplicatePMUDev(Int32 idxPMUDev)
		{
			IConfigData		configData = _ProjectService.PMUConfigData;

			if (configData.NoPMUDevs > 98)
			{
				ErrorInfoHandler.Show(" You are not allowed to have another PMU device ", "CreateNewPMUDev");
				return false;
			}
			
			// Raised before the loop so that the copied measurements already point at the index
			// the clone will get.
			configData.NoPMUDevs += 1;

            PMUDev pmuDevOrg = configData.PMUDevs[idxPMUDev];
            PMUDev pmuDevClone = HCloner.DeepCopy<PMUDev>(pmuDevOrg);

			// duplicate all measurements...
			for (Int16 i = 0; i <= pmuDevClone.NoPMUs; i++)
			{
				// The clone's PMUs are changed in place so their references point to the new
				// measurement IDs.
				DuplicatePMUOnSelf(pmuDevClone, configData.NoPMUDevs, i);
			}
            configData.PMUDevs[configData.NoPMUDevs] = pmuDevClone;
            
            return true;
        }

    	/// <summary>
    	/// The ID being checked is expected to be in the list already, so exactly one match means
    	/// unique; two or more, or none at all, return false.
    	/// </summary>
    	public Boolean IsPMUDevIDUnique(Int16 pmuDevID)
    	{
			IConfigData		configData = _ProjectService.PMUConfigData;

    		int count = 0;
			
			for (Int32 iPMUDev=0; iPMUDev<=configData.NoPMUDevs; iPMUDev++)
			{
				if (pmuDevID == configData.PMUDevs[iPMUDev].PMUDevID)
                    count++;
            }

            // equal to itself...
			return (count == 1);
        }

        public Boolean IsPMUDevNameUnique(String pmuDevName)
        {
            IConfigData pmuConfigData = _ProjectService.PMUConfigData;

            int count = 0;

            for (Int32 iPMUDev = 0; iPMUDev <= pmuConfigData.NoPMUDevs; iPMUDev++)
            {
                if (pmuDevName == pmuConfigData.PMUDevs[iPMUDev].name)
                    count++;
            }

            // equal to itself...
            return (count == 1);
        }

        /// <summary>
        /// Counts devices with the same IP address and main port that clash with the given
        /// settings. They clash when the given type is "tcp", when the other device uses "tcp", or
        /// when both use "udp" with the same UDP port. Example: two "udp" devices on one address
        /// and port but with UDP ports 4713 and 4714 do not clash, so each counts only itself and
        /// is unique. The checked device is expected to match itself, so the result is true only
        /// when the count is 1.
        /// </summary>
        public Boolean IsIPAddrPortCombinationUnique(String commType, IPAddress ipAddr, UInt16 port, UInt16 udpPort)
        {
            IConfigData configData = _ProjectService.PMUConfigData;

            int count = 0;

            for (Int32 iPMUDev = 0; iPMUDev <= configData.NoPMUDevs; iPMUDev++)
            {
                if (ipAddr.Equals(configData.PMUDevs[iPMUDev].IPAddr) && port == configData.PMUDevs[iPMUDev].IPPort &&
                    ((commType == "tcp") ||
                    ((commType == "udp") && (configData.PMUDevs[iPMUDev].CommType == "udp") && udpPort == configData.PMUDevs[iPMUDev].UDPPort) ||
                    (configData.PMUDevs[iPMUDev].CommType == "tcp")) )
                    count++;
            }

            // equal to itself...
            return (count == 1);
        }

        /// <summary>
		/// Add a new PMU to current PMUDev configuration
		/// </summary>
		public bool CreateNewPMU(Int32 idxPMUDev)
		{
			IConfigData	configData = _ProjectService.PMUConfigData;
			PMUDev		pmuDevCurrent = configData.PMUDevs[idxPMUDev];

		    // Counter 8 means nine PMUs; the new one takes index 9, so at most ten PMUs per
		    // device.
		    if (pmuDevCurrent.NoPMUs > 8)
			{
				ErrorInfoHandler.Show(" You are not allowed to create another PMU ", "CreateNewPMU");
				return false;
			}

			// Add new PMU to current PMU device
			pmuDevCurrent.NoPMUs += 1;
		    Int16 idxPMU = pmuDevCurrent.NoPMUs;
		    // The new PMU takes the slot named by the raised counter, which is its index.
		    pmuDevCurrent.PMUs[idxPMU] = new PMU(0);

		    return true;
		}

		/// <summary>
		/// Delete PMU from current PMUDev configuration
		/// </summary>
		public void DeletePMU(Int32 idxPMUDev, Int32 idxPMU, bool deleteCascading)
		{
			IConfigData configData = _ProjectService.PMUConfigData;
			PMUDev pmuDev = configData.PMUDevs[idxPMUDev];

            if (deleteCascading)
            {
                // delete corresponding measurements
                PMU pmu = pmuDev.PMUs[idxPMU];

                // Saved because DeletePMUMeasurementRefIndex lowers pmu.NoRef on each pass;
                // reference 0 is always the next to go.
                Int16 noRef = pmu.NoRef;
                for (Int32 iRef = 0; iRef <= noRef; iRef++)
                {
                    // Must run before the reference is removed, because the lookup reads the ID
                    // from that reference.
                    Int32 idxMeasurement = GetMeasurementIndexByID(pmu.Ref[0].RefID);
                    DeleteMeasurement(idxMeasurement);

                    DeletePMUMeasurementRefIndex(idxPMUDev, idxPMU, 0);
                }
            }

            // shift down others...
            for (Int32 i = idxPMU; i < pmuDev.NoPMUs; i++)
            {
                pmuDev.PMUs[i] = HCloner.DeepCopy<PMU>(pmuDev.PMUs[i + 1]);
            }
            // The freed last slot is cleared before the counter drops.
            pmuDev.PMUs[pmuDev.NoPMUs] = null;

			pmuDev.NoPMUs -= 1;
		}
		
		/// <summary>
		/// Appends a copy of the PMU to the same device, with a new copy of each measurement it
		/// references.
		/// </summary>
		public bool DuplicatePMU(Int32 idxPMUDev, Int32 idxPMU)
		{
			IConfigData		configData = _ProjectService.PMUConfigData;
			PMUDev			pmuDevCurrent = configData.PMUDevs[idxPMUDev];

			if (pmuDevCurrent.NoPMUs > 8)
			{
				ErrorInfoHandler.Show(" You are not allowed to have another PMU ", "CreateNewPMU");
				return false;
			}

			PMU pmu = pmuDevCurrent.PMUs[idxPMU];
            PMU pmuClone = HCloner.DeepCopy<PMU>(pmu);

            // add pmu to pmu dev
            pmuDevCurrent.NoPMUs++;

			// duplicate all measurements...
			for (Int16 i = 0; i <= pmu.NoRef; i++)
			{
				DuplicateMeasurement((Int16)idxPMUDev, pmuDevCurrent.NoPMUs, pmu.Ref[i].RefID);
				// DuplicateMeasurement appends its copy at the end of the array, so the last entry
				// holds the new ID that replaces the clone's reference.
				pmuClone.Ref[i].RefID = configData.Measurements[configData.NoMeasurements].ID;
			}

            // store it
            pmuDevCurrent.PMUs[pmuDevCurrent.NoPMUs] = pmuClone;

            return true;
		}

    	/// <summary>
    	/// Counts the ID across the PMUs of every device, not just one; as with the device check,
    	/// the PMU itself must be the single match.
    	/// </summary>
    	public Boolean IsPMUIDUnique(Int16 pmuID)
    	{
    		IConfigData configData = _ProjectService.PMUConfigData;

    		int count = 0;
			
			for (Int32 iPMUDev=0; iPMUDev<=configData.NoPMUDevs; iPMUDev++)
			{
				for (Int32 iPMU=0; iPMU<=configData.PMUDevs[iPMUDev].NoPMUs; iPMU++)
				{
                if (pmuID == configData.PMUDevs[iPMUDev].PMUs[iPMU].PMUID)
                    count++;
                }
			}
			
			// should be at least itself...
			return (count == 1);
    	}
    	
    	public Boolean IsPMUNameUnique(String pmuName)
    	{
    		IConfigData configData = _ProjectService.PMUConfigData;

    		int count = 0;
			
			for (Int32 iPMUDev=0; iPMUDev<=configData.NoPMUDevs; iPMUDev++)
			{
				for (Int32 iPMU=0; iPMU<=configData.PMUDevs[iPMUDev].NoPMUs; iPMU++)
				{
                if (pmuName == configData.PMUDevs[iPMUDev].PMUs[iPMU].name)
                    count++;
                }
			}
			
			// should be at least itself...
			return (count == 1);
    	}
		
		#region Measurement Handling
		/// <summary>
		/// Appends a measurement with a new project-wide ID that points at the given device and PMU
		/// indexes.
		/// </summary>
		public void CreateNewMeasurement(Int32 idxPMUDev, Int32 idxPMU)
		{
			UInt32 ID = _ProjectService.GetUniqueId();
			IConfigData	configData = _ProjectService.PMUConfigData;
			configData.NoMeasurements += 1;
			configData.Measurements[configData.NoMeasurements] = new Measurement();
			configData.Measurements[configData.NoMeasurements] = new Measurement((UInt16)idxPMUDev, (UInt16)idxPMU, ID);
		}
		
		/// <summary>
		/// Finds the reference with the given ID and moves each later reference down one slot.
		/// </summary>
		public void DeletePMUMeasurementRefID(Int32 idxPMUDev, Int32 idxPMU, UInt32 refID)
		{
			Boolean	doDelete = false;
			IConfigData	configData = _ProjectService.PMUConfigData;
			PMU pmu = configData.PMUDevs[idxPMUDev].PMUs[idxPMU];
			for (Int32 i=0; i<=pmu.NoRef; i++)
			{
				if (pmu.Ref[i].RefID == refID)
					doDelete = true;
				if (doDelete)
					pmu.Ref[i] = HCloner.DeepCopy<PMU.sRef>(pmu.Ref[i+1]);
			}
			
			pmu.NoRef -= 1;
		}

        /// <summary>
        /// Removes the measurement with its PSS operand, gives its ID back to the project and moves
        /// later measurements down one slot.
        /// </summary>
        public void DeleteMeasurement(Int32 idxMeasurement)
        {
            // if removed delete also from PSS
            DeleteMeasurementPSSRefId(idxMeasurement);

            IConfigData configData = _ProjectService.PMUConfigData;

            _ProjectService.FreeUniqueId(configData.Measurements[idxMeasurement].ID);
            for (Int32 i = idxMeasurement; i < configData.NoMeasurements; i++)
            {
                configData.Measurements[i] = HCloner.DeepCopy<Siemens.Energy.Siguard.Engineer.Common.Interfaces.Measurement>(configData.Measurements[i + 1]);
            }

            configData.Measurements[configData.NoMeasurements] = null;
            configData.NoMeasurements -= 1;
        }

	    /// <summary>
	    /// Returns false when the ID is not found, so callers that pass this check may assume the
	    /// measurement exists; the out name is filled only when a name match is found.
	    /// </summary>
	    public Boolean IsMeasurementNameUnique(UInt32 mID, out String name)
	    {
            name = String.Empty;

	        IConfigData configData = _ProjectService.PMUConfigData;
	        int idxMeasurement = GetMeasurementIndexByID(mID);
            if (idxMeasurement == -1)
                return false;

	        Measurement measurement = configData.Measurements[idxMeasurement];
    		if (measurement == null)
    			return false;

    		int count = 0;
			
			for (Int32 i=0; i<=configData.NoMeasurements; i++)
			{
                if (measurement.Name == configData.Measurements[i].Name)
                {
                    name = measurement.Name;
                    count++;
                }
			}
			return (count == 1);
	    }
        
        /// <summary>
        /// Two measurements clash when the reference index, type, PMU and device are all equal; the
        /// measurement matches itself, so only a count of 1 is unique.
        /// </summary>
        public Boolean IsPMUMeasurementRefIndexUnique(UInt32 mID, out Int16 refIndex)
        {
            refIndex = 0;

            IConfigData configData = _ProjectService.PMUConfigData;
            int idxMeasurement = GetMeasurementIndexByID(mID);
            if (idxMeasurement == -1)
                return false;

            Measurement measurement = configData.Measurements[idxMeasurement];
            if (measurement == null)
                return false;

            int count = 0;

            for (Int32 i = 0; i <= configData.NoMeasurements; i++)
            {
                if ((measurement.RefIndex == configData.Measurements[i].RefIndex) &&
                    (measurement.Type == configData.Measurements[i].Type) &&
                    (measurement.RefPMU == configData.Measurements[i].RefPMU) &&
                    (measurement.RefPMUDev == configData.Measurements[i].RefPMUDev))
                {
                    refIndex = measurement.RefIndex;
                    count++;
                }
            }

            return (count == 1);
        }

        /// <summary>
        /// Update HasLimit flag
        /// </summary>
        public Boolean UpdateMeasurementHasLimit(Int32 iMeasurement)
        {
            IConfigData configData = _ProjectService.PMUConfigData;

            // we need to add it once as long as the enable flag is set
            Measurement measurement = configData.Measurements[iMeasurement];
            measurement.UpdateHasLimit();

            if (measurement.hasLimit && measurement.Nominal.isActive)
            {
                // search if it exists already, otherwise add it...
                Boolean found = false;
                // The PSS operand counter also holds the last index, so the loop includes it.
                for (int i = 0; i <= configData.PSS.NoOperands; i++)
                {
                    if (configData.PSS.RefID[i] == measurement.ID)
                        found = true;
                }
                if (!found)
                {
                    // add...
                    configData.PSS.NoOperands++;
                    configData.PSS.RefID[configData.PSS.NoOperands] = measurement.ID;
                }
            }

            return measurement.hasLimit;
        }

        /// <summary>
        /// Update the reference in the PSS Configuration
        /// </summary>
        public Boolean UpdateMeasurementPSSRefId(Int32 iMeasurement)
        {
            IConfigData configData = _ProjectService.PMUConfigData;
            Measurement measurement = configData.Measurements[iMeasurement];

            // search if it exists already, otherwise add it...
            Boolean found = false;
            for (int i = 0; i <= configData.PSS.NoOperands; i++)
            {
                if (configData.PSS.RefID[i] == measurement.ID)
                    found = true;
            }

            if (!found)
            {
                // add...
                configData.PSS.NoOperands++;
                configData.PSS.RefID[configData.PSS.NoOperands] = measurement.ID;
            }
            
            return !found;
        }
        
        /// <summary>
        /// Removes the first PSS operand holding the measurement's ID and moves later operands down
        /// one slot; returns whether one was found.
        /// </summary>
        public bool DeleteMeasurementPSSRefId(Int32 iMeasurement)
        {
            IConfigData configData = _ProjectService.PMUConfigData;
            Measurement measurement = configData.Measurements[iMeasurement];

            Boolean found = false;
            int idxDelete = 0;
            for (int i=0; i<=configData.PSS.NoOperands; i++)
            {
                if (configData.PSS.RefID[i] == measurement.ID)
                {
                    idxDelete = i;
                    found = true;
                    break;
                }
            }

            if (found)
            {
                for (Int32 i = idxDelete; i <= configData.PSS.NoOperands; i++)
                {
                    configData.PSS.RefID[i] = HCloner.DeepCopy<UInt32>(configData.PSS.RefID[i + 1]);
                }
                configData.PSS.NoOperands--;
            }

            return found;
        }

        /// <summary>
        /// Delete measurement reference from PMU reference list
        /// </summary>
        void DeletePMUMeasurementRefIndex(Int32 idxPMUDev, Int32 idxPMU, Int32 idxRef)
        {
            IConfigData configData = _ProjectService.PMUConfigData;
            PMU pmu = configData.PMUDevs[idxPMUDev].PMUs[idxPMU];

            // shift up measurement references
            for (Int32 iRef=idxRef; iRef<=pmu.NoRef; iRef++)
            {
                pmu.Ref[iRef] = HCloner.DeepCopy<PMU.sRef>(pmu.Ref[iRef + 1]);
            }
            pmu.NoRef -= 1;
        }
        
		#region Copy/Paste
        /// <summary>
        /// Appends a deep copy of the measurement with the given ID, with a new unique ID and the
        /// given device and PMU indexes. A PSS operand and factor are copied only when the original
        /// has a non-zero factor; otherwise the copy is kept without one. Only the first match is
        /// copied.
        /// </summary>
        void DuplicateMeasurement(Int32 idxPMUDev, Int32 idxPMU, UInt32 measurementID)
		{
		    IConfigData configData = _ProjectService.PMUConfigData;

			for (Int32 i=0; i <= configData.NoMeasurements; i++)
			{
				if (configData.Measurements[i].ID == measurementID)
				{
				    Measurement orgMeasurement = HCloner.DeepCopy<Measurement>(configData.Measurements[i]);
				    Double orgFactor = 0;
				    // A fresh ID is taken so the copy can sit beside the original in every ID
				    // lookup.
				    UInt32 newUniqueId = _ProjectService.GetUniqueId();

                    // create a copy of measurement
                    configData.NoMeasurements++;
                    configData.Measurements[configData.NoMeasurements] = orgMeasurement;
                    configData.Measurements[configData.NoMeasurements].ID = newUniqueId;
                    configData.Measurements[configData.NoMeasurements].RefPMUDev = (Int16)idxPMUDev;
                    configData.Measurements[configData.NoMeasurements].RefPMU = (Int16)idxPMU;

                    // Retrieve factor
                    configData.PSS.GetFactor(configData.Measurements[i].ID, out orgFactor);
                    if (orgFactor == 0)
                        break;

                    // created a new entry in PSS referring to this measurement
                    UpdateMeasurementPSSRefId(configData.NoMeasurements);
                    configData.PSS.SetFactor(newUniqueId, orgFactor);
	
                    return;
				}
			}
		}

        /// <summary>
        /// Replaces each reference of the PMU at newIdxPMU in the given device with the ID of a new
        /// copy of that measurement; the device passed in is the clone, so the original's
        /// references stay as they were.
        /// </summary>
        Boolean DuplicatePMUOnSelf(PMUDev pmuDev, Int32 newIdxPMUDev, Int32 newIdxPMU)
        {
            IConfigData configData = _ProjectService.PMUConfigData;

            PMU org_pmu = pmuDev.PMUs[newIdxPMU];
            for (Int32 i = 0; i <= org_pmu.NoRef; i++)
            {
                DuplicateMeasurement(newIdxPMUDev, newIdxPMU, org_pmu.Ref[i].RefID);
                org_pmu.Ref[i].RefID = configData.Measurements[configData.NoMeasurements].ID;
            }
            return true;
        }
		#endregion
		#endregion
	
        #region helper functions
		/// <summary>
		/// Depth-first search by text below the given node; the node itself is not tested.
		/// </summary>
		TreeNode FindTreeNodeByTextRecursive(TreeNode treeNode, string text)
		{
			foreach(TreeNode node in treeNode.Nodes)
    		{
        		if(node.Text == text)
            		return node;
			        
		        TreeNode tmpNode = FindTreeNodeByTextRecursive(node, text);
		        if(tmpNode != null) return tmpNode;
    		}
    		return null;
		}

 		/// <summary>
 		/// Same walk as the text search, but compares tags by reference with ==.
 		/// </summary>
 		TreeNode FindTreeNodeByTagRecursive(TreeNode treeNode, object tag)
		{
			foreach(TreeNode node in treeNode.Nodes)
    		{
        		if(node.Tag == tag)
            		return node;
			        
		        TreeNode tmpNode = FindTreeNodeByTagRecursive(node, tag);
		        if(tmpNode != null) return tmpNode;
    		}
    		return null;
		}

		/// <summary>
		/// Iterative depth-first search with its own stack, so deep trees cannot overflow the call
		/// stack. The start node is tested too, so a null tag returns the root. Children are pushed
		/// in order and popped in reverse, so siblings are visited last to first.
		/// </summary>
		TreeNode FindTreeNodeByTagNotRecursive(TreeNode treeNode, object tag)
		{
            Stack<TreeNode> s = new Stack<TreeNode>();
            s.Push(treeNode);

            while(s.Count > 0)
            {
                TreeNode testNode = s.Pop();
                foreach (TreeNode node in testNode.Nodes)
                {
                    s.Push(node);
                }

                if(object.Equals(testNode.Tag,tag))
                    return testNode;
            }

            return null;
		}
		#endregion
		
		#region Validation functions
		/// <summary>
		/// A device is valid when its own check returns zero and its ID, name and address/port
		/// combination are all unique.
		/// </summary>
		Boolean IsPMUDevValid(PMUDev pmuDev)
		{
			if (pmuDev.ValidatePMUDev() != 0x0000)
				return false;
			
			// ID
			if (!IsPMUDevIDUnique(pmuDev.PMUDevID))
				return false;
			
			// Name unique too?
			if (!IsPMUDevNameUnique(pmuDev.name))
				return false;
			
			// Network Settings
			if (!IsIPAddrPortCombinationUnique(pmuDev.CommType, pmuDev.IPAddr, pmuDev.IPPort, pmuDev.UDPPort))
				return false;
				
			return true;
		}
		
		/// <summary>
		/// A PMU is valid when its own check returns zero, its ID and name are unique, and every
		/// referenced measurement has a unique name, a unique reference index and passes its own
		/// check.
		/// </summary>
		Boolean IsPMUValid(PMU pmu)
		{
			// general check
			if (pmu.ValidatePMU() != 0x0000)
				return false;
			
			// ID unique?
			if (!IsPMUIDUnique(pmu.PMUID))
				return false;
			
			// name unique?
			if (!IsPMUNameUnique(pmu.name))
				return false;
			
            // check measurements
            String name;
            Int16 refIndex;
            for (Int16 i = 0; i <= pmu.NoRef; i++)
            {
                
                // name is unique?
                if (!IsMeasurementNameUnique(pmu.Ref[i].RefID, out name))
                    return false;

                if (!IsPMUMeasurementRefIndexUnique(pmu.Ref[i].RefID, out refIndex))
                    return false;

                // general check of particular measurement...
                IConfigData configData = _ProjectService.PMUConfigData;
                Int32 iMeasurement = GetMeasurementIndexByID(pmu.Ref[i].RefID);
                if (configData.Measurements[iMeasurement].ValidateMeasurement() != 0x0000)
                    return false;
            }
			
			return true;
		}
		
		/// <summary>
		/// Linear scan that returns the last index holding the ID, or -1 when none does.
		/// </summary>
		Int32 GetMeasurementIndexByID(UInt32 mID)
		{
            IConfigData configData = _ProjectService.PMUConfigData;

            Int32 iMeasurement = -1;

            for (Int32 i = 0; i <= configData.NoMeasurements; i++)
            {
                if (mID == configData.Measurements[i].ID)
                    iMeasurement = i;
            }

            return iMeasurement;
        }


        /// <summary>
        /// Returns the text before the first underscore followed by digits, e.g. "Freq_12_A" gives
        /// "Freq"; a name without such a part comes back whole.
        /// </summary>
        string GetNameWithoutNumber(string name)
        {
            string pattern = "_[0-9]+";
            string[] substrings = Regex.Split(name, pattern);
            return substrings[0];
        }
		#endregion
		
		#region Validation functions
		/// <summary>
		/// Turns the device's error code into one message per set bit; the bits tested here are
		/// 128, 256, 2, 4, 16 and 32, and any other set bit adds no message.
		/// </summary>
		ValidationInfo[] ValidatePMUDevGeneral(PMUDev pmuDev)
		{
			List<ValidationInfo> validationList = new List<ValidationInfo>();

		    Int16 invalidErrorCode = pmuDev.ValidatePMUDev();

		    if ((invalidErrorCode & 128) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Name of PMU device " + pmuDev.name + " is not valid!"));
		    if ((invalidErrorCode & 256) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " No PMUs for PMU device " + pmuDev.name + " defined!"));
		    if ((invalidErrorCode & 2) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " IP address of PMU device " + pmuDev.name + " is not valid!"));
		    if ((invalidErrorCode & 4) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Port of PMU device " + pmuDev.name + " is not valid!"));
		    if ((invalidErrorCode & 16) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Reporting rate of PMU device " + pmuDev.name + " is not valid!"));
		    if ((invalidErrorCode & 32) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Timeout of PMU device " + pmuDev.name + " is not valid!"));


            return validationList.ToArray();
		}

		ValidationInfo ValidatePMUDevID(PMUDev pmuDev)
		{
			if (!IsPMUDevIDUnique(pmuDev.PMUDevID))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " ID " + pmuDev.PMUDevID.ToString() + " of PMU device " + pmuDev.name + " is not unique!");

			return null;
		}

		ValidationInfo ValidatePMUDevName(PMUDev pmuDev)
		{
			if (!IsPMUDevNameUnique(pmuDev.name))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Name of PMU device " + pmuDev.name + " is not unique!");

			return null;
		}

		ValidationInfo ValidateIPAddrPortCombination(PMUDev pmuDev)
		{
			if (!IsIPAddrPortCombinationUnique(pmuDev.CommType, pmuDev.IPAddr, pmuDev.IPPort, pmuDev.UDPPort))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " IP Address / Port of PMU device " + pmuDev.name + " is not unique");
			return null;
		}

		/// <summary>
		/// Only bits 2 and 4 of the PMU's error code produce messages.
		/// </summary>
		ValidationInfo[] ValidatePMUGeneral(PMUDev pmuDev, PMU pmu)
		{
            List<ValidationInfo> validationList = new List<ValidationInfo>();

            Int16 invalidCode = pmu.ValidatePMU();

            if ((invalidCode & 2) != 0)
                validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Name of PMU " + pmu.name + " is not valid! (PMU device " + pmuDev.name + ")"));
            if ((invalidCode & 4) != 0)
                validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " No Measurements for PMU " + pmu.name + " defined! (PMU device " + pmuDev.name + ")"));
			
			return validationList.ToArray();
		}

		ValidationInfo ValidatePMUID(PMUDev pmuDev, PMU pmu)
		{
			if (!IsPMUIDUnique(pmu.PMUID))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " ID " + pmu.PMUID.ToString() + " of PMU " + pmu.name + " is not unique! (PMU device " + pmuDev.name + ")");
			return null;
		}

		ValidationInfo ValidatePMUName(PMUDev pmuDev, PMU pmu)
		{
			if (!IsPMUNameUnique(pmu.name))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Name of PMU " + pmu.name + " is not unique! (PMU device " + pmuDev.name + ")");
			return null;
		}

		ValidationInfo ValidateMeasurementName(PMUDev pmuDev, PMU pmu, UInt32 measurementID)
		{
            String name;
		    if (!IsMeasurementNameUnique(measurementID, out name))
				return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Measurement name " + name + " Id " + measurementID + " with reference to PMU device " + pmuDev.name + " / PMU " + pmu.name + " is not unique!)");
			return null;
		}

        ValidationInfo ValidatePMUMeasurementRefIndexUnique(PMUDev pmuDev, PMU pmu, UInt32 measurementID)
        {
            Int16 refIndex;
            if (!IsPMUMeasurementRefIndexUnique(measurementID, out refIndex))
                return new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Measurement RefIndex " + refIndex.ToString() + " Id " + measurementID + " with reference to PMU device " + pmuDev.name + " / PMU " + pmu.name + " is not unique!)");
            return null;
        }

		/// <summary>
		/// An unknown measurement ID returns an empty array instead of failing on the lookup.
		/// </summary>
		ValidationInfo[] ValidatePMUMeasurementGeneral(PMUDev pmuDev, PMU pmu, UInt32 measurementID)
		{
			List<ValidationInfo> validationList = new List<ValidationInfo>();
			IConfigData configData = _ProjectService.PMUConfigData;
			Int32 idxMeasurement = GetMeasurementIndexByID(measurementID);
			if (idxMeasurement == -1)
				return validationList.ToArray();

			// Only bits 2 and 32 of the measurement's error code are reported.
			Int16 invalidErrorCode = configData.Measurements[idxMeasurement].ValidateMeasurement();
		    if ((invalidErrorCode & 2) != 0)
		        validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Name of Measurement " + configData.Measurements[idxMeasurement].Name + " Id " + measurementID + " is not valid) (PMU device " + pmuDev.name + " / PMU " + pmu.name + ")"));
		    if ((invalidErrorCode & 32) != 0)
				validationList.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.ePmu, " Unit of Measurement " + configData.Measurements[idxMeasurement].Name + " Id " + measurementID + " is not valid. (PMU device " + pmuDev.name + " / PMU " + pmu.name + ")"));

			return validationList.ToArray();
		}
        #endregion

		#region Other internal classes
	    /// <summary>
	    /// The numbers are used as image indexes in the tree, so changing them changes which icon
	    /// each node shows.
	    /// </summary>
	    private enum NodeType
		{
				Root=0, PMUDev=1, PMU=2, Critical=3
		}
		#endregion
	}
}
