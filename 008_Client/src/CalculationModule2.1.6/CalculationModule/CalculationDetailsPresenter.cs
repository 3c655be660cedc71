/*
 * Drives a calculation-details view. It reads the measurements, calculations and functions held by
 * the injected calculation service, pushes their names, units and types into the view's input
 * controls, and writes edited calculations back to the service. Event-broker topics trigger
 * refreshes: showing the selected calculation, resetting, marking duplicates and reacting to
 * project data. The field m_MyFunctionID is set when a calculation with a function is shown and
 * cleared when a new calculation is created. AdjustViewOnSelectedFormula reads it to decide
 * whether a newly chosen formula keeps or clears the current inputs. A calculation's inputs are
 * indexed 0 to NoRefIDs, so each loop over them runs NoRefIDs + 1 times.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using System.Globalization;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    /// <summary>
    /// Presenter bound to an ICalculationDetails view; every method assumes CalculationService has
    /// already been injected, since each one dereferences _CalculationService without a null check.
    /// </summary>
    public class CalculationDetailsPresenter : Presenter<ICalculationDetails>
    {
        #region Members
        /// <summary>
        /// FunctionID of the function belonging to the calculation last shown with a non-zero
        /// RefFunctionID; set to 0 on a new calculation and left unchanged when a calculation
        /// without a function is shown. AdjustViewOnSelectedFormula uses it to choose the function
        /// group.
        /// </summary>
        ushort m_MyFunctionID = 0;
        #endregion

        #region Properties
        /// <summary>
        /// Set to true by the duplicate event handler; nothing in this presenter sets it back to
        /// false.
        /// </summary>
        public bool bDuplicateCalculatedMeasurement
        {
            get { return m_bDuplicateCalculatedMeasurement; }
            set { m_bDuplicateCalculatedMeasurement = value; }
        }
        /// <summary>
        /// The three colour components are read live from the service on every access, not cached
        /// here.
        /// </summary>
        public int MyRValue
        {
            get { return _CalculationService.RValue; }
        }
        public int MyGValue
        {
            get { return _CalculationService.GValue; }
        }
        public int MyBValue
        {
            get { return _CalculationService.BValue; }
        }
        #endregion
        #region Extern services initialization
        /// <summary>
        /// The CompositeUI container injects the service through this write-only setter when it
        /// builds the presenter.
        /// </summary>
        [ServiceDependency]
        public ICalculationService CalculationService
        {
            set { this._CalculationService = value; }
        }
        /// <summary>
        /// Stays null until injection, so calling any presenter method before then throws.
        /// </summary>
        private ICalculationService _CalculationService = null;
        #endregion

        private bool m_bDuplicateCalculatedMeasurement = false;


        /// <summary>
        /// Adds nothing to the base behaviour; kept as an override point.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        /// <summary>
        /// Closing is delegated to the base presenter's CloseView.
        /// </summary>
        public override void OnCloseView()
        {
            base.CloseView();
        }

        #region Print public methods
        /// <summary>
        /// Linear search bounded by GetMeasurementsCounts() rather than the array length, so only
        /// the first count entries are considered; returns the first entry with a matching ID, or
        /// null when none matches.
        /// </summary>
        public Measurement GetMeasurementByID(uint iMeasurementID)
        {
            for (int i = 0; i < _CalculationService.GetMeasurementsCounts(); i++)
            {
                if (_CalculationService.AllMeasurements[i].ID == iMeasurementID)
                {
                    return _CalculationService.AllMeasurements[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Same search over the calculations, bounded by GetCalculationCounts(); returns null when
        /// no calculation has the ID.
        /// </summary>
        public Calculation GetCalculationByID(uint iCalculationID)
        {
            for (int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
            {
                if (_CalculationService.AllCalculations[i].ID == iCalculationID)
                {
                    return _CalculationService.AllCalculations[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Replaces the first stored calculation with the same ID by the result of HCloner.DeepCopy
        /// of the argument, not by the argument itself; if no ID matches, the array is left as it
        /// was.
        /// </summary>
        public void UpdateCalculationInCalculationArray(Calculation MyCalculation)
        {
            for (int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
            {
                if (_CalculationService.AllCalculations[i].ID == MyCalculation.ID)
                {
                    _CalculationService.AllCalculations[i] = HCloner.DeepCopy(MyCalculation);
                    break;
                }
            }
            return;
        }

        #endregion

        #region Subscribtions
        /// <summary>
        /// Clearing the function ID makes AdjustViewOnSelectedFormula match no group for the new
        /// calculation, so the previous calculation's function group is not carried over.
        /// </summary>
        [EventSubscription("NewCalculationIsCreated")]
        public void OnNewCalculationIsCreated(object sender, EventArgs e)
        {
            m_MyFunctionID = 0;
        }

        /// <summary>
        /// Records the duplicate first and then tells the view to show the duplicate state, so the
        /// flag is already true when the view reacts.
        /// </summary>
        [EventSubscription("DuplicateCalculatedMeasurementInCalculationDetails")]
        public void DuplicateCalculatedMeasurementInCalculationDetails(object sender, EventArgs e)
        {
            this.bDuplicateCalculatedMeasurement = true;
            // Proof on duplicate calculated measurement, if true then the ImageList of the DropDownMenu projectmanagement
            // must be set on the last warning state !
            this.View.SetCalculatedObjectOnDuplicateState();
        }

        /// <summary>
        /// Only forwards to the view; no presenter state is reset here.
        /// </summary>
        [EventSubscription("SetCalculationDetailsToDefaultState")]
        public void SetCalculationDetailsToDefaultState(object sender, EventArgs e)
        {
            this.View.SetToStandardState();
        }

        /// <summary>
        /// Acts only when the project has no calculations left: the saved calculation is cleared so
        /// later compare operations in the view have nothing stale to compare with, and the view
        /// returns to its standard state.
        /// </summary>
        [EventSubscription("ProjectEventDataReady")]
        public void OnUpdateProjectData(object sender, EventArgs e)
        {
            // This subscription must be on a null if no calculation does exists !
            if (_CalculationService.GetCalculationCounts() == 0)
            {
                this.View.SaveActualCalculation(null); // October-2007.V2.2.2 Fehler: 423845
                this.View.SetToStandardState();
            }
        }

        /// <summary>
        /// Rebuilds the whole details view for the selected calculation. It hides the controls,
        /// saves a copy for later comparison, fills the function list, shows name, factor, formula
        /// and archive state, and then fills one input row per RefID. It ends by enabling the
        /// archive checkbox and the controls the function needs.
        /// </summary>
        [EventSubscription("SetCalcParametersInCalculationDetails")]
        public void OnSetCalcParametersInCalculationDetails(object sender, EventArgs e)
        {
            string sName = "", sType = "", sUnit = "", sDevIDAsString="";
            short iUnitTypeId = 0;
            Measurement MyMeasurement = null;
            Calculation MyCalc = null;
            // Fixed en-US culture so the factor is always shown with a dot as decimal separator,
            // whatever the user's regional settings are.
            CultureInfo customCulture = new CultureInfo("en-US", true);
            UnitTypes MyUnitTypes = new UnitTypes();
            Func MyFunc = _CalculationService.GetFunctionOfSelectedCalculation();
            // The rest of the handler works on the HCloner.DeepCopy result of the selected
            // calculation; this object is the one handed to SaveActualCalculation and to
            // SetEntriesInControls.
            Calculation myCalculation = HCloner.DeepCopy(_CalculationService.GetSelectedCalculation());

            // Every singl component (except the function controls) must be set to unvisible
            this.View.SetControlsOnUnvisible();

            this.View.SetTreeViewTitleIsChanged();

            // Save the actual Calculation for a future compare operation
            this.View.SaveActualCalculation(myCalculation);

            // The function count is passed separately because only the first GetFunctionCounts()
            // entries of AllFunctions are valid for the list.
            this.View.FillCBFunctionNames(_CalculationService.AllFunctions, _CalculationService.GetFunctionCounts());
            
            // Now set all known props of the calculation
            this.View.ShowCalcnameAndCalcfactor(myCalculation.Name, myCalculation.Factor.ToString(customCulture), myCalculation.ID);
            // Now look on the desired function
            this.View.ShowFormulaDetails(MyFunc);

            // Shows the archive state
            this.View.SetArchiveState(myCalculation);
            
            // if the function doesn't set any input to the default value, we'll have to set the MyFunctionID #CHANGED.2006.JUN.08
            if (myCalculation.RefFunctionID != 0)
            {
                // Remembered only when the calculation references a function;
                // AdjustViewOnSelectedFormula later compares the user's choice against this ID.
                m_MyFunctionID = MyFunc.FunctionID;
                // Number of inputs is NoRefIDs + 1, e.g. NoRefIDs 2 colours three boxes and the
                // loop below visits RefID[0], RefID[1] and RefID[2].
                this.View.SetInputTextboxesBackgroundColor(myCalculation.NoRefIDs + 1);
                // Now set the inputs
                for (int i = 0; i < myCalculation.NoRefIDs + 1; i++)
                {
                    // Both lookups are reset each pass so a result from the previous input cannot
                    // leak into this one.
                    MyMeasurement = null;
                    MyCalc = null;
                    
                    // Only the returned string is used here: "IDNOTDEFINED" means a non-zero ID
                    // matched neither a measurement nor a calculation, while ID 0 yields an empty
                    // string and goes to the empty-input branch below.
                    sDevIDAsString = GetUnitTypeByDeviceIDAsString(myCalculation.RefID[i], out iUnitTypeId);
                    if (sDevIDAsString != "IDNOTDEFINED")
                    {
                        // If iRefId is not Empty
                        if(myCalculation.RefID[i] != 0)
                        {
                            // Measurements are tried before calculations, so an ID present in both
                            // lists is shown as the measurement.
                            MyMeasurement = GetMeasurementByID(myCalculation.RefID[i]);
                            if (MyMeasurement != null)
                            {
                                sName = MyMeasurement.Name;
                                sType = MyMeasurement.Type.ToString();
                                sUnit = MyUnitTypes.GetUnit(MyMeasurement.RefUnitTypeId).ToString();
                                // An unknown RefUnitTypeId gives an empty unit string; the user is
                                // told, and the row shows the literal text "Error" instead of a
                                // blank unit.
                                if (sUnit == "")
                                {
                                    this.View.ProofCalcDetailsCursor();
                                    ErrorInfoHandler.Show("The RefUnitTypeID of the measurement " + sName + " is not valid !", "Unit type doesn't exist");
                                    sUnit = "Error";
                                }
                            }
                            else
                            {
                                // Reached only when the ID is not a measurement; since
                                // GetUnitTypeByDeviceIDAsString already found the ID, it should
                                // resolve to a calculation here.
                                MyCalc = HCloner.DeepCopy(GetCalculationByID(myCalculation.RefID[i]));
                                if (MyCalc != null)
                                {
                                    sName = MyCalc.Name;
                                    sType = MyCalc.Type.ToString();
                                    sUnit = MyUnitTypes.GetUnit(MyCalc.RefUnitTypeId).ToString();
                                    if (sUnit == "")
                                    {
                                        this.View.ProofCalcDetailsCursor();
                                        ErrorInfoHandler.Show("The RefUnitTypeID of the calculation " + sName + " is not valid !", "Unit type doesn't exist");
                                        sUnit = "Error";
                                    }
                                }
                                else // New messagebox
                                {
                                    this.View.ProofCalcDetailsCursor();
                                    ErrorInfoHandler.Show(myCalculation.RefID[i].ToString(), "It doesn't exist any Maesurement or Calculation with this ID!");
                                    // Leaves the input loop, so rows after this one are not
                                    // filled; the archive checkbox and required controls below are
                                    // still enabled.
                                    break;
                                }
                            }
                            // The selected calculation's function is fetched again from the
                            // service for each row rather than reusing MyFunc.
                            this.View.SetEntriesInControls(i, sName, sUnit, sType, myCalculation.RefID[i], _CalculationService.GetFunctionOfSelectedCalculation(), myCalculation);
                        }
                        else // If iRefId is Empty
                        {
                            // A zero RefID is an unused input: the row is cleared and given ID 0.
                            this.View.SetEntriesInControls(i, "", "", "", 0, _CalculationService.GetFunctionOfSelectedCalculation(), myCalculation);
                        }
                    }
                    else // if no device found with the device id
                    {
                        // The unresolved ID is still passed to the view, with blank name, unit and
                        // type.
                        sName = ""; sType = ""; sUnit = "";
                        this.View.SetEntriesInControls(i, sName, sUnit, sType, myCalculation.RefID[i], _CalculationService.GetFunctionOfSelectedCalculation(), myCalculation);
                    }
                }
            }
            // Runs whether or not the calculation has a function, so a calculation with
            // RefFunctionID 0 still gets these controls enabled with no input rows filled.
            this.View.EnableArchiveCheckbox();
            // Finally enable all the needed controls regarding the function
            this.View.EnableRequiredControls();
        }

        #endregion

        #region Check methods
        /// <summary>
        /// Returns true only when at least two calculations share the name. The first loop takes
        /// the first calculation with that name; the second loop looks for another one with the
        /// same name and a different ID. Example: calculations "A" with ID 5 and "A" with ID 9 give
        /// first match 5, then 9 is found, so the result is true.
        /// </summary>
        public bool CheckOnExistsCalculationName(string sCalcName)
        {
            Calculation MyCalc = null;

            // Look if the name is used for editing
            for (int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
            {
                if (_CalculationService.AllCalculations[i].Name == sCalcName)
                {
                    MyCalc = HCloner.DeepCopy(_CalculationService.AllCalculations[i]);
                    break;
                }
            }
            for (int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
            {
                if (_CalculationService.AllCalculations[i].Name == sCalcName && _CalculationService.AllCalculations[i].ID != MyCalc.ID)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Flags names that look exactly like "[n]" for n from 0 to MaxCalculations - 1. With
        /// MaxCalculations 10, "[3]" returns true, while "[10]", "[03]" and "[3] x" return false.
        /// An empty name returns false before the first character is read.
        /// </summary>
        public bool CheckOnInvalidName(Calculation MyCalculation)
        {
            if (MyCalculation.Name != "")
            {
                if (MyCalculation.Name[0] == '[')
                {
                    for (int i = 0; i < this._CalculationService.MaxCalculations; i++)
                    {
                        if (MyCalculation.Name == ("[" + i + "]"))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        // Returns 0 if no problems with check, otherwise 1 if a invalid name is in use and 2 if the same name already is in use by another calculation
        public int CheckOnValidName(Calculation MyCalculation)
        {
            // The reserved-name test takes priority, so a name that is both reserved and
            // duplicated returns 1.
            if (CheckOnInvalidName(MyCalculation))
            {
                return 1;
            }
            else
            {
                // The calculation with the same ID is skipped, so keeping a calculation's own
                // current name returns 0.
                for (int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
                {
                    if (_CalculationService.AllCalculations[i].Name == MyCalculation.Name && _CalculationService.AllCalculations[i].ID != MyCalculation.ID)
                    {
                        return 2;
                    }
                }
                return 0;
            }
        }
        #endregion


        /// <summary>
        /// Forwards to the service, which owns the tree view item.
        /// </summary>
        public void DoUpdateItemInCalculationsTreeView(Calculation MyCalculation)
        {
            _CalculationService.UpdateItemInCalculationsTreeView(MyCalculation);
        }

        /// <summary>
        /// Returns whatever measurement ID the service has saved; nothing in this presenter sets
        /// it.
        /// </summary>
        public uint GetMySavedMeasurementID()
        {
            return _CalculationService.GetSavedMeasurementID();
        }

        /// <summary>
        /// Resolves an ID to a unit text and, through the out parameter, its unit type ID,
        /// searching measurements first and calculations second. ID 0 returns an empty string with
        /// unit type 0. A non-zero ID found in neither list returns "IDNOTDEFINED" with unit type
        /// 0. A found ID whose unit type is unknown returns an empty string but keeps the stored
        /// unit type ID.
        /// </summary>
        public string GetUnitTypeByDeviceIDAsString(long lDeviceID, out short shUnitTypeId)
        {
            Calculation[] MyCalculations = _CalculationService.AllCalculations;
            Measurement[] MyMeasurements = _CalculationService.AllMeasurements;
            UnitTypes MyUnitTypes = new UnitTypes();
            string sUnit = "";
            bool MNTFound = false;
            int i = 0;

            // Out parameter is set before any path returns, so callers always receive a defined
            // value.
            shUnitTypeId = 0;
            if (lDeviceID != 0)
            {
                for (i = 0; i < _CalculationService.GetMeasurementsCounts(); i++)
                {
                    if (MyMeasurements[i].ID == lDeviceID)
                    {
                        shUnitTypeId = MyMeasurements[i].RefUnitTypeId;
                        sUnit = MyUnitTypes.GetUnit(MyMeasurements[i].RefUnitTypeId).ToString();
                        MNTFound = true;
                        break;
                    }
                }
                if (!MNTFound)
                {
                    for (i = 0; i < _CalculationService.GetCalculationCounts(); i++)
                    {
                        if (MyCalculations[i].ID == lDeviceID)
                        {
                            shUnitTypeId = MyCalculations[i].RefUnitTypeId;
                            sUnit = MyUnitTypes.GetUnit(MyCalculations[i].RefUnitTypeId).ToString();
                            MNTFound = true;
                            break;
                        }
                    }
                }
                if (!MNTFound)
                { // this is better for this software part, because if not MNT or DIFFUNITTYPE is found then we have the result that this ID is wrong
                    shUnitTypeId = 0;
                    return "IDNOTDEFINED";
                }
                return sUnit;
            }
            return sUnit;
        }

        /// <summary>
        /// Prepares a calculation for a newly chosen function, writing into the given calculation
        /// in place. Input rows are shown blank, and the stored references are cleared when
        /// bEraseInputIDs is true. The calculation's function ID, input count and output unit type
        /// are then aligned with MyFunc.
        /// </summary>
        private void ShowEmptyInputFields(Func MyFunc, Calculation MyCalculation, bool bEraseInputIDs)
        {
            string sAType = "", sType = "";

            if (bEraseInputIDs)
            {
                // Erasing starts from the function's default unit type and zeroes
                // RefID[0..NoRefIDs] using the old input count, which is only replaced by
                // MyFunc.InputCount further down.
                MyCalculation.RefUnitTypeId = MyFunc.RefUnitTypeID;
                for (int i = 0; i < MyCalculation.NoRefIDs + 1; i++)
                {
                    MyCalculation.RefID[i] = 0;
                }
            }
            // else not erase the inputs
            for (int i = 0; i < MyFunc.InputCount; i++)
            {
                sAType = MyFunc.OutType.ToString();
                sType = MyFunc.InType[i].ToString();
                // Current and voltage phasor inputs are shown as "A" and "V"; any other input kind
                // is shown by its enum name.
                switch (sType)
                {
                    case "CPhasor": { sType = "A"; break; }
                    case "VPhasor": { sType = "V"; break; }
                }

                // Now fill the values for the new created calculation
                MyCalculation.RefFunctionID = (short)MyFunc.FunctionID;
                // Keeps the current unit type only if it suits the output kind: Analog keeps 3 to
                // 8, Phasor keeps 1 or 2, anything else takes the function's default. Example:
                // Analog output with current type 5 stays 5; with type 1 it becomes
                // MyFunc.RefUnitTypeID.
                switch (MyFunc.OutType)
                {
                    case Func.EInOutType.Analog:
                        if (MyCalculation.RefUnitTypeId < 3 || MyCalculation.RefUnitTypeId > 8)
                        {
                            MyCalculation.RefUnitTypeId = MyFunc.RefUnitTypeID;
                        }
                        break;
                    case Func.EInOutType.Phasor:
                        if (MyCalculation.RefUnitTypeId == 1 || MyCalculation.RefUnitTypeId == 2)
                        {
                            // breaks the switch-case !
                        }
                        else
                        {
                            MyCalculation.RefUnitTypeId = MyFunc.RefUnitTypeID;
                        }
                        break;
                    default:
                        MyCalculation.RefUnitTypeId = MyFunc.RefUnitTypeID;
                        break;
                }
                // Stored as InputCount - 1, following the NoRefIDs + 1 convention used by the
                // loops in this presenter.
                MyCalculation.NoRefIDs = (short)(MyFunc.InputCount - 1);
                // Runs on each pass with the calculation as updated so far, so the service sees
                // the new function ID and input count.
                this._CalculationService.SetCalculationInputUnitTypesWithSelectedFunction(MyCalculation);

                this.View.SetEntriesInControls(i, "", sType, sAType, 0, MyFunc, MyCalculation);
            }
            // Saved after all rows are written, so the view's compare copy already carries the new
            // function's settings.
            this.View.SaveActualCalculation(MyCalculation);
            this.View.SetInputTextboxesBackgroundColor(MyFunc.InputCount);
        }
        /// <summary>
        /// Refills every input row from the calculation's current RefIDs; a null calculation does
        /// nothing. Unlike the project-event handler, a zero ID and an unresolvable ID are treated
        /// alike here, and both produce a blank row with ID 0.
        /// </summary>
        private void ShowFullInputFileds(Calculation MyCalculation)
        {
            UnitTypes MyUnitTypes = new UnitTypes();
            Measurement MyMeasurement = null;

            Func[] MyFuncs = this._CalculationService.AllFunctions;
            Calculation MyCalc = null;
            Func MyFunc = new Func();
            string sType = "", sName = "", sUnit = "", sDevIDAsString="";
            short iUnitTypeId = 0;

            if (MyCalculation != null)
            {
                for (int i = 0; i < MyCalculation.NoRefIDs + 1; i++)
                {
                    MyMeasurement = null;
                    MyCalc = null;
                    // The returned string is only compared against "IDNOTDEFINED"; the unit type
                    // out value is not used.
                    sDevIDAsString = GetUnitTypeByDeviceIDAsString(MyCalculation.RefID[i], out iUnitTypeId);
                    if (sDevIDAsString != "IDNOTDEFINED" && MyCalculation.RefID[i] != 0)
                    {
                        MyMeasurement = GetMeasurementByID(MyCalculation.RefID[i]);
                        if (MyMeasurement != null)
                        {
                            sName = MyMeasurement.Name;
                            sType = MyMeasurement.Type.ToString();
                            sUnit = MyUnitTypes.GetUnit(MyMeasurement.RefUnitTypeId).ToString();
                            if (sUnit == "")
                            {
                                this.View.ProofCalcDetailsCursor();
                                ErrorInfoHandler.Show("The RefUnitTypeID of the measurement " + sName + " is not valid !", "Unit type doesn't exist");
                                sUnit = "Error";
                            }
                        }
                        else
                        {
                            // Only reached when the ID resolved but is not a measurement.
                            MyCalc = HCloner.DeepCopy(GetCalculationByID(MyCalculation.RefID[i]));
                            if (MyCalc != null)
                            {
                                sName = MyCalc.Name;
                                sType = MyCalc.Type.ToString();
                                sUnit = MyUnitTypes.GetUnit(MyCalc.RefUnitTypeId).ToString();
                                if (sUnit == "")
                                {
                                    this.View.ProofCalcDetailsCursor();
                                    ErrorInfoHandler.Show("The RefUnitTypeID of the calculation " + sName + " is not valid !", "Unit type doesn't exist");
                                    sUnit = "Error";
                                }
                            }
                            else // New messagebox
                            {
                                this.View.ProofCalcDetailsCursor();
                                ErrorInfoHandler.Show(MyCalculation.RefID[i].ToString(), "It doesn't exist any Maesurement or Calculation with this ID!");
                                // Stops filling further rows; the box colouring after the loop
                                // still runs for all NoRefIDs + 1 inputs.
                                break;
                            }
                        }
                        this.View.SetEntriesInControls(i, sName, sUnit, sType, MyCalculation.RefID[i], _CalculationService.GetFunctionOfSelectedCalculation(), MyCalculation);
                    }
                    else
                    {
                        this.View.SetEntriesInControls(i, "", "", "", 0, _CalculationService.GetFunctionOfSelectedCalculation(), MyCalculation);
                    }
                }
                // Colours NoRefIDs + 1 boxes even when the loop stopped early.
                this.View.SetInputTextboxesBackgroundColor(MyCalculation.NoRefIDs + 1);
            }
        }

        /// <summary>
        /// Reacts to a formula chosen by description. " Undefined" (with the leading space) hides
        /// the inputs and flags a function change with no function. Otherwise the first function
        /// with that description is taken and compared against the function group of
        /// m_MyFunctionID. Inside the same group the current inputs are kept; outside it they are
        /// rebuilt empty for the new function.
        /// </summary>
        public void AdjustViewOnSelectedFormula(string sFormulaDescription, Calculation MyCalculation)
        {
            Func[] MyFuncs = _CalculationService.AllFunctions;
            Func MyFunc = new Func();
            UnitTypes MyUnitTypes = new UnitTypes();
            string sFormulaName = "";
            bool bEraseInputIDS = false;

            // #CHANGED 2005MAR01 first check on not defined formula
            if (sFormulaDescription == " Undefined")
            {
                // Exact string match, so the leading space is required; any other unmatched
                // description does nothing at all.
                this.View.SetInputControlsOnUnvisible();
                // #CHANGED 2006JUL20: If the calculation was set to undefined, the value of calcfunction _must_ be changed !! 
                this.View.SetValueOfCalcFunctionIsChanged(true, null, false);
            }
            else
            {
                for (int i = 0; i < _CalculationService.GetFunctionCounts(); i++)
                {
                    if (MyFuncs[i].Description == sFormulaDescription)
                    {
                        // Inputs are hidden before the switch, so when m_MyFunctionID matches no
                        // case (for example 0 after a new calculation) they simply stay hidden.
                        this.View.SetInputControlsOnUnvisible();
                        // Each case lists one group of function IDs: 12 to 14, 8 to 11, 18 to 21,
                        // 1 to 3 with 7, 15 to 17, 5 to 6, and 4 alone. Example: m_MyFunctionID 9
                        // and a chosen function 11 fall in the same group, so ShowFullInputFileds
                        // keeps the inputs. Choosing function 4 while the calculation's
                        // RefFunctionID is 9 clears the references through
                        // ShowEmptyInputFields(..., true).
                        switch (m_MyFunctionID)
                        {  
                            //=====================================================
                            //
                            // if the returned FunctionID equals the FunctionID of the selected combobox entry, we'll leave the related
                            // input detail controls if not the detail controls will be set to unvisible an re-selected !
                            // Also we must look on the input textboxes if they are filled or not and display the MNT of the RefID !!
                            case 12:
                            case 13:
                            case 14:
                                if (MyFuncs[i].FunctionID != 12 && MyFuncs[i].FunctionID != 13 && MyFuncs[i].FunctionID != 14)
                                {
                                    // A function outside the group but equal to the calculation's
                                    // own RefFunctionID keeps the stored references; only the
                                    // displayed rows are reset.
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 12 || MyFuncs[i].FunctionID == 13 || MyFuncs[i].FunctionID == 14)
                                    {
                                        // Set only on the same-group path and later passed to
                                        // SetValueOfCalcFunctionIsChanged.
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                                if (MyFuncs[i].FunctionID != 8 && MyFuncs[i].FunctionID != 9 && MyFuncs[i].FunctionID != 10 && MyFuncs[i].FunctionID != 11)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 8 || MyFuncs[i].FunctionID == 9 || MyFuncs[i].FunctionID == 10 || MyFuncs[i].FunctionID == 11)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 18:
                            case 19:
                            case 20:
                            case 21:
                                if (MyFuncs[i].FunctionID != 18 && MyFuncs[i].FunctionID != 19 && MyFuncs[i].FunctionID != 20 && MyFuncs[i].FunctionID != 21)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 18 || MyFuncs[i].FunctionID == 19 || MyFuncs[i].FunctionID == 20 || MyFuncs[i].FunctionID == 21)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 1:
                            case 2:
                            case 3:
                            case 7:
                                if (MyFuncs[i].FunctionID != 1 && MyFuncs[i].FunctionID != 2 && MyFuncs[i].FunctionID != 3 && MyFuncs[i].FunctionID != 7)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 1 || MyFuncs[i].FunctionID == 2 || MyFuncs[i].FunctionID == 3 || MyFuncs[i].FunctionID == 7)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 15:
                            case 16:
                            case 17:
                                if (MyFuncs[i].FunctionID != 15 && MyFuncs[i].FunctionID != 16 && MyFuncs[i].FunctionID != 17)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 15 || MyFuncs[i].FunctionID == 16 || MyFuncs[i].FunctionID == 17)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 5:
                            case 6:
                                if (MyFuncs[i].FunctionID != 5 && MyFuncs[i].FunctionID != 6)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 5 || MyFuncs[i].FunctionID == 6)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                            //=====================================================
                            //
                            case 4:
                                if (MyFuncs[i].FunctionID != 4)
                                {
                                    if (MyCalculation.RefFunctionID != MyFuncs[i].FunctionID)
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, true);
                                    }
                                    else
                                    {
                                        ShowEmptyInputFields(MyFuncs[i], MyCalculation, false);
                                    }
                                }
                                else
                                {
                                    if (MyFuncs[i].FunctionID == 4)
                                    {
                                        bEraseInputIDS = true;
                                        this.ShowFullInputFileds(MyCalculation);
                                    }
                                }
                                break;
                        }// close switch
                        // Now proof on function change and if true, fill the combobox, the formula name and the variable
                        for (int l = 0; l < _CalculationService.GetFunctionCounts(); l++)
                        {
                            if (MyFuncs[l].FunctionID == MyCalculation.RefFunctionID)
                            {
                                sFormulaName = MyFuncs[l].Description;
                                break;
                            }
                        }
                        // If no function has the calculation's RefFunctionID, sFormulaName stays
                        // empty and the change is always reported.
                        if (sFormulaName != sFormulaDescription)
                        {
                            this.View.SetValueOfCalcFunctionIsChanged(true, MyFuncs[i], bEraseInputIDS);
                        }
                        // And now the formula
                        this.View.ShowFormulaName(MyFuncs[i]);
                        // Only the first function with a matching description is handled.
                        break;
                    }// close if
                }// close for-loop
            }
        }

        /// <summary>
        /// Same forwarding as DoUpdateItemInCalculationsTreeView.
        /// </summary>
        public void UpdateCalculationInTreeview(Calculation MyCalculation)
        {
            _CalculationService.UpdateItemInCalculationsTreeView(MyCalculation);
        }

        // updates the actuall calculation
        public void UpdateTheActuallCalculation(Calculation MyCalculation, eProjectUpdateType KindOfUpdate)
        {
            // Derives the calculation type from its unit type before storing: 0 gives type 0, 1
            // and 2 give type 1, 3 to 8 give type 2. Any other unit type leaves Type as it was.
            switch (MyCalculation.RefUnitTypeId)
            {
                case 0:
                    MyCalculation.Type = (Calculation.CTypes)0;
                    break;
                case 1:
                case 2:
                    MyCalculation.Type = (Calculation.CTypes)1;
                    break;
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    MyCalculation.Type = (Calculation.CTypes)2;
                    break;
            }
            // Stored in the service first, then the input rows are redrawn from the same object.
            _CalculationService.UpdateActuallCalculation(MyCalculation, KindOfUpdate);
            ShowFullInputFileds(MyCalculation);
        }

        /// <summary>
        /// Returns the service's selected calculation directly, without passing it through
        /// HCloner.DeepCopy as OnSetCalcParametersInCalculationDetails does.
        /// </summary>
        public Calculation GetActuallCalculation()
        {
            return _CalculationService.GetSelectedCalculation();
        }

        /// <summary>
        /// Returns the first function with an exactly matching description among the first
        /// GetFunctionCounts() entries, or null if none matches.
        /// </summary>
        public Func GetFuncFromDescription(string sFuncDescription)
        {
            Func MyReturnFunc = null;
            Func[] MyFuncs = _CalculationService.AllFunctions;

            for (int i = 0; i < _CalculationService.GetFunctionCounts(); i++)
            {
                if (MyFuncs[i].Description == sFuncDescription)
                {
                    MyReturnFunc = MyFuncs[i];
                    break;
                }
            }
            return MyReturnFunc;
        }

        public void DoUpdateCalculationsTreeView()
        {
            // Asks the service to rebuild the tree with argument 0.
            _CalculationService.UpdateCalculationsTreeView(0);
        }

        /// <summary>
        /// Read straight from the service each time.
        /// </summary>
        public bool IsSelectedNodeRoot()
        {
            return _CalculationService.SelectedNodeIsRoot;
        }

        public bool GetTreeviewTitelChanged()
        {
            return _CalculationService.TreeviewTitelChanged;
        }

        /// <summary>
        /// Writes the shared flag in the service; GetTreeviewTitelChanged reads the same flag.
        /// </summary>
        public void SetTreeviewTitelChanged(bool bValue)
        {
            _CalculationService.TreeviewTitelChanged = bValue;
        }

        /// <summary>
        /// Name generation is left entirely to the service.
        /// </summary>
        public string GetNewCalculationName(uint CalcID)
        {
            return (_CalculationService.GetANewCalcName(CalcID));
        }

        public void OnSelectItemInTreeView(Calculation MyCalculation)
        {
            _CalculationService.OnSelectItemInTreeView(MyCalculation);
        }

        /// <summary>
        /// Declared with new, so it hides an inherited member of the same name; the event broker
        /// invokes it by topic.
        /// </summary>
        [EventSubscription("CheckOnCalculationUpdate")]
        public new void OnCheckOnCalculationUpdate(object sender, EventArgs e)
        {
            this.View.UpdateCalculationArray();
        }

        /// <summary>
        /// Passes all six out values straight through from the service together with its boolean
        /// result.
        /// </summary>
        public bool OnGetCalculationInputUnitType(Calculation MyCalc, out short iType1, out short iType2, out short iType3, out short iType4,
                                                  out short iType5, out short iType6)
        {
            return (this._CalculationService.GetCalculationInputUnitType(MyCalc, out iType1, out iType2, out iType3, out iType4,
                                                                         out iType5, out iType6));
        }

        public void OnSetCalculationInputUnitType(Calculation MyCalc)
        {
            this._CalculationService.SetCalculationInputUnitType(MyCalc);
        }

        /// <summary>
        /// Maps input number Index of the function with the given ID to a short label: "Phasor",
        /// "Analog", "V" for voltage phasor or "A" for current phasor. An empty string is returned
        /// when no function has the ID or the input kind is none of these four. Index must lie
        /// within that function's InType array.
        /// </summary>
        public string GetFuncParameterAsString(int RefFunctionID, int Index)
        {
            int i = 0;
            string sRetVal = "";

            for (i = 0; i < this._CalculationService.GetFunctionCounts(); i++)
            {
                if (this._CalculationService.AllFunctions[i].FunctionID == RefFunctionID)
                {
                    switch (this._CalculationService.AllFunctions[i].InType[Index])
                    {
                        case Func.EInOutType.Phasor: { sRetVal = "Phasor"; break; }
                        case Func.EInOutType.Analog: { sRetVal = "Analog"; break; }
                        case Func.EInOutType.VPhasor: { sRetVal = "V"; break; }
                        case Func.EInOutType.CPhasor: { sRetVal = "A"; break; }
                    }
                    break;
                }
            }
            return (sRetVal);
        }

        /// <summary>
        /// Forwards the calculation and the chosen unit type to the service unchanged.
        /// </summary>
        public void OnSetCalculationInputUnitTypesToDefinedUnittype(Calculation MyCalc, short shUnittype)
        {
            this._CalculationService.SetCalculationInputUnitTypesToDefinedUnittype(MyCalc, shUnittype);
        }
    }
}
