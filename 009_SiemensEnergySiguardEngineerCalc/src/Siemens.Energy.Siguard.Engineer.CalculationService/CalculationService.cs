/*
 * Serves the calculated measurements of the open project to the calculation views. Calculations,
 * formulas and measurements are read through the project service's calculation config data, and
 * only the selected calculation's ID is kept, so the object is looked up again on each access.
 * Project events switch a loaded flag and rebuild the tree. Edits are written back to the config
 * data, saved, and then announced through event-broker publications. One routine,
 * CalculationError, checks each calculation; it drives both a tree node's icon and tooltip and the
 * validator's results, and it relies on per-input unit types derived from the formula and the
 * referenced measurements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Engineer.Infrastructure.Interface.CommonModuleServices;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.CalculationService
{
    /// <summary>
    /// The calculated measurements of the open project (its Calculations, Functions and Measurements,
    /// reached through the project service): builds the calculation tree, keeps the selected calculation,
    /// adds, duplicates, updates and deletes calculations, validates them and tells the calculation views
    /// through the topics they subscribe.
    /// </summary>
    [Service(typeof(ICalculationService))]
    public class CalculationService : ICalculationService
    {
        private const string cRootText = "All calculated objects";
        private const int cMaxCalculations = 1000;       // the size of the project's calculation array
        /// <summary>
        /// Example: a voltage input that refers to its own calculation yields 2 + 100 = 102, which
        /// CalculationError detects by testing for 100 or more.
        /// </summary>
        private const short cCircularReference = 100;   // added to an input's unit type that refers to its own calculation
        // indexes in the calculation tree's image list
        private const int cImageFolder = 0, cImageAnalog = 1, cImageDigital = 2, cImagePhasor = 3, cImageCritical = 4;

        private IProjectService _projectService;
        /// <summary>
        /// While this is false, the array properties return empty arrays and the counts return 0,
        /// so every loop over calculations runs zero times.
        /// </summary>
        private bool _projectLoaded;
        /// <summary>
        /// Only the ID is kept, with 0 meaning nothing is selected. GetSelectedCalculation resolves
        /// it against the current array each time, so a replaced entry is found as it now stands.
        /// </summary>
        private uint _selectedID;
        /// <summary>
        /// Starts as an empty root, so RootNodeCalculations is not null before the first rebuild.
        /// </summary>
        private TreeNode _rootNode = new TreeNode(cRootText, cImageFolder, cImageFolder);
        /// <summary>
        /// Filled by UpdateItemInCalculationsTreeView just before ActualizeCalculationInTreeView is
        /// raised. Subscribers read these fields through CalculationToBeUpdatedInTreeView and
        /// ActualizeCalculationImageIndex.
        /// </summary>
        private Calculation _calculationToBeUpdated;
        private int _imageIndexToBeUpdated;
        /// <summary>
        /// This flag and the next are not read by the service itself; they are held for the views
        /// through the properties of the same names.
        /// </summary>
        private bool _selectedNodeIsRoot = true;
        private bool _treeviewTitelChanged;
        // the unit the user chose for the generic (phasor or analog) inputs of a calculation, by calculation ID
        private readonly Dictionary<uint, short> _definedInputUnit = new Dictionary<uint, short>();

        #region Events
        /// <summary>
        /// The service raises each publication with itself as sender and empty arguments, so
        /// subscribers read what they need back through this service's properties.
        /// </summary>
        [EventPublication("SetItemsInCalculationsTreeview")]
        public event EventHandler<EventArgs> SetItemsInCalculationsTreeview;

        [EventPublication("ActualizeCalculationInTreeView")]
        public event EventHandler<EventArgs> ActualizeCalculationInTreeView;

        [EventPublication("SelectItemInCalculationInTreeView")]
        public event EventHandler<EventArgs> SelectItemInCalculationInTreeView;

        [EventPublication("NewCalculationIsCreated")]
        public event EventHandler<EventArgs> NewCalculationIsCreated;

        [EventPublication("DuplicateCalculatedMeasurementInCalculationDetails")]
        public event EventHandler<EventArgs> DuplicateCalculatedMeasurementInCalculationDetails;

        [EventPublication("SetCalculationDetailsToDefaultState")]
        public event EventHandler<EventArgs> SetCalculationDetailsToDefaultState;

        [EventPublication("SetCalcParametersInCalculationDetails")]
        public event EventHandler<EventArgs> SetCalcParametersInCalculationDetails;

        [EventPublication("CheckOnCalculationUpdate")]
        public event EventHandler<EventArgs> CheckOnCalculationUpdate;
        #endregion

        #region Services
        [ServiceDependency]
        public IProjectService ProjectService
        {
            set { _projectService = value; }
        }

        [ServiceDependency]
        public IValidationService ValidationService
        {
            // The validation service is not stored; this only registers this object, whose
            // Validate then reports the calculations' errors.
            set { value.AddValidator(this); }
        }

        private IConfigData Data
        {
            // Read anew on each access, so no copy of the config data is cached here.
            get { return _projectService.CalculationConfigData; }
        }
        #endregion

        #region Project events
        [EventSubscription("ProjectEventDataReady")]
        public void OnProjectEventDataReady(object sender, EventArgs e)
        {
            // The flag must be set before the rebuild, or the counts would still be 0 and the tree
            // would come out empty.
            _projectLoaded = true;
            UpdateCalculationsTreeView(0);
        }

        [EventSubscription("ProjectEventDataEmpty")]
        public void OnProjectEventDataEmpty(object sender, EventArgs e)
        {
            // The flag is cleared first, so the rebuild below yields a root with no children. The
            // selection and the saved index of -1 leave nothing from the closed project selected.
            _projectLoaded = false;
            SetSelectedCalculation(null);
            SavedTreeviewIndex = -1;
            ResetCalculationDetails();
            UpdateCalculationsTreeView(0);
        }

        [EventSubscription("ProjectUpdate")]
        public void OnProjectUpdate(object sender, DataEventArgs<sProjectUpdateData> e)
        {
            // the calculation views show their own edits; undo/redo and the edits of other modules are shown anew
            switch (e.Data.UpdateType)
            {
                case eProjectUpdateType.eCalculation:
                case eProjectUpdateType.UPDATE_CALCULATION:
                case eProjectUpdateType.UPDATE_CALCULATION_FACTOR:
                    // Example: a factor edit made in the details returns here, while the same edit
                    // undone reaches UpdateAllViews.
                    if (e.Data.Reason != eProjectUpdateReason.UndoRedo)
                        return;
                    break;
            }
            UpdateAllViews();
        }
        #endregion

        #region Properties
        public int RValue
        {
            get { return 0xFF; }
        }

        public int GValue
        {
            get { return 0xC1; }
        }

        public int BValue
        {
            get { return 0xCF; }
        }

        /// <summary>
        /// This is the prefix for generated names; GetANewCalcName turns it into the first free of
        /// "Calculation 1", "Calculation 2" and so on.
        /// </summary>
        public string NewCalcName
        {
            get { return "Calculation"; }
        }

        public string LastSelectedCalcName
        {
            // GetSelectedCalculation never returns null, so with nothing selected this gives the
            // empty calculation's Name, or "" if that Name is null.
            get { return GetSelectedCalculation().Name ?? ""; }
        }

        public TreeNode RootNodeCalculations
        {
            get { return _rootNode; }
        }

        public Measurement[] AllMeasurements
        {
            // With no project open, each call returns a new empty array.
            get { return _projectLoaded ? Data.Measurements : new Measurement[0]; }
        }

        public Calculation[] AllCalculations
        {
            get { return _projectLoaded ? Data.Calculations : new Calculation[0]; }
        }

        public Func[] AllFunctions
        {
            get { return _projectLoaded ? Data.Functions : new Func[0]; }
        }

        public Calculation CalculationToBeUpdatedInTreeView
        {
            get { return _calculationToBeUpdated; }
        }

        public int ActualizeCalculationImageIndex
        {
            get { return _imageIndexToBeUpdated; }
        }

        public int MaxCalculations
        {
            get { return cMaxCalculations; }
        }

        public int SavedTreeviewIndex
        {
            // The index is stored in the project service, and this property only forwards it. The
            // value -1 is used when no project is open.
            get { return _projectService.CalcTreeviewIndex; }
            set { _projectService.CalcTreeviewIndex = value; }
        }

        public bool SelectedNodeIsRoot
        {
            get { return _selectedNodeIsRoot; }
            set { _selectedNodeIsRoot = value; }
        }

        public bool TreeviewTitelChanged
        {
            get { return _treeviewTitelChanged; }
            set { _treeviewTitelChanged = value; }
        }
        #endregion

        #region Counts and look-ups
        public int GetMeasurementsCounts()
        {
            // Each count is the config data's No value plus one, so the loops visit indices 0
            // through that value inclusive; with NoCalculations = 4, five entries (0 to 4) are
            // visited.
            return _projectLoaded ? Data.NoMeasurements + 1 : 0;
        }

        public int GetCalculationCounts()
        {
            return _projectLoaded ? Data.NoCalculations + 1 : 0;
        }

        public int GetFunctionCounts()
        {
            return _projectLoaded ? Data.NoFunctions + 1 : 0;
        }

        private int IndexOfCalculation(uint CalcID)
        {
            // A linear scan by ID in which the first match wins. It returns -1 when nothing
            // matches, which includes the case where no project is loaded.
            for (int i = 0; i < GetCalculationCounts(); i++)
            {
                if (AllCalculations[i].ID == CalcID)
                    return i;
            }
            return -1;
        }

        private Calculation FindCalculation(uint CalcID)
        {
            int i = IndexOfCalculation(CalcID);
            return i < 0 ? null : AllCalculations[i];
        }

        private Func FindFunction(int FunctionID)
        {
            // An unknown formula ID gives null, which InputUnitTypes treats as a formula with no
            // inputs.
            for (int i = 0; i < GetFunctionCounts(); i++)
            {
                if (AllFunctions[i].FunctionID == FunctionID)
                    return AllFunctions[i];
            }
            return null;
        }

        /// <summary>The unit type of the measurement or calculation with this ID; -1 if there is none.</summary>
        private short UnitOfReference(uint RefID)
        {
            // ID 0 marks an unset input, so it skips both searches and gives -1. Measurements are
            // searched before calculations, so an ID present in both resolves to the measurement's
            // unit.
            for (int i = 0; RefID != 0 && i < GetMeasurementsCounts(); i++)
            {
                if (AllMeasurements[i].ID == RefID)
                    return AllMeasurements[i].RefUnitTypeId;
            }
            Calculation calc = RefID == 0 ? null : FindCalculation(RefID);
            return calc == null ? (short)-1 : calc.RefUnitTypeId;
        }

        public object GetNodeProperties(TreeNode node)
        {
            // Only nodes tagged with a uint ID resolve; the root node has no tag, so it gives
            // null.
            return node.Tag is uint ? FindCalculation((uint)node.Tag) : null;
        }
        #endregion

        #region Selection
        /// <summary>The selected calculation; an empty one while none is (the details copy it when they are reset).</summary>
        public Calculation GetSelectedCalculation()
        {
            return FindCalculation(_selectedID) ?? new Calculation();
        }

        public void SetSelectedCalculation(Calculation MyCalculation)
        {
            _selectedID = MyCalculation == null ? 0 : MyCalculation.ID;
        }

        public Func GetFunctionOfSelectedCalculation()
        {
            return FindFunction(GetSelectedCalculation().RefFunctionID);
        }

        public uint GetSavedMeasurementID()
        {
            return _projectService.SavedMeasurementID;
        }

        public void UpdateCalculationDetails(uint iItemTag)
        {
            // The ID is saved in the project service even when no calculation has it, and an
            // unknown ID also clears the selection. The details are only told to load parameters
            // when a calculation was found.
            Calculation calc = FindCalculation(iItemTag);
            SetSelectedCalculation(calc);
            _projectService.SavedMeasurementID = iItemTag;
            if (calc != null)
                OnSetCalcParametersInCalculationDetails();
        }

        public void ResetCalculationDetails()
        {
            SetCalculationDetailsToDefaultState(this, EventArgs.Empty);
        }

        public void OnSetCalcParametersInCalculationDetails()
        {
            SetCalcParametersInCalculationDetails(this, EventArgs.Empty);
        }

        public void OnSelectItemInTreeView(Calculation MyCalculation)
        {
            // The selection is set before raising the event, so a subscriber that calls
            // GetSelectedCalculation sees the new calculation.
            SetSelectedCalculation(MyCalculation);
            SelectItemInCalculationInTreeView(this, EventArgs.Empty);
        }

        public void OnCheckOnCalculationUpdate()
        {
            CheckOnCalculationUpdate(this, EventArgs.Empty);
        }

        public void GoDuplicateCalculatedMeasurementInCalculationDetails()
        {
            DuplicateCalculatedMeasurementInCalculationDetails(this, EventArgs.Empty);
        }
        #endregion

        #region Tree
        /// <summary>Builds the tree of the project's calculations anew (sorted by name as the tree view sorts)
        /// and hands it to the tree view; CalcID, if not 0, becomes the node to select.</summary>
        public void UpdateCalculationsTreeView(uint CalcID)
        {
            List<Calculation> calcs = new List<Calculation>();
            for (int i = 0; i < GetCalculationCounts(); i++)
                calcs.Add(AllCalculations[i]);
            // string.Compare uses the current culture, and List.Sort is unstable, so calculations
            // with equal names have no fixed order.
            calcs.Sort(delegate(Calculation a, Calculation b) { return string.Compare(a.Name, b.Name); });

            // A fresh root replaces the old one, so nodes do not accumulate across rebuilds, and a
            // view that still holds the old root keeps the old nodes.
            _rootNode = new TreeNode(cRootText, cImageFolder, cImageFolder);
            foreach (Calculation calc in calcs)
            {
                int imageIndex;
                TreeNode node = _rootNode.Nodes.Add(calc.Name);
                // The ID is stored as a boxed uint, which GetNodeProperties tests for to find the
                // calculation again.
                node.Tag = calc.ID;
                node.ToolTipText = GetTooltippAndImageIndex(calc, out imageIndex);
                node.ImageIndex = node.SelectedImageIndex = imageIndex;
                // node.Index is the node's position in the sorted list. When CalcID is 0, the
                // saved index is left as it was unless some calculation has ID 0.
                if (calc.ID == CalcID)
                    SavedTreeviewIndex = node.Index;
            }
            // Clamps a saved index left over from a longer list: with 5 calculations, a saved
            // index of 7 becomes 4; with no calculations, a saved 0 becomes -1.
            if (SavedTreeviewIndex >= calcs.Count)
                SavedTreeviewIndex = calcs.Count - 1;
            // Raised last, once _rootNode holds the complete tree, so subscribers can read it
            // through RootNodeCalculations.
            SetItemsInCalculationsTreeview(this, EventArgs.Empty);
        }

        public void UpdateAllViews()
        {
            // A selected ID that no longer resolves is cleared, and the details are reset before
            // the tree is rebuilt.
            if (FindCalculation(_selectedID) == null)
            {
                SetSelectedCalculation(null);
                ResetCalculationDetails();
            }
            UpdateCalculationsTreeView(0);
        }

        public void UpdateItemInCalculationsTreeView(Calculation MyCalculation)
        {
            // the tree shows the calculation as the project holds it
            _calculationToBeUpdated = FindCalculation(MyCalculation.ID);
            // An ID that is not in the project raises nothing, so the view keeps the node as it
            // was.
            if (_calculationToBeUpdated == null)
                return;
            GetTooltippAndImageIndex(_calculationToBeUpdated, out _imageIndexToBeUpdated);
            ActualizeCalculationInTreeView(this, EventArgs.Empty);
        }

        public string GetTooltippAndImageIndex(Calculation MyCalculation, out int iImageIndex)
        {
            // A calculation with any error gets the critical image, and its error text replaces
            // the formula in the tooltip.
            string error = CalculationError(MyCalculation);
            if (error != null)
            {
                iImageIndex = cImageCritical;
                return error;
            }
            switch (MyCalculation.Type)
            {
                case Calculation.CTypes.CalculatedPhasor:
                    iImageIndex = cImagePhasor;
                    break;
                case Calculation.CTypes.CalculatedDigital:
                    iImageIndex = cImageDigital;
                    break;
                // Every other type, including analog, gets the analog image.
                default:
                    iImageIndex = cImageAnalog;
                    break;
            }
            // Example: name "P1", factor 0.5 and formula "a*b" give "P1 = 0.5 * a*b". The
            // invariant culture keeps the decimal point whatever the locale. The formula lookup
            // succeeds here because CalculationError has already returned early when the formula
            // is missing.
            return MyCalculation.Name + " = " + MyCalculation.Factor.ToString(CultureInfo.InvariantCulture) + " * " +
                   FindFunction(MyCalculation.RefFunctionID).Formula;
        }

        public string GetItemTooltipStringByCalcID(uint CalcID)
        {
            int iImageIndex;
            Calculation calc = FindCalculation(CalcID);
            // An unknown ID gives an empty tooltip; the image index is computed but not used.
            return calc == null ? "" : GetTooltippAndImageIndex(calc, out iImageIndex);
        }
        #endregion

        #region Names and IDs
        /// <summary>A name is valid when it is not empty, not a placeholder "[n]" and no other calculation has it.</summary>
        public bool ValidateCalcName(Calculation MyCalculation)
        {
            // Example: "[3]" is refused as a placeholder, while "[3]a" and "x[3]" pass.
            if (string.IsNullOrEmpty(MyCalculation.Name) || Regex.IsMatch(MyCalculation.Name, @"^\[\d+\]$"))
                return false;
            for (int i = 0; i < GetCalculationCounts(); i++)
            {
                // Names are compared ordinally and case-sensitively, so "calc" and "Calc" can
                // coexist. An entry with the same ID is not a clash, so a calculation keeps its
                // own name when it is validated again.
                if (AllCalculations[i].Name == MyCalculation.Name && AllCalculations[i].ID != MyCalculation.ID)
                    return false;
            }
            return true;
        }

        private string UniqueName(string prefix, uint CalcID)
        {
            Calculation named = new Calculation();
            named.ID = CalcID;
            // Tries prefix1, prefix2 and so on. Each existing calculation blocks at most one
            // candidate, so a free name is found within GetCalculationCounts() + 1 tries.
            for (int n = 1; ; n++)
            {
                named.Name = prefix + n;
                if (ValidateCalcName(named))
                    return named.Name;
            }
        }

        public string GetANewCalcName(uint CalcID)
        {
            // Example: with "Calculation 1" and "Calculation 2" taken, this gives "Calculation 3".
            return UniqueName(NewCalcName + " ", CalcID);
        }

        public uint GetNewID()
        {
            return _projectService.GetUniqueId();
        }
        #endregion

        #region Changes
        /// <summary>Adds a calculation to the project unless no project is open or it holds the most calculations.</summary>
        public bool AddNewCalculation(Calculation MyCalculation)
        {
            // Example: at a count of 999 (NoCalculations 998) a new calculation is allowed; at a
            // count of 1000 the user is warned and nothing is added.
            string refusal = !_projectLoaded ? "No project is open." :
                             GetCalculationCounts() >= MaxCalculations ? "The project already holds the maximum of " + MaxCalculations + " calculations." : null;
            if (refusal != null)
            {
                MessageBox.Show(refusal, "Calculation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Data.AddNewCalculation can refuse without showing a message. Changes are saved only
            // after it succeeds, and OnProjectUpdate skips this eCalculation kind unless it comes
            // from undo or redo.
            if (!Data.AddNewCalculation(MyCalculation))
                return false;
            Data.SaveChanges(eProjectUpdateType.eCalculation);
            return true;
        }

        public void AddNewClculationToConfigData(Calculation NewCalculation)
        {
            if (!AddNewCalculation(NewCalculation))
                return;
            // The selection is set before NewCalculationIsCreated so that subscribers see the new
            // calculation. The rebuild with its ID then saves its node index as the one to select.
            SetSelectedCalculation(NewCalculation);
            NewCalculationIsCreated(this, EventArgs.Empty);
            UpdateCalculationsTreeView(NewCalculation.ID);
        }

        public uint DuplicateCalculation(uint CalcID)
        {
            Calculation original = FindCalculation(CalcID);
            if (original == null)
                return 0;
            // The copy keeps the original's factor, formula and input references; only ID and Name
            // change, so an input that referred to the original still refers to it.
            Calculation copy = HCloner.DeepCopy(original);
            copy.ID = GetNewID();
            // Example: duplicating "Flow" gives "Flow_1", or "Flow_2" if "Flow_1" is taken.
            copy.Name = UniqueName(original.Name + "_", copy.ID);
            if (!AddNewCalculation(copy))
                return 0;
            SetSelectedCalculation(copy);
            UpdateCalculationsTreeView(copy.ID);
            // Raised after the rebuild, so the details act on the copy, which is already selected.
            GoDuplicateCalculatedMeasurementInCalculationDetails();
            return copy.ID;
        }

        /// <summary>Stores the edited calculation in the project; a name that is not valid is refused (the
        /// calculation keeps the name it has).</summary>
        public void UpdateActuallCalculation(Calculation MyCalculation, eProjectUpdateType KindOfUpdate)
        {
            int i = IndexOfCalculation(MyCalculation.ID);
            // An ID that is not in the project is ignored, so an edit of a calculation that has
            // since been deleted is dropped.
            if (i < 0)
                return;
            // A copy is stored, so later changes to the caller's object do not reach the project
            // until the next update.
            Calculation update = HCloner.DeepCopy(MyCalculation);
            if (!ValidateCalcName(update))
                update.Name = AllCalculations[i].Name;
            // The slot is replaced in place, so the calculation keeps its index; the tree order
            // only changes with the next rebuild.
            AllCalculations[i] = update;
            // The caller's KindOfUpdate decides whether OnProjectUpdate refreshes the views: the
            // three calculation kinds are skipped unless they come from undo or redo.
            Data.SaveChanges(KindOfUpdate);
        }

        public bool DeleteTheActualCalculation(uint uiCalculationID)
        {
            // Nothing is cleared when the config data refuses the deletion.
            if (!Data.DeleteCalculation(uiCalculationID))
                return false;
            if (_selectedID == uiCalculationID)
                SetSelectedCalculation(null);
            // Also drops the input unit the user chose, so no entry for the deleted calculation is
            // left behind.
            _definedInputUnit.Remove(uiCalculationID);
            Data.SaveChanges(eProjectUpdateType.eCalculation);
            return true;
        }
        #endregion

        #region Input unit types
        /// <summary>The unit type each input of the calculation's formula asks for: a voltage or current
        /// phasor input its unit; a generic phasor or analog input the unit of the first input of its kind
        /// that is set, else the unit the user chose for them, else UserDefinedType; plus 100 for an input
        /// that refers to the calculation itself.</summary>
        public bool GetCalculationInputUnitType(Calculation MyCalc, out short iType1, out short iType2, out short iType3,
                                                out short iType4, out short iType5, out short iType6)
        {
            // The array has Func.cMaxIntype entries and six are copied out, so cMaxIntype must be
            // at least six.
            short[] types = InputUnitTypes(MyCalc);
            iType1 = types[0];
            iType2 = types[1];
            iType3 = types[2];
            iType4 = types[3];
            iType5 = types[4];
            iType6 = types[5];
            // When the formula is missing, the types are still filled with 0 (Undefined); only the
            // return value tells the caller.
            return FindFunction(MyCalc.RefFunctionID) != null;
        }

        private short[] InputUnitTypes(Calculation MyCalc)
        {
            // Entries past the formula's input count stay 0 (Undefined).
            short[] types = new short[Func.cMaxIntype];
            Func func = FindFunction(MyCalc.RefFunctionID);
            for (int i = 0; func != null && i < func.InputCount; i++)
            {
                types[i] = ExpectedUnit(MyCalc, func, func.InType[i]);
                // An unset input (ID 0) is not taken as circular, even for a calculation whose own
                // ID is 0.
                if (MyCalc.RefID[i] != 0 && MyCalc.RefID[i] == MyCalc.ID)
                    types[i] += cCircularReference;
            }
            return types;
        }

        private short ExpectedUnit(Calculation MyCalc, Func func, Func.EInOutType inType)
        {
            switch (inType)
            {
                case Func.EInOutType.VPhasor:
                    return (short)Unittype.Unit.Voltage;
                case Func.EInOutType.CPhasor:
                    return (short)Unittype.Unit.Ampere;
                case Func.EInOutType.Phasor:
                case Func.EInOutType.Analog:
                    // Takes the first input of the same generic kind whose reference has a fitting
                    // unit, so all inputs of that kind must agree with it. Example: if two Phasor
                    // inputs refer to a current and then a voltage, both expect Ampere, and the
                    // second fails validation.
                    for (int i = 0; i < func.InputCount; i++)
                    {
                        short unit = UnitOfReference(MyCalc.RefID[i]);
                        if (func.InType[i] == inType && FitsKind(unit, inType))
                            return unit;
                    }
                    short defined;
                    // The user's choice only applies when no input sets the unit yet and the
                    // choice fits the kind; for example, a stored Voltage is ignored for an Analog
                    // input.
                    if (_definedInputUnit.TryGetValue(MyCalc.ID, out defined) && FitsKind(defined, inType))
                        return defined;
                    // Example: an Analog input that refers to a Percent measurement (9) fits
                    // neither kind, so 12 is expected, and validation reports the unit mismatch.
                    return (short)Unittype.Unit.UserDefinedType;
            }
            // Any other input kind expects Undefined (0), which only a reference of unit 0
            // satisfies in validation.
            return (short)Unittype.Unit.Undefined;
        }

        private static bool FitsKind(short unit, Func.EInOutType inType)
        {
            // Phasor accepts Ampere or Voltage. Analog accepts Watt through FrequencyChange (3 to
            // 8), so Degree and Hertz count as analog, while Percent, Analog and Phasor do not.
            if (inType == Func.EInOutType.Phasor)
                return unit == (short)Unittype.Unit.Ampere || unit == (short)Unittype.Unit.Voltage;
            return unit >= (short)Unittype.Unit.Watt && unit <= (short)Unittype.Unit.FrequencyChange;
        }

        public void SetCalculationInputUnitType(Calculation MyCalc)
        {
            // Stores the calculation's own result unit as the choice for its generic inputs; the
            // choice is keyed by ID and kept only in this in-memory dictionary.
            _definedInputUnit[MyCalc.ID] = MyCalc.RefUnitTypeId;
        }

        public void SetCalculationInputUnitTypesToDefinedUnittype(Calculation MyCalc, short shUnittype)
        {
            _definedInputUnit[MyCalc.ID] = shUnittype;
        }

        public void SetCalculationInputUnitTypesWithSelectedFunction(Calculation MyCalc)
        {
            // a newly chosen formula's generic inputs take their unit from the first input dropped on them
            _definedInputUnit.Remove(MyCalc.ID);
        }
        #endregion

        #region IValidator
        /// <summary>What is wrong with a calculation (the first fault found), or null.</summary>
        private string CalculationError(Calculation MyCalculation)
        {
            // The checks run in a fixed order and stop at the first failure, so a calculation with
            // a bad name and no formula reports only the name.
            if (!ValidateCalcName(MyCalculation))
                return "The name is not valid or another calculation has it.";
            Func func = FindFunction(MyCalculation.RefFunctionID);
            if (func == null)
                return "No formula is defined.";
            // Only NaN counts as missing; a zero or infinite factor passes.
            if (double.IsNaN(MyCalculation.Factor))
                return "There is no factor value.";
            short[] types = InputUnitTypes(MyCalculation);
            for (int i = 0; i < func.InputCount; i++)
            {
                // For ID 0 this lookup gives -1, but the unset check comes first, so the unset
                // message is the one reported.
                short unit = UnitOfReference(MyCalculation.RefID[i]);
                if (MyCalculation.RefID[i] == 0)
                    return "Input " + (i + 1) + " is not set.";
                // types[i] carries the +100 marker from InputUnitTypes, so any value of 100 or
                // more means the input refers to the calculation itself.
                if (types[i] >= cCircularReference)
                    return "Input " + (i + 1) + " refers to the calculation itself.";
                if (unit < 0)
                    return "Input " + (i + 1) + " refers to the ID " + MyCalculation.RefID[i] + ", which does not exist.";
                // Example: a VPhasor input that refers to a current measurement expects Voltage
                // (2) but finds Ampere (1), which gives this message.
                if (unit != types[i])
                    return "The unit of input " + (i + 1) + " does not fit the formula.";
            }
            return null;
        }

        public IEnumerable<ValidationInfo> Validate()
        {
            List<ValidationInfo> infos = new List<ValidationInfo>();
            // Each calculation with an error yields one Error entry tagged eCalculation and
            // prefixed with its name. An empty list means every calculation passed or no project
            // is loaded.
            for (int i = 0; i < GetCalculationCounts(); i++)
            {
                string error = CalculationError(AllCalculations[i]);
                if (error != null)
                    infos.Add(new ValidationInfo(eValidationMsgType.Error, eValidationTopic.eCalculation,
                                                 "Calculation '" + AllCalculations[i].Name + "': " + error));
            }
            return infos;
        }
        #endregion
    }
}
