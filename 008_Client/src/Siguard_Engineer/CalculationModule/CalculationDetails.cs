/*
 * Shows and edits one calculated measurement in a WinForms user control: its name, factor, formula
 * and up to six input measurements that are dragged in from a list view. Most edits reload the
 * working calculation m_NewCalculation from the presenter through HCloner.DeepCopy, change it and
 * raise one of the m_b…IsChanged flags. UpdateCalculationArray later hands the calculation back to
 * the presenter, committing one flagged change per call. It is driven by Enter keys, focus loss
 * and mouse enter, leave and move events on nearly every control. Drops are checked by
 * ValidateInput on DragEnter and stored by SaveInputParameters on DragDrop. The Presenter setter
 * must run before OnLoad, because OnLoad calls the presenter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Engineer.Infrastructure.Interface.CommonModuleServices;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.ProjectModule;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    /// <summary>
    /// View class for one calculated measurement; the presenter reaches it through
    /// ICalculationDetails and receives every committed change from UpdateCalculationArray.
    /// </summary>
    [SmartPart]
    public class CalculationDetails : UserControl, ICalculationDetails
    {
        #region variables
        /// <summary>
        /// Set by SetUnitTypeIDInActualCalculation when the calculation had no reference unit yet.
        /// It makes the measurement branch of UpdateCalculationArray commit with UPDATE_CALCULATION
        /// instead of UPDATE_CALCULATION_FACTOR, and is cleared there.
        /// </summary>
        private bool m_bRefUnitTypeIdChanged;
        /// <summary>
        /// Raised by ShowCalcnameAndCalcfactor just before it writes EBCalcName.Text, which fires
        /// EBCalcName_TextChanged at once. In its invalid, duplicate and valid cases,
        /// ProveOfDuplicateCalculationName then sets m_bCalcNameIsChanged only through its own
        /// assignments, not through the checks on this flag. It is reset at the end of that method,
        /// so it covers exactly one text change.
        /// </summary>
        private bool m_bCalcNameIsChangedByNewCalc;
        /// <summary>
        /// While true, EBCalcFactor_TextChanged skips parsing and pushing the factor. The handler
        /// clears it on exit, and a mouse click or any key in the factor box also clears it, so it
        /// suppresses at most one factor text change.
        /// </summary>
        public bool m_bTreeViewTitleIsChanged;
        /// <summary>
        /// Pending input-measurement change, raised by SaveInputParameters and
        /// SetUnitTypeIDInActualCalculation. It is the last branch UpdateCalculationArray
        /// considers, so it commits only after every other pending flag has been drained.
        /// </summary>
        private bool m_bMeasurementIsChanged;
        /// <summary>
        /// Pending archive change, raised by CheckboxCalculationArchive_CheckedChanged only when
        /// the box differs from m_NewCalculation.Archive.
        /// </summary>
        private bool m_bArchiveIsChanged;
        /// <summary>
        /// Pending name change, raised by ProveOfDuplicateCalculationName and committed by the name
        /// branch of UpdateCalculationArray, which also fills in a generated name when the name is
        /// empty.
        /// </summary>
        private bool m_bCalcNameIsChanged;
        /// <summary>
        /// Description of the formula picked in the combo box;
        /// CheckInputParametersOnInsertedMeasurement looks the function up by this text.
        /// </summary>
        private string m_DescriptionOfSelectedFunction=string.Empty;
        /// <summary>
        /// Name text last taken into m_NewCalculation; the mouse, key and leave handlers compare it
        /// with EBCalcName.Text to detect typing that has not yet been copied into the calculation.
        /// </summary>
        private string m_sNewCalcName = "";
        // ReSharper disable once InconsistentNaming
        private Calculation m_NewCalculation;        // The new modified calculation
        /// <summary>
        /// Pending formula change; it has the highest priority in UpdateCalculationArray.
        /// </summary>
        private bool m_bFunctionIsChanged;
        /// <summary>
        /// Pending factor change; it is committed second, after a formula change.
        /// </summary>
        private bool m_bFactorIsChanged;
        /// <summary>
        /// One slot per formula entry box: DisableInputFields records which boxes were visible so
        /// that EnableInputFields re-enables only those, leaving hidden rows disabled.
        /// </summary>
        private bool[] m_bInputFiledsEnable = new bool[6];
        /// <summary>
        /// List-view tag data of the item dropped on each of the six input rows, indexed 0 to 5
        /// like RefID; OnLoad empties it.
        /// </summary>
        private readonly ProjectModule.Types.ListViewItemTagData[] m_ListViewItemTagData = new ProjectModule.Types.ListViewItemTagData[6];
        /// <summary>
        /// Injected through the Presenter setter; nearly every method dereferences it, so it must
        /// be set before the control loads or receives input.
        /// </summary>
        private CalculationDetailsPresenter _presenter;
	    #endregion
        #region standard events

        public CalculationDetails()
        {
            // Builds and wires all child controls; no calculation is shown until the presenter
            // supplies one.
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Forget the items dropped in an earlier session for all six input rows.
            for (int i = 0; i < 6; i++)
            {
                m_ListViewItemTagData[i] = null;
            }
            // With no calculation loaded yet, start with every field hidden and the formula list
            // empty.
            if (m_NewCalculation == null)
            {

                SetToStandardState();
            }
            // The presenter fills the view only after the reset above, so its values are not
            // wiped; base.OnLoad then raises Load for other listeners.
            this._presenter.OnViewReady();
            base.OnLoad(e);
        }
        #endregion
        #region implementation on interface ICalculationDetails
        /// <summary>
        /// Hides and disables the name, factor, formula and archive controls and empties the name
        /// box and formula list, leaving only the header visible.
        /// </summary>
        public void SetToStandardState()
        {
            // This call makes the archive checkbox visible, so the lines below must follow it to
            // hide and disable the checkbox again.
            SetControlsOnUnvisible();

            LCalcName.Visible = false;
            LEqualSign.Visible = false;
            LCalcFactor.Visible = false;
            LMultipicate.Visible = false;
            LFormula.Visible = false;
            CBCalculationFormula.Visible = false;
            CheckboxCalculationArchive.Visible = false;
            CheckboxCalculationArchive.Enabled = false;
            EBCalcFactor.Visible = false;
            EBCalcName.Visible = false;
            EBCalcFactor.Enabled = false;
            EBCalcName.Enabled = false;
            EBCalcName.Text = "";
            // Emptying the list drops the current selection; the SelectedIndexChanged handler
            // returns early for index -1.
            CBCalculationFormula.Items.Clear();
        }
        public void SetCalculationArchiveCheckbox(bool bValue)
        {
            // Setting Checked to a different value raises CheckedChanged, which marks an archive
            // change only if the value differs from m_NewCalculation.Archive.
            CheckboxCalculationArchive.Checked = bValue;
        }
        public bool GetCalculationArchiveCheckbox()
        {
            return CheckboxCalculationArchive.Checked;
        }
        /// <summary>
        /// Drops the wait cursor that UpdateCalculationArray sets, so the error dialogs called
        /// after it are not shown under an hourglass.
        /// </summary>
        public void ProofCalcDetailsCursor()
        {
            if (Cursor == Cursors.WaitCursor)
            {
                Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Fills the name and factor boxes for a calculation given by the presenter and colours
        /// both boxes. It does nothing but report an error when no working calculation exists yet.
        /// </summary>
        public void ShowCalcnameAndCalcfactor(string sCalcname, string sCalcfactor, uint uiCalcID)
        {
            if (m_NewCalculation != null)
            {
                // The candidate name and ID are written to the object returned by
                // HCloner.DeepCopy, not to m_NewCalculation, so the check below leaves the working
                // calculation's name untouched.
                Calculation newCalculation = HCloner.DeepCopy(m_NewCalculation);

                #region if the calculation name is changed test it on validation
                newCalculation.Name = sCalcname;
                newCalculation.ID = uiCalcID;

                // Valid gives a white box; invalid and duplicate names get the presenter's
                // highlight colour (MyRValue, MyGValue, MyBValue) and a tooltip naming the reason.
                switch (_presenter.CheckOnValidName(newCalculation))
                {
                    case ProjectModule.Types.CheckNameOptions.Valid:
                        EBCalcName.BackColor = System.Drawing.Color.White;
                        toolTip1.SetToolTip(EBCalcName, "Name of the calculation.");
                        break;
                    case ProjectModule.Types.CheckNameOptions.InValid:
                        EBCalcName.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                        toolTip1.SetToolTip(EBCalcName, "Name is not valid.");
                        break;
                    case ProjectModule.Types.CheckNameOptions.Duplicate:
                        EBCalcName.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                        toolTip1.SetToolTip(EBCalcName, "Name already exists.");
                        break;
                }
                #endregion
                if (EBCalcName.Tag == null)
                {
                    EBCalcName.Tag = uiCalcID;
                }
                else
                {
                    // ReSharper disable once UnusedVariable
                    uint i = (uint)EBCalcName.Tag;
                }
                // The flag has to be set before the text is assigned, because the assignment fires
                // EBCalcName_TextChanged at once and that handler reads the flag.
                m_bCalcNameIsChangedByNewCalc = true;
                EBCalcName.Tag = uiCalcID;
                EBCalcName.Text = sCalcname;
                // The caller sends the literal text "NaN" for a missing factor. The box is then
                // blanked and highlighted. Blanking also fires EBCalcFactor_TextChanged, where an
                // empty text fails to parse and becomes NaN again.
                if (sCalcfactor == "NaN")
                {
                    EBCalcFactor.Text = "";
                    EBCalcFactor.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                    toolTip1.SetToolTip(EBCalcFactor, "There is no factor value here.");

                }
                else
                {
                    EBCalcFactor.Text = sCalcfactor;
                    EBCalcFactor.BackColor = System.Drawing.Color.White;
                    toolTip1.SetToolTip(EBCalcFactor, "Factor value of the calculation");

                }
                // Both boxes are enabled here because SetToStandardState disabled them;
                // EnableRequiredControls enables only the factor box.
                EBCalcName.Enabled = true;
                EBCalcFactor.Enabled = true;
            }
            else
            {
                // The cursor is reset before the message box; the name and factor boxes keep their
                // previous state.
                ProofCalcDetailsCursor();
                ErrorInfoHandler.Show("m_NewCalculation is null", "ShowCalcnameAndCalcfactor");
            }
        }

        /// <summary>
        /// Colours one formula entry box. Empty text gets the highlight colour. A Tag equal to the
        /// working calculation's own ID (a calculation used as its own input) also gets the
        /// highlight colour. Anything else is white. The Tag of a non-empty box must hold a uint,
        /// as SetEntriesInControls and SaveInputParameters store it, or the unboxing cast fails.
        /// </summary>
        private void TestOfInvalidParameter
            (TextBox MyTextBox)
        {
            if (MyTextBox.Text == "")
            {
                MyTextBox.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
            }
            else
            {
                if ((m_NewCalculation != null) && (((uint)MyTextBox.Tag) == m_NewCalculation.ID))
                {
                    // circular definition
                    MyTextBox.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                }
                else
                {
                    MyTextBox.BackColor = System.Drawing.Color.White;
                }
            }
        }
        /// <summary>
        /// Rechecks the first iInputCounts entry boxes in order; for example 3 checks entries 1 to
        /// 3. Values outside 1 to 6 change nothing.
        /// </summary>
        public void SetInputTextboxesBackgroundColor(int iInputCounts)
        {
            switch (iInputCounts)
            {
                case 1:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        break;
                    }
                case 2:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        TestOfInvalidParameter(EBCalcFormulaEntry2);
                        break;
                    }
                case 3:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        TestOfInvalidParameter(EBCalcFormulaEntry2);
                        TestOfInvalidParameter(EBCalcFormulaEntry3);
                        break;
                    }
                case 4:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        TestOfInvalidParameter(EBCalcFormulaEntry2);
                        TestOfInvalidParameter(EBCalcFormulaEntry3);
                        TestOfInvalidParameter(EBCalcFormulaEntry4);
                        break;
                    }
                case 5:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        TestOfInvalidParameter(EBCalcFormulaEntry2);
                        TestOfInvalidParameter(EBCalcFormulaEntry3);
                        TestOfInvalidParameter(EBCalcFormulaEntry4);
                        TestOfInvalidParameter(EBCalcFormulaEntry5);
                        break;
                    }
                case 6:
                    {
                        TestOfInvalidParameter(EBCalcFormulaEntry1);
                        TestOfInvalidParameter(EBCalcFormulaEntry2);
                        TestOfInvalidParameter(EBCalcFormulaEntry3);
                        TestOfInvalidParameter(EBCalcFormulaEntry4);
                        TestOfInvalidParameter(EBCalcFormulaEntry5);
                        TestOfInvalidParameter(EBCalcFormulaEntry6);
                        break;
                    }
            }
        }
        /// <summary>
        /// Hides the input rows and headers, clears the presenter's duplicate-measurement flag and
        /// resets the name box colour. The archive checkbox is shown here, so callers that want it
        /// hidden must hide it afterwards.
        /// </summary>
        public void SetControlsOnUnvisible()
        {
            SetInputControlsOnUnvisible();
            LInputMeasurements.Visible = false;
            LFormulaDescription.Visible = false;
            CheckboxCalculationArchive.Visible = true;
            _presenter.bDuplicateCalculatedMeasurement = false;
            EBCalcName.BackColor = System.Drawing.Color.White;
        }
        /// <summary>
        /// Clears as well as hides each label and entry. The LInput label texts are the unit labels
        /// that ValidateInput and SaveInputParameters compare drops against, so clearing them
        /// resets that check for a new formula.
        /// </summary>
        public void SetInputControlsOnUnvisible()
        {
            LFormulaDescription.Visible = false;
            LFormulaDescription.Text = "";

            LInput1.Visible = false;
            LInput1.Text = "";

            LInput2.Visible = false;
            LInput2.Text = "";

            LInput3.Visible = false;
            LInput3.Text = "";

            LInput4.Visible = false;
            LInput4.Text = "";

            LInput5.Visible = false;
            LInput5.Text = "";

            LInput6.Visible = false;
            LInput6.Text = "";

            EBCalcFormulaEntry1.Visible = false;
            EBCalcFormulaEntry1.Text = "";

            EBCalcFormulaEntry2.Visible = false;
            EBCalcFormulaEntry2.Text = "";

            EBCalcFormulaEntry3.Visible = false;
            EBCalcFormulaEntry3.Text = "";

            EBCalcFormulaEntry4.Visible = false;
            EBCalcFormulaEntry4.Text = "";

            EBCalcFormulaEntry5.Visible = false;
            EBCalcFormulaEntry5.Text = "";

            EBCalcFormulaEntry6.Visible = false;
            EBCalcFormulaEntry6.Text = "";
        }
        /// <summary>
        /// Disables editing and records in m_bInputFiledsEnable which entry boxes were visible at
        /// that moment. All six slots are reset first, so a box hidden now stays disabled after
        /// EnableInputFields.
        /// </summary>
        private void DisableInputFields()
        {
            EBCalcFactor.Enabled = false;
            CBCalculationFormula.Enabled = false;
            CheckboxCalculationArchive.Enabled = false;
            for (int i = 0; i < 6; i++)
            {
                m_bInputFiledsEnable[i] = false;
            }
            if (EBCalcFormulaEntry1.Visible)
            {
                EBCalcFormulaEntry1.Enabled = false;
                m_bInputFiledsEnable[0] = true;
            }
            if (EBCalcFormulaEntry2.Visible)
            {
                EBCalcFormulaEntry2.Enabled = false;
                m_bInputFiledsEnable[1] = true;
            }
            if (EBCalcFormulaEntry3.Visible)
            {
                EBCalcFormulaEntry3.Enabled = false;
                m_bInputFiledsEnable[2] = true;
            }
            if (EBCalcFormulaEntry4.Visible)
            {
                EBCalcFormulaEntry4.Enabled = false;
                m_bInputFiledsEnable[3] = true;
            }
            if (EBCalcFormulaEntry5.Visible)
            {
                EBCalcFormulaEntry5.Enabled = false;
                m_bInputFiledsEnable[4] = true;
            }
            if (EBCalcFormulaEntry6.Visible)
            {
                EBCalcFormulaEntry6.Enabled = false;
                m_bInputFiledsEnable[5] = true;
            }
        }

        /// <summary>
        /// Enables the factor, formula and archive controls unconditionally and the entry boxes
        /// only where DisableInputFields recorded them as visible.
        /// </summary>
        private void EnableInputFields()
        {
            EBCalcFactor.Enabled = true;
            CBCalculationFormula.Enabled = true;
            CheckboxCalculationArchive.Enabled = true;

            if (m_bInputFiledsEnable[0])
            {
                EBCalcFormulaEntry1.Enabled = true;
            }
            if (m_bInputFiledsEnable[1])
            {
                EBCalcFormulaEntry2.Enabled = true;
            }
            if (m_bInputFiledsEnable[2])
            {
                EBCalcFormulaEntry3.Enabled = true;
            }
            if (m_bInputFiledsEnable[3])
            {
                EBCalcFormulaEntry4.Enabled = true;
            }
            if (m_bInputFiledsEnable[4])
            {
                EBCalcFormulaEntry5.Enabled = true;
            }
            if (m_bInputFiledsEnable[5])
            {
                EBCalcFormulaEntry6.Enabled = true;
            }
        }

        /// <summary>
        /// Reports whether the calculation involves a voltage or current. It scans RefID indexes 0
        /// through NoRefIDs, which is the input count minus one, so NoRefIDs 2 checks three slots
        /// and NoRefIDs -1 checks none. Empty slots (0) are skipped. The first input whose
        /// presenter unit string is "V" or "A" decides sTypeAsString.
        /// </summary>
        private bool SearchIfCalcualtionHasAnPhasorParameter
            (Calculation MyCalculation, out string sTypeAsString)
        {
            // shows typestring of the first correct element
            bool bReturn = false;
            sTypeAsString = "";
            string sType = "";
            short shUnitTypeId = 0;

            for (int i = 0; i < MyCalculation.NoRefIDs + 1; i++)
            {
                if (MyCalculation.RefID[i] != 0)
                {
                    sType = _presenter.GetUnitTypeByDeviceIDAsString(MyCalculation.RefID[i], out shUnitTypeId);
                    if ((sType == "V") || (sType == "A"))
                    {
                        sTypeAsString = sType;
                        bReturn = true;
                        break;
                    }
                }
            }

            // With no matching input, the calculation's own reference unit decides; other units
            // leave the result false and the string empty.
            if (bReturn == false)
            {
                switch (MyCalculation.RefUnitTypeId)
                {
                    case (int)Unittype.Unit.Ampere:
                        sTypeAsString = "A";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.Voltage:
                        sTypeAsString = "V";
                        bReturn = true;
                        break;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Same scan as the phasor search but for the analog unit strings W, VAr, VA, Degree, Hz
        /// and Hz/s; the first match wins, and otherwise RefUnitTypeId is mapped to the same
        /// strings.
        /// </summary>
        private bool SearchIfCalcualtionHasAnAnalogParameter
            (Calculation MyCalculation, out string sTypeAsString)
        {
            // show typestring of the first correct element
            bool bReturn = false;
            sTypeAsString = "";
            string sType = "";
            short shUnitTypeId = 0;

            for (int i = 0; i < MyCalculation.NoRefIDs + 1; i++)
            {
                if (MyCalculation.RefID[i] != 0)
                {
                    sType = _presenter.GetUnitTypeByDeviceIDAsString(MyCalculation.RefID[i], out shUnitTypeId);
                    if ((sType == "W") || (sType == "VAr") || (sType == "VA") || (sType == "Degree") || (sType == "Hz") || (sType == "Hz/s"))
                    {
                        sTypeAsString = sType;
                        bReturn = true;
                        break;
                    }
                }
            }
            if (bReturn == false)
            {
                switch (MyCalculation.RefUnitTypeId)
                {
                    case (int)Unittype.Unit.Watt:
                        sTypeAsString = "W";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.Var:
                        sTypeAsString = "VAr";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.Va:
                        sTypeAsString = "VA";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.Degree:
                        sTypeAsString = "Degree";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.Hertz:
                        sTypeAsString = "Hz";
                        bReturn = true;
                        break;
                    case (int)Unittype.Unit.FrequencyChange:
                        sTypeAsString = "Hz/s";
                        bReturn = true;
                        break;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Turns an expected input unit code into the label text shown left of an entry box.
        /// ValidateInput and SaveInputParameters later compare drops against this text. Codes above
        /// 100 have 100 subtracted first, so a code of 103 is looked up as 3. Codes with no case
        /// give an empty label.
        /// </summary>
        private string GetUnitAsString(Calculation MyCalculation, short iType1, int Index)
        {
            string sType1 = "";
            if (iType1 > 100)
            {
                iType1 = (short)(iType1 - 100);
            }

            switch (iType1)
            {
                // A user-defined unit is not fixed, so the presenter supplies the parameter text
                // for this input position of the calculation's function.
                case (int)Unittype.Unit.UserDefinedType:
                    sType1 = _presenter.GetFuncParameterAsString(MyCalculation.RefFunctionID, Index);
                    break;
                case (int)Unittype.Unit.Ampere:      //Current
                    sType1 = "A";
                    break;
                case (int)Unittype.Unit.Voltage:    //Voltage
                    sType1 = "V";
                    break;
                case (int)Unittype.Unit.Watt:        // wattage
                    sType1 = "W";
                    break;
                case (int)Unittype.Unit.Var:         // reactive power
                    sType1 = "VAr";
                    break;
                case (int)Unittype.Unit.Va:          // operating power
                    sType1 = "VA";
                    break;
                case (int)Unittype.Unit.Degree:      // Angle
                    sType1 = "Degree";
                    break;
                case (int)Unittype.Unit.Hertz:       // Frequency
                    sType1 = "Hz";
                    break;
                case (int)Unittype.Unit.FrequencyChange:     // Frequency change
                    sType1 = "Hz/s";
                    break;
                case (int)Unittype.Unit.Percent:     // Prozent
                    // A single space, which equals neither "Analog" nor "Phasor", so a percent row
                    // never takes the generic branch in SaveInputParameters.
                    sType1 = " ";
                    break;
                case (int)Unittype.Unit.Analog:      // eigentlich Zahlenformat
                    sType1 = "Analog";           // allerdings mit maximal 2 Dezimalstellen
                    break;
                case (int)Unittype.Unit.Phasor:       // Zeigergröße  
                    sType1 = "Phasor";
                    break;
            }
            return sType1;
        }

        /// <summary>
        /// Returns the background colour for one entry box and sets its tooltip. shUnitTypeID is
        /// the unit of the measurement in the slot, iType0 the unit the formula expects and RefID
        /// the slot content. An expected code above 100 is reported as a circular reference before
        /// anything else. Otherwise the box is white only when a unit exists, matches the expected
        /// one and the slot is not 0. For example, unit 5, expected 5 and RefID 42 give white,
        /// while an expected 6 gives the invalid-unit tooltip.
        /// </summary>
        public Color ProveEntryOnErrors
            (TextBox EBCalcFormulaEntry, short shUnitTypeID, short iType0, uint RefID)
        {
            Color tExitColor = Color.White;

            if (iType0 > 100) // If iType0 >100 than it is a circular reference.
            {
                tExitColor = Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                toolTip1.SetToolTip(EBCalcFormulaEntry, "This is a circular reference to calculation " + 
                    "'" + EBCalcFormulaEntry.Text + "'");
            }
            else
            {
                // The tooltip checks follow this order: no unit at all, then a unit mismatch, then
                // an empty slot. So an empty slot whose unit is also 0 is reported by the first
                // check, with a message that depends on whether the box shows text.
                if (shUnitTypeID == 0 || shUnitTypeID != iType0 || RefID == 0)
                {  // if there is no unit type at all
                    if (shUnitTypeID == 0)
                    {
                        if (EBCalcFormulaEntry.Text == "")
                        {
                            toolTip1.SetToolTip(EBCalcFormulaEntry, "There is no input parameter here.");
                        }
                        else
                        {
                            toolTip1.SetToolTip(EBCalcFormulaEntry, "Unit type of input parameter is not valid.");
                        }
                    }
                    else if (shUnitTypeID != iType0)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "Unit type of input parameter is not valid.");
                    }
                    else if (RefID == 0)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "There is no input parameter here.");
                    }
                    tExitColor = Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                }
                else
                {
                    // The valid tooltip names the row position; the sixth entry gets no tooltip
                    // here and keeps whatever it had.
                    if (EBCalcFormulaEntry == EBCalcFormulaEntry1)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "First parameter of the formula");
                    }
                    else if (EBCalcFormulaEntry == EBCalcFormulaEntry2)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "Second parameter of the formula");
                    }
                    else if (EBCalcFormulaEntry == EBCalcFormulaEntry3)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "Third parameter of the formula");
                    }
                    else if (EBCalcFormulaEntry == EBCalcFormulaEntry4)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "Fourth parameter of the formula");
                    }
                    else if (EBCalcFormulaEntry == EBCalcFormulaEntry5)
                    {
                        toolTip1.SetToolTip(EBCalcFormulaEntry, "Fifth parameter of the formula");
                    }
                    tExitColor = Color.White;
                }
            }
            return tExitColor;
        }
        /// <summary>
        /// Classifies a unit code as "Phasor" (current or voltage), "Analog" or empty, for use as
        /// an input label's Tag. The analog test is a numeric range from Watt to FrequencyChange,
        /// so any enum member placed between those two values would count as analog too.
        /// </summary>
        private string GetUnitTypeAsString(short MyUnittype)
        {
            string sType = "";
            if ((MyUnittype == (int)Unittype.Unit.Ampere) || (MyUnittype == (int)Unittype.Unit.Voltage))
            {
                sType = "Phasor";
            }
            else if ((MyUnittype >= (int)Unittype.Unit.Watt) && (MyUnittype <= (int)Unittype.Unit.FrequencyChange))
            {
                sType = "Analog";
            }
            else
            {
                sType = "";
            }
            return sType;
        }
        /// <summary>
        /// this function draws the description and the formula parameters with its unit value
        /// </summary>
        /// <param name="index">index of the label with the attached unit type</param>
        /// <param name="sText">the name of the measurement or the name of the device </param>
        /// <param name="sType">the name of the or type of the desire </param>
        /// <param name="sName">the alias of the device </param>
        /// <param name="uiMeasurementID">the ID of the measurement</param>
        /// <param name="MyFunc">the actual selected </param>
        /// <param name="MyCalculation">the actual calculation</param>
        public void SetEntriesInControls
            (int index, string sText, string sType, string sName, uint uiMeasurementID, Func MyFunc, Calculation MyCalculation)
        {
            // Does nothing without a calculation. Without a function it only shows the description
            // and input headers. Otherwise it fills row index (0 to 5) with the expected unit
            // label, the measurement name and ID, and colours the box through ProveEntryOnErrors.
            if (MyCalculation != null)
            {
                short iType0 = 0;
                short iType1 = 0;
                short iType2 = 0;
                short iType3 = 0;
                short iType4 = 0;
                short iType5 = 0;
                short shUnitTypeId = 0;
                Color tExitColor = Color.White;
                if (!LFormulaDescription.Visible)
                {
                    LFormulaDescription.Visible = true;
                }
                if (!LInputMeasurements.Visible)
                {
                    LInputMeasurements.Visible = true;
                }
                if (MyFunc != null)
                {
                    // The presenter returns the expected unit of all six inputs on every call,
                    // though only the one for this row is used.
                    _presenter.OnGetCalculationInputUnitType
                        (MyCalculation, out iType0, out iType1, out iType2, out iType3, out iType4, out iType5);

                    // An empty slot leaves shUnitTypeId at 0, which ProveEntryOnErrors reports as
                    // a missing input.
                    if (MyCalculation.RefID[index] != 0)
                    {
                        _presenter.GetUnitTypeByDeviceIDAsString(MyCalculation.RefID[index], out shUnitTypeId);
                    }

                    // Every case does the same work for its own row: Tag gets the Phasor/Analog
                    // class, Text the unit label used by drag validation, and the entry box gets
                    // the name, the ID in its Tag and the colour.
                    switch (index)
                    {
                        case 0:
                            {
                                EBCalcFormulaEntry1.Visible = true;
                                LInput1.Visible = true;
                                LInput1.Tag = GetUnitTypeAsString(iType0);
                                LInput1.Text = GetUnitAsString(MyCalculation, iType0, 0);
                                EBCalcFormulaEntry1.Text = sText;
                                EBCalcFormulaEntry1.Tag = uiMeasurementID;
                                tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry1, shUnitTypeId, iType0, MyCalculation.RefID[index]);
                                EBCalcFormulaEntry1.BackColor = tExitColor;
                                break;
                            }
                        case 1:
                            {
                                EBCalcFormulaEntry2.Visible = true;
                                LInput2.Visible = true;
                                LInput2.Tag = GetUnitTypeAsString(iType1);
                                LInput2.Text = GetUnitAsString(MyCalculation, iType1, 1);
                                EBCalcFormulaEntry2.Text = sText;
                                EBCalcFormulaEntry2.Tag = uiMeasurementID;
                                tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry2, shUnitTypeId, iType1, MyCalculation.RefID[index]);
                                EBCalcFormulaEntry2.BackColor = tExitColor;
                                break;
                            }
                        case 2:
                            {
                                EBCalcFormulaEntry3.Visible = true;
                                LInput3.Visible = true;
                                LInput3.Tag = GetUnitTypeAsString(iType2);
                                LInput3.Text = GetUnitAsString(MyCalculation, iType2, 2);
                                EBCalcFormulaEntry3.Text = sText;
                                EBCalcFormulaEntry3.Tag = uiMeasurementID;
                                tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry3, shUnitTypeId, iType2, MyCalculation.RefID[index]);
                                EBCalcFormulaEntry3.BackColor = tExitColor;

                            }
                            break;
                        case 3:
                            {
                                EBCalcFormulaEntry4.Visible = true;
                                LInput4.Visible = true;
                                LInput4.Tag = GetUnitTypeAsString(iType3);
                                LInput4.Text = GetUnitAsString(MyCalculation, iType3, 3);
                                EBCalcFormulaEntry4.Text = sText;
                                EBCalcFormulaEntry4.Tag = uiMeasurementID;
                                tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry4, shUnitTypeId, iType3, MyCalculation.RefID[index]);
                                EBCalcFormulaEntry4.BackColor = tExitColor;
                            }
                            break;
                        case 4:
                            {
                                EBCalcFormulaEntry5.Visible = true;
                                LInput5.Visible = true;
                                LInput5.Tag = GetUnitTypeAsString(iType4);
                                LInput5.Text = GetUnitAsString(MyCalculation, iType4, 4);
                                EBCalcFormulaEntry5.Text = sText;
                                EBCalcFormulaEntry5.Tag = uiMeasurementID;
                                tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry5, shUnitTypeId, iType4, MyCalculation.RefID[index]);
                                EBCalcFormulaEntry5.BackColor = tExitColor;
                            }
                            break;
                        case 5:
                            EBCalcFormulaEntry6.Visible = true;
                            LInput6.Visible = true;
                            LInput6.Tag = GetUnitTypeAsString(iType5);
                            LInput6.Text = GetUnitAsString(MyCalculation, iType5, 5);
                            EBCalcFormulaEntry6.Text = sText;
                            EBCalcFormulaEntry6.Tag = uiMeasurementID;
                            tExitColor = ProveEntryOnErrors(EBCalcFormulaEntry6, shUnitTypeId, iType5, MyCalculation.RefID[index]);
                            EBCalcFormulaEntry6.BackColor = tExitColor;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the formula list with " Undefined" first. That literal, with its leading space,
        /// is also compared in ShowFormulaDetails and CBCalculationFormula_SelectedIndexChanged, so
        /// the three must stay identical. iNoFuncs must not exceed the length of Funcs.
        /// </summary>
        public void FillCBFunctionNames(Func[] Funcs, int iNoFuncs)
        {
            // fills all calc functions with latter name order
            // on the first indexpossition a empty function place will be draw
            CBCalculationFormula.Items.Clear();
            CBCalculationFormula.Items.Add(" Undefined");
            for (int i = 0; i < iNoFuncs; i++)
            {
                if (Funcs[i].FunctionID < 22)       // min/max averge max no printing and min no printing function are not allowed to add as calculation types 
                {
                    CBCalculationFormula.Items.Add(Funcs[i].Description);
                }
            }
        }
        /// <summary>
        /// Selects the function's description in the combo box (or " Undefined" for null) and shows
        /// its formula text. Changing the selection can raise SelectedIndexChanged, which reloads
        /// m_NewCalculation from the presenter.
        /// </summary>
        public void ShowFormulaDetails(Func MyFunction)
        {
            // funtion gets the actual function
            UnitTypes MyUnittype = new UnitTypes();
            if (MyFunction == null)
            {
                CBCalculationFormula.SelectedItem = " Undefined";
                LFormulaDescription.Text = "";
            }
            else
            {
                CBCalculationFormula.SelectedItem = MyFunction.Description;
                string sUnit = MyUnittype.GetUnit(MyFunction.RefUnitTypeID);
                // A function whose reference unit has no text is reported, and the description
                // label keeps its previous text.
                if (sUnit == "")
                {
                    ProofCalcDetailsCursor();
                    ErrorInfoHandler.Show("The RefUnitTypeID of the Function " + MyFunction.Description + " is not valid !", "Unit type doesn't exist");
                    return;
                }
                LFormulaDescription.Text = MyFunction.Formula;
            }
        }
        /// <summary>
        /// Shows the editing controls and enables the formula and factor fields; the name box and
        /// archive checkbox are enabled separately, by ShowCalcnameAndCalcfactor and
        /// EnableArchiveCheckbox.
        /// </summary>
        public void EnableRequiredControls()
        {
            LCalcName.Visible = true;
            LEqualSign.Visible = true;
            LCalcFactor.Visible = true;
            LMultipicate.Visible = true;
            LFormula.Visible = true;
            EBCalcName.Visible = true;
            EBCalcFactor.Visible = true;
            CBCalculationFormula.Visible = true;
            LFormulaDescription.Visible = true;

            CBCalculationFormula.Enabled = true;
            EBCalcFactor.Enabled = true;
        }       
        public void EnableArchiveCheckbox()
        {
            CheckboxCalculationArchive.Enabled = true;
        }

        /// <summary>
        /// Derives the working calculation's type from the function's output type: every phasor
        /// variant gives CalculatedPhasor, and Analog and AnlogByPhasor give CalculatedAnalog.
        /// Other output types leave Type as it was. m_NewCalculation must already be loaded.
        /// </summary>
        public void ShowFormulaName(Func MyFunction)
        {
            switch (MyFunction.OutType)
            {
                case Func.EInOutType.Analog:
                    m_NewCalculation.Type = Calculation.CTypes.CalculatedAnalog;
                    break;
                case Func.EInOutType.CPhasor:
                case Func.EInOutType.Phasor:
                case Func.EInOutType.VPhasor :
                    m_NewCalculation.Type = Calculation.CTypes.CalculatedPhasor;
                    break;
                case Func.EInOutType.AnlogByPhasor:
                    m_NewCalculation.Type = Calculation.CTypes.CalculatedAnalog;
                    break;
            }
            LFormulaDescription.Text = MyFunction.Formula;
        }

        #endregion

        #region Own functions 
        /// <summary>
        /// Makes the next factor text change (typically one caused by loading another calculation)
        /// not count as a user edit.
        /// </summary>
        public void SetTreeViewTitleIsChanged()
        {
            m_bTreeViewTitleIsChanged = true;
        }
        #region event hadling on TextChanged Events of the various edit boxes
        /// <summary>
        /// eventsmanagement of factor edit box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EBCalcFactor_TextChanged(object sender, EventArgs e)
        {
            // Parses the factor with en-US rules and NumberStyles.Float, so "1.5" gives 1.5 while
            // "1,5" fails and is stored as NaN with a highlighted box. It runs only for a non-root
            // node and when no tree view title change is pending. The result is pushed into the
            // presenter's calculation array and tree view at once, while the factor flag defers
            // the full commit to UpdateCalculationArray.
            double Value = 0;
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US", true);
            Calculation MyCalculation;
            Calculation mySelectedCalculation = HCloner.DeepCopy(_presenter.GetActuallCalculation());
            if (mySelectedCalculation != null && m_bTreeViewTitleIsChanged == false)
            {
                if (_presenter.IsSelectedNodeRoot() == false)
                {
                    MyCalculation = HCloner.DeepCopy(mySelectedCalculation);

                    if (double.TryParse(EBCalcFactor.Text, System.Globalization.NumberStyles.Float, culture, out Value))
                    {
                        EBCalcFactor.BackColor = System.Drawing.Color.White;
                        toolTip1.SetToolTip(EBCalcFactor, "Factor value of the calculation");
                        MyCalculation.Factor = Value;
                        // A parsed value only flags a change when it differs from the stored
                        // factor; an unparsable text always flags one.
                        if (mySelectedCalculation.Factor != MyCalculation.Factor)
                        {
                            mySelectedCalculation.Factor = MyCalculation.Factor;
                            m_bFactorIsChanged = true;
                        }
                    }
                    else
                    {
                        MyCalculation.Factor = double.NaN;
                        mySelectedCalculation.Factor = MyCalculation.Factor;
                        m_bFactorIsChanged = true;
                        EBCalcFactor.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                        toolTip1.SetToolTip(EBCalcFactor, "Factor value is not valid.");
                    }
                    // The edited calculation becomes the working calculation, so the pending
                    // factor commit uses it.
                    m_NewCalculation = HCloner.DeepCopy(mySelectedCalculation);
                    _presenter.UpdateCalculationInCalculationArray(m_NewCalculation);
                    _presenter.UpdateCalculationInTreeview(m_NewCalculation);
                }
            }
            // Cleared on every path, so the title-change suppression covers a single text change.
            m_bTreeViewTitleIsChanged = false;
        }
        /// <summary>
        /// Reloads the working calculation from the presenter, so uncommitted edits held only in
        /// m_NewCalculation are replaced. " Undefined" resets the unit and type, sets NoRefIDs to
        /// -1 so the loops from 0 to NoRefIDs run zero times, and empties all six RefID slots. The
        /// presenter then rearranges the view for the chosen formula, and the formula flag is
        /// raised for the next commit.
        /// </summary>
        private void CBCalculationFormula_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CBCalculationFormula.SelectedIndex < 0)
                return; // mono raises SelectedIndexChanged when Items.Clear() drops the selection, .NET does not
            string sSelectedText = (string)CBCalculationFormula.SelectedItem;
            m_DescriptionOfSelectedFunction = sSelectedText;
            m_NewCalculation = HCloner.DeepCopy(_presenter.GetActuallCalculation());
            if (m_DescriptionOfSelectedFunction == " Undefined")
            {
                m_NewCalculation.RefUnitTypeId = (int)Unittype.Unit.Undefined;
                m_NewCalculation.Type = Calculation.CTypes.Undefined;
                m_NewCalculation.NoRefIDs = -1;
                for (int i = 0; i < 6; i++)
                {
                    m_NewCalculation.RefID[i] = 0;
                }
                CBCalculationFormula.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                toolTip1.SetToolTip(CBCalculationFormula, "Formula is not defined.");
                LInputMeasurements.Visible = false;
            }
            else
            {
                CBCalculationFormula.BackColor = System.Drawing.Color.White;
                toolTip1.SetToolTip(CBCalculationFormula, "Formula of the calculation.");
                LInputMeasurements.Visible = true;
            }
            _presenter.AdjustViewOnSelectedFormula(sSelectedText, m_NewCalculation);
            m_bFunctionIsChanged = true;
        }
        /// <summary>
        /// Fires on every keystroke and on each programmatic Text assignment, so validation and
        /// flagging run for both.
        /// </summary>
        private void EBCalcName_TextChanged(object sender, EventArgs e)
        {
            ProveOfDuplicateCalculationName();
        }

        /// <summary>
        /// Revalidates the current name and hides the archive checkbox for a calculation shown in
        /// the duplicate state.
        /// </summary>
        public void SetCalculatedObjectOnDuplicateState()
        {
            ProveOfDuplicateCalculationName();
            CheckboxCalculationArchive.Visible = false;
        }
        /// <summary>
        /// Reloads the working calculation, then checks EBCalcName.Text on the object returned by
        /// HCloner.DeepCopy. Nothing is checked while the name box is disabled. An invalid or
        /// duplicate name is still written into m_NewCalculation but coloured, and a valid one is
        /// also remembered in m_sNewCalcName. Without a calculation only an error is shown.
        /// </summary>
        private void ProveOfDuplicateCalculationName()
        {
            m_NewCalculation = HCloner.DeepCopy(_presenter.GetActuallCalculation());
            if (m_NewCalculation != null)
            {
                Calculation newCalculation = HCloner.DeepCopy(m_NewCalculation);
                newCalculation.Name = EBCalcName.Text;

                if (EBCalcName.Enabled)
                {
                    if (EBCalcName.Text != "")
                    {   // test if calculation name is valid
                        switch (_presenter.CheckOnValidName(newCalculation))
                        {
                            case ProjectModule.Types.CheckNameOptions.Valid:
                                m_sNewCalcName = EBCalcName.Text;
                                EBCalcName.BackColor = System.Drawing.Color.White;
                                m_NewCalculation.Name = m_sNewCalcName;
                                m_bCalcNameIsChanged = true;
                                if (m_bCalcNameIsChangedByNewCalc == false)
                                {
                                    m_bCalcNameIsChanged = true;
                                }
                                break;
                            case ProjectModule.Types.CheckNameOptions.InValid:
                                // It was not possible to set the name on this. Because of there is a check in the event handling of the 
                                // change event from the textbox.
                                m_NewCalculation.Name = newCalculation.Name;
                                EBCalcName.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                                if (m_bCalcNameIsChangedByNewCalc == false)
                                {
                                    m_bCalcNameIsChanged = true;
                                }
                                break;
                            case ProjectModule.Types.CheckNameOptions.Duplicate:
                                // It was not possible to set the name on this. Because of there is a check in the event handling of the 
                                // change event from the textbox.
                                m_NewCalculation.Name = newCalculation.Name;
                                EBCalcName.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                                if (m_bCalcNameIsChangedByNewCalc == false)
                                {
                                    m_bCalcNameIsChanged = true;
                                }
                                break;
                        }
                    }
                    else
                    {
                        m_NewCalculation.Name = "";                           // this state is allowed to set a default name on it
                        EBCalcName.BackColor = System.Drawing.Color.FromArgb(_presenter.MyRValue, _presenter.MyGValue, _presenter.MyBValue);
                        toolTip1.SetToolTip(EBCalcName, "Please enter a name.");
                        // An empty name stays pending; the name branch of UpdateCalculationArray
                        // replaces it with a name generated from the calculation ID.
                        m_bCalcNameIsChanged = true;

                    }
                }
            }
            else
            {
                ProofCalcDetailsCursor();
                ErrorInfoHandler.Show("The actual calculation is not initialized.", "ProveOfDuplicateCalculationName");
            }
            // Cleared on every path, so only the single text assignment made by
            // ShowCalcnameAndCalcfactor is treated specially.
            m_bCalcNameIsChangedByNewCalc = false;
        }

        #endregion
        #region common

        /// <summary>
        /// common functon between differen view elements+
        /// this function set the calc function if there is a change on the function or function input parameters
        /// </summary>
        /// <param name="bState">it is important if there was a change in combobox</param>
        /// <param name="MyFunction">this function will be set on calculation</param>
        /// <param name="bTakeOldParameters">takes the old input parameter if true else it clears the input parameters</param>
        public void SetValueOfCalcFunctionIsChanged(bool bState, Func MyFunction, bool bTakeOldParameters)
        {
            // Reloads the working calculation and applies a function choice. A null function
            // detaches the current function, but only when one was set. Otherwise the inputs are
            // either kept or, when bTakeOldParameters is false, the first InputCount slots are
            // emptied and the function's unit is adopted. When bState is true the change is
            // committed at once.
            m_NewCalculation = HCloner.DeepCopy(_presenter.GetActuallCalculation());
            if (MyFunction == null)
            {
                if (m_NewCalculation.RefFunctionID != 0)
                {
                    m_NewCalculation.NoRefIDs = 0;
                    m_NewCalculation.RefFunctionID = 0;
                    m_NewCalculation.RefUnitTypeId = 0;
                    m_bFunctionIsChanged = bState;
                    if (m_bFunctionIsChanged)
                    {
                        // The presenter's title flag must be cleared first, because
                        // UpdateCalculationArray discards all pending flags while it is set.
                        _presenter.SetTreeviewTitelChanged(false);
                        UpdateCalculationArray();
                    }
                }
            }
            else
            {
                if (bTakeOldParameters == false)
                {
                    m_NewCalculation.RefUnitTypeId = MyFunction.RefUnitTypeID;
                    for (int i = 0; i < MyFunction.InputCount; i++)
                    {
                        m_NewCalculation.RefID[i] = 0;
                    }
                }
                else
                {
                    // Keeping old parameters keeps the calculation's unit too, unless the function
                    // defines its own nonzero unit.
                    if (MyFunction.RefUnitTypeID != 0)
                    {
                        m_NewCalculation.RefUnitTypeId = MyFunction.RefUnitTypeID;
                    }
                }
                m_NewCalculation.RefFunctionID = (short)MyFunction.FunctionID;
                // NoRefIDs holds the highest used input index, so a function with 3 inputs gives 3
                // minus 1 = 2, matching the loops that run from 0 through NoRefIDs.
                m_NewCalculation.NoRefIDs = (short)MyFunction.InputCount;
                m_NewCalculation.NoRefIDs--;
                m_bFunctionIsChanged = bState;
                // With bState true and the title flag cleared above, UpdateCalculationArray takes
                // its formula branch and commits with UPDATE_CALCULATION.
                if (m_bFunctionIsChanged)
                {
                    _presenter.SetTreeviewTitelChanged(false);
                    UpdateCalculationArray();
                }
            }
        }
        #endregion
        #region Dragdrop events of the various edit calcformula input-edit-boxes
        #region save drag & drop parameters

        /// <summary>
        /// Stores a dropped list-view item in input row iParameterNumber (0 to 5), but only when
        /// its unit string ends up equal to the row's label text. For example, a "V" measurement
        /// dropped on a row labelled "Phasor" passes ValidateInput.
        /// CheckInputParametersOnInsertedMeasurement then relabels the Phasor rows to "V", so the
        /// item is stored. Dropping "V" on a row labelled "A" stores nothing.
        /// </summary>
        private void SaveInputParameters
            (object sender, DragEventArgs e, int iParameterNumber)
        {
            ListView.SelectedListViewItemCollection ItemCollection =
                (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            // The ternary guards the index access, because the null check on ItemCollection only
            // follows below.
            ProjectModule.Types.ListViewItemTagData DraggedItem = ItemCollection == null ? null :
                (ProjectModule.Types.ListViewItemTagData)ItemCollection[0].Tag;
            UnitTypes myUnitTypes = new UnitTypes();
            string sUnitTypeOfSelectedDevice = "";
            string MeasurementName = "";
            string sParameterType = "";
            short shUnitTypeId = 0;
            if (ItemCollection == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            else
            {
                sUnitTypeOfSelectedDevice = _presenter.GetUnitTypeByDeviceIDAsString(DraggedItem.MeasurementId, out shUnitTypeId);
                switch (iParameterNumber)
                {
                    case 0:
                        sParameterType = LInput1.Text;
                        break;
                    case 1:
                        sParameterType = LInput2.Text;
                        break;
                    case 2:
                        sParameterType = LInput3.Text;
                        break;
                    case 3:
                        sParameterType = LInput4.Text;
                        break;
                    case 4:
                        sParameterType = LInput5.Text;
                        break;
                    case 5:
                        sParameterType = LInput6.Text;
                        break;
                }

                // The && order matters: CheckInputParametersOnInsertedMeasurement relabels rows
                // and may set the unit type, so it runs only after the generic label and
                // ValidateInput have both passed.
                if ((sParameterType == "Analog" || sParameterType == "Phasor")
                    && ValidateInput(sParameterType, e, iParameterNumber + 1)
                    && CheckInputParametersOnInsertedMeasurement(sUnitTypeOfSelectedDevice, shUnitTypeId, sParameterType))
                {
                    sParameterType = sUnitTypeOfSelectedDevice;
                }
                // A concrete label such as "Hz" is accepted only when the dragged unit matches it
                // exactly; the generic branch above has already replaced "Analog" or "Phasor" with
                // the dragged unit when it applied.
                if (sParameterType == sUnitTypeOfSelectedDevice)
                {
                    // save the input informations
                    m_ListViewItemTagData[iParameterNumber] = (ProjectModule.Types.ListViewItemTagData)ItemCollection[0].Tag;
                    m_NewCalculation.RefID[iParameterNumber] = (uint)m_ListViewItemTagData[iParameterNumber].MeasurementId;       // the measurement ID
                    // choose calculation name or device name
                    Measurement getMeasurement = _presenter.GetMeasurementByID(m_NewCalculation.RefID[iParameterNumber]);
                    if (getMeasurement != null)
                    {
                        MeasurementName = getMeasurement.Name;
                    }
                    else
                    {
                        Calculation getCalculation = HCloner.DeepCopy(_presenter.GetCalculationByID(m_NewCalculation.RefID[iParameterNumber]));
                        if (getCalculation != null)
                        {
                            MeasurementName = getCalculation.Name;
                        }
                        else
                        {
                            ProofCalcDetailsCursor();
                            ErrorInfoHandler.Show("It couldn't be found any Measurement or calculation with the ID:" + m_NewCalculation.RefID[iParameterNumber].ToString(),
                                                "The ID couldn't be found");
                        }
                    }
                    TextBox setToTextbox = null;
                    switch (iParameterNumber)
                    {
                        case 0:
                            setToTextbox = EBCalcFormulaEntry1;
                            break;
                        case 1:
                            setToTextbox = EBCalcFormulaEntry2;
                            break;
                        case 2:
                            setToTextbox = EBCalcFormulaEntry3;
                            break;
                        case 3:
                            setToTextbox = EBCalcFormulaEntry4;
                            break;
                        case 4:
                            setToTextbox = EBCalcFormulaEntry5;
                            break;
                        case 5:
                            setToTextbox = EBCalcFormulaEntry6;
                            break;
                    }
                    if (setToTextbox != null)
                    {
                        setToTextbox.Text = MeasurementName;
                        setToTextbox.Tag = m_NewCalculation.RefID[iParameterNumber];
                    }
                    // The tree view shows the new input at once; the presenter's stored
                    // calculation changes only when UpdateCalculationArray commits the measurement
                    // flag.
                    _presenter.UpdateCalculationInTreeview(m_NewCalculation);
                    m_bMeasurementIsChanged = true;
                }
            }
        }
        /// <summary>
        /// Decides whether a drag may go into input row iElementNr, which counts from 1 (it indexes
        /// RefID with iElementNr minus 1). The method refuses non-list-view data, the calculation
        /// itself and the measurement already in that slot. A label "Analog" accepts W, VAr, VA,
        /// Degree, Hz or Hz/s, "Phasor" accepts A or V, and any label accepts an identical unit
        /// string. m_NewCalculation must be loaded.
        /// </summary>
        private bool ValidateInput
            (string sLInputText, DragEventArgs e, int iElementNr)
        {
            short shUnitTypeId = 0;
            bool bReturn = false;
            //  get the dragged item
            UnitTypes myUnitTypes = new UnitTypes();
            ListView.SelectedListViewItemCollection ItemCollection =
                (ListView.SelectedListViewItemCollection)e.Data.GetData(typeof(ListView.SelectedListViewItemCollection));
            if (ItemCollection == null)
            {
                return false;
            }
            ProjectModule.Types.ListViewItemTagData DraggedItem =
                (ProjectModule.Types.ListViewItemTagData)ItemCollection[0].Tag;
            string sUnitTypeOfSelectedDevice = _presenter.GetUnitTypeByDeviceIDAsString(DraggedItem.MeasurementId, out shUnitTypeId);
            if (m_NewCalculation.ID == (uint)DraggedItem.MeasurementId)
            {
                return false;
            }
            if (m_NewCalculation.RefID[iElementNr - 1] == (uint)DraggedItem.MeasurementId)
            {
                return false;
            }
            // Test on left site input parameters
            if (sLInputText == "Analog")
            {
                switch (sUnitTypeOfSelectedDevice)
                {
                    case "W":
                    case "VAr":
                    case "VA":
                    case "Degree":
                    case "Hz":
                    case "Hz/s":
                        bReturn = true;
                        break;
                }
            }
            if (sLInputText == "Phasor")
            {
                switch (sUnitTypeOfSelectedDevice)
                {
                    case "A":
                    case "V":
                        bReturn = true;
                        break;
                }
            }
            // This is to test if is on the left site the same unittype as the actual dragged unit type
            if (sLInputText == sUnitTypeOfSelectedDevice)
            {
                bReturn = true;
            }
            return bReturn;
        }
        /// <summary>
        /// Fixes the calculation's reference unit from a dropped measurement when none is set yet,
        /// and marks that change so the commit uses UPDATE_CALCULATION. In every case the presenter
        /// resets the input unit types for the unit. The calculation type is then derived from the
        /// unit: undefined or percent gives Undefined, current or voltage gives phasor, and the
        /// analog units give analog. Other codes leave Type unchanged.
        /// </summary>
        public void SetUnitTypeIDInActualCalculation(short shUnitTypeId)
        {   // set unittype with the dragged measurement unittype if the unit does not already exists
            if (m_NewCalculation.RefUnitTypeId == (short)Unittype.Unit.Undefined)
            {
                m_NewCalculation.RefUnitTypeId = shUnitTypeId;
				_presenter.OnSetCalculationInputUnitTypesToDefinedUnittype(m_NewCalculation,shUnitTypeId);
                m_bMeasurementIsChanged = true;
                m_bRefUnitTypeIdChanged = true;
            }
            else
            {   // if the unittype is already chosen, this is the case if the user defined a unit
                _presenter.OnSetCalculationInputUnitTypesToDefinedUnittype(m_NewCalculation,shUnitTypeId);               
                m_bMeasurementIsChanged = true;
            }
            switch (m_NewCalculation.RefUnitTypeId)
            {
                case (int)Unittype.Unit.Undefined:
                case (int)Unittype.Unit.Percent:
                    m_NewCalculation.Type = Calculation.CTypes.Undefined;
                    break;
                case (int)Unittype.Unit.Ampere:
                case (int)Unittype.Unit.Voltage:
                    m_NewCalculation.Type = Calculation.CTypes.CalculatedPhasor;
                    break;
                case (int)Unittype.Unit.Watt:
                case (int)Unittype.Unit.Var:
                case (int)Unittype.Unit.Degree:
                case (int)Unittype.Unit.Va:
                case (int)Unittype.Unit.Hertz:
                case (int)Unittype.Unit.FrequencyChange:
                    m_NewCalculation.Type = Calculation.CTypes.CalculatedAnalog;
                    break;
            }
        }
        /// <summary>
        /// Counts the inputs declared Phasor and those declared Analog. It warns when
        /// iParameterCount differs from the phasor count, but carries on. It returns true only when
        /// those two kinds cover every input. For example, inputs Phasor, Analog and CPhasor give 1
        /// + 1 = 2 of 3, so false, because CPhasor counts as neither.
        /// </summary>
        private bool CheckOnPhasorAndAnalogParameterTypes
            (Func MyFunc, int iParameterCount)
        {
            bool bReturn = false;
            int i = 0;
            int iPhasor = 0;
            int iAnalogPhasor = 0;

            for (i = 0; i < MyFunc.InputCount; i++)
            {
                if (MyFunc.InType[i] == Func.EInOutType.Phasor)
                {
                    iPhasor++;
                }
                if (MyFunc.InType[i] == Func.EInOutType.Analog)
                {
                    iAnalogPhasor++;
                }
            }
            if (iParameterCount != iPhasor)
            {
                ErrorInfoHandler.Show("All of the input phasor parameters are not set.", "CheckOnPhasorAndAnalogParameterTypes");
            }

            iPhasor = iPhasor + iAnalogPhasor;
            if (iPhasor == MyFunc.InputCount)
            {
                bReturn = true;
            }
            return bReturn;
        }
        /// <summary>
        /// Looks up the selected function by its description and scans its first InputCount labels.
        /// Each label equal to the generic type ("Analog" or "Phasor") is rewritten to the dropped
        /// unit and counted, so the first drop fixes the unit of every row of that class. The
        /// calculation's unit is set when all labels matched, or for phasors when
        /// CheckOnPhasorAndAnalogParameterTypes passes. The method returns true if any label
        /// matched. The selected description must belong to a known function.
        /// </summary>
        private bool CheckInputParametersOnInsertedMeasurement
            (string sUnitTypeOfSelectedDevice, short shUnitTypeId, string sMeasurementType)
        {
            int iItemCount = 0;
            bool bContinue = false;
            Func MyFunction = _presenter.GetFuncFromDescription(m_DescriptionOfSelectedFunction);
            // Input counts outside 1 to 6 match no case, so nothing is relabelled and false is
            // returned.
            switch (MyFunction.InputCount)
            {
                case 1:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    // For example, a one-input function labelled "Phasor" with a dropped "A" gives
                    // count 1 = InputCount, so the unit is taken from the drop.
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
                // Cases 2 to 6 repeat case 1 over the first two to six labels; with labels
                // "Phasor" and "Analog" and a phasor drop, only the first is rewritten and
                // counted.
                case 2:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput2.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput2.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
                case 3:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput2.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput2.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput3.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput3.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
                case 4:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput2.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput2.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput3.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput3.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput4.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput4.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
                case 5:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput2.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput2.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput3.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput3.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput4.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput4.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput5.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput5.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
                case 6:
                    iItemCount = 0;
                    if (LInput1.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput1.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput2.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput2.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput3.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput3.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput4.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput4.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput5.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput5.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (LInput6.Text == sMeasurementType)
                    {
                        iItemCount++;
                        LInput6.Text = sUnitTypeOfSelectedDevice;
                        bContinue = true;
                    }
                    if (iItemCount == MyFunction.InputCount)
                    {
                        SetUnitTypeIDInActualCalculation(shUnitTypeId);
                    }
                    else
                    {
                        if (sMeasurementType == "Phasor")
                        {
                            if (CheckOnPhasorAndAnalogParameterTypes(MyFunction, iItemCount) == true)
                            {
                                SetUnitTypeIDInActualCalculation(shUnitTypeId);
                            }
                        }
                    }
                    break;
            }
            return bContinue;
        }
        #endregion
        #region dragdrop events of the several unit parameter fields

        /// <summary>
        /// Stores the drop for row 0, then paints the box white and restores its tooltip whether or
        /// not SaveInputParameters stored anything.
        /// </summary>
        private void EBCalcFormulaEntry1_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 0);
            EBCalcFormulaEntry1.BackColor = Color.White; // this is to overwrite the already colored input items
            toolTip1.SetToolTip(EBCalcFormulaEntry1, "First parameter of the formula");
        }

        /// <summary>
        /// Row numbers here count from 1. An effect of None makes WinForms refuse the drop, so the
        /// DragDrop handler runs only for items that ValidateInput accepts.
        /// </summary>
        private void EBCalcFormulaEntry1_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput1.Text, e, 1))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Same as the first row, for index 1; the tooltip is left as set elsewhere.
        /// </summary>
        private void EBCalcFormulaEntry2_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 1);
            EBCalcFormulaEntry2.BackColor = Color.White;// this is to overwrite the already colored input items
        }

        /// <summary>
        /// Validation for row 2, against the label LInput2.
        /// </summary>
        private void EBCalcFormulaEntry2_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput2.Text, e, 2))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drop handling for row index 2.
        /// </summary>
        private void EBCalcFormulaEntry3_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 2);
            EBCalcFormulaEntry3.BackColor = Color.White;                 // this is to overwrite the already colored input items
        }

        /// <summary>
        /// Validation for row 3, against the label LInput3.
        /// </summary>
        private void EBCalcFormulaEntry3_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput3.Text, e, 3))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;    
            }
        }

        /// <summary>
        /// Drop handling for row index 3.
        /// </summary>
        private void EBCalcFormulaEntry4_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 3);
            EBCalcFormulaEntry4.BackColor = Color.White;                 // this is to overwrite the already colored input items
        }

        /// <summary>
        /// Validation for row 4, against the label LInput4.
        /// </summary>
        private void EBCalcFormulaEntry4_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput4.Text, e, 4))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drop handling for row index 4.
        /// </summary>
        private void EBCalcFormulaEntry5_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 4);
            EBCalcFormulaEntry5.BackColor = Color.White; // this is to overwrite the already colored input items
        }

        /// <summary>
        /// Validation for row 5, against the label LInput5.
        /// </summary>
        private void EBCalcFormulaEntry5_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput5.Text, e, 5))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Drop handling for row index 5.
        /// </summary>
        private void EBCalcFormulaEntry6_DragDrop(object sender, DragEventArgs e)
        {
            SaveInputParameters(sender, e, 5);
            EBCalcFormulaEntry6.BackColor = Color.White;                       // this is to overwrite the already colored input items
        }

        /// <summary>
        /// Validation for row 6, against the label LInput6.
        /// </summary>
        private void EBCalcFormulaEntry6_DragEnter(object sender, DragEventArgs e)
        {
            if (ValidateInput(LInput6.Text, e, 6))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion
        #endregion
        #endregion
        #region this function checkboxCalculationArchive_CheckedChanged functions
        /// <summary>
        /// Marks an archive change only when the box differs from the working calculation, so
        /// programmatic checks that match the loaded value do not create pending work.
        /// </summary>
        private void CheckboxCalculationArchive_CheckedChanged(object sender, EventArgs e)
        {
            if (m_NewCalculation != null)
            {
                if (m_NewCalculation.Archive != CheckboxCalculationArchive.Checked)
                {
                    m_NewCalculation.Archive = CheckboxCalculationArchive.Checked;
                    m_bArchiveIsChanged = true;
                }
            }
        }
        #endregion
        # region this functions are to handle the event of changing calc elements and updates the calculation
         /// <summary>
         /// A null argument is ignored and the previous working calculation kept.
         /// </summary>
         public void SaveActualCalculation(Calculation MyCalculation)
        {
            if (MyCalculation != null)
            {
                m_NewCalculation = HCloner.DeepCopy(MyCalculation); //store the actual calculation 
            }            
        }
         #region UpdateCalculationArray
         /// <summary>
         /// Commits at most one pending change per call, in the priority order formula, factor,
         /// name, archive, measurement; the rest stay flagged for later calls. For example, with
         /// both the factor and the name pending, the first call commits the factor and the next
         /// call the name. While the presenter reports a tree view title change, all five flags are
         /// dropped instead. Nothing is committed for the root node or without a working
         /// calculation.
         /// </summary>
         public void UpdateCalculationArray()
         {
             if (_presenter.GetTreeviewTitelChanged() == true)
             {
                 m_bFunctionIsChanged = false;
                 m_bFactorIsChanged = false;
                 m_bCalcNameIsChanged = false;
                 m_bArchiveIsChanged = false;
                 m_bMeasurementIsChanged = false;
                 _presenter.SetTreeviewTitelChanged(false);
             }
             else
             {
                 if (_presenter.IsSelectedNodeRoot() == false)
                 {
                     if (m_NewCalculation != null)
                     {
                         if (m_bFunctionIsChanged == true)
                         {
                             Cursor = Cursors.WaitCursor;
                             _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION);
                             _presenter.DoUpdateItemInCalculationsTreeView(m_NewCalculation);
                             // After a formula change the presenter refills the details view,
                             // because the input rows depend on the formula.
                             _presenter.OnSetCalcParametersInCalculationDetails(this, new EventArgs());
                             m_bFunctionIsChanged = false;
                             Cursor = Cursors.Default;
                         }
                         else if (m_bFactorIsChanged)
                         {
                             Cursor = Cursors.WaitCursor;
                             // Double.Equals treats NaN as equal to NaN, unlike ==, so an
                             // unparsable factor is caught here and its box blanked.
                             if (m_NewCalculation.Factor.Equals(double.NaN))
                             {
                                 EBCalcFactor.Text = "";
                             }
                             _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION_FACTOR);
                             _presenter.DoUpdateItemInCalculationsTreeView(m_NewCalculation);
                             m_bFactorIsChanged = false;
                             Cursor = Cursors.Default;
                         }
                         else if (m_bCalcNameIsChanged)
                         {
                             Cursor = Cursors.WaitCursor;
                             // An empty name is replaced by one the presenter generates from the
                             // calculation ID before committing.
                             if (m_NewCalculation.Name == "")
                             {
                                 m_NewCalculation.Name = _presenter.GetNewCalculationName(m_NewCalculation.ID);
                             }
                             // The working calculation is restored from a snapshot taken before
                             // the presenter call, so the tree view and the name box are given the
                             // calculation as it was sent.
                             Calculation prov = HCloner.DeepCopy(m_NewCalculation);
                             _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION);

                             m_NewCalculation = HCloner.DeepCopy(prov);
                             _presenter.DoUpdateItemInCalculationsTreeView(m_NewCalculation);
                             EBCalcName.Text = m_NewCalculation.Name;
                             m_bCalcNameIsChanged = false;
                             Cursor = Cursors.Default;
                         }
                         else if (m_bArchiveIsChanged)
                         {
                             Cursor = Cursors.WaitCursor;
                             _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION_FACTOR);
                             m_bArchiveIsChanged = false;
                             Cursor = Cursors.Default;
                         }
                         else if (m_bMeasurementIsChanged)
                         {
                             Cursor = Cursors.WaitCursor;
                             // A newly fixed reference unit needs the full UPDATE_CALCULATION;
                             // other input changes use UPDATE_CALCULATION_FACTOR.
                             if (m_bRefUnitTypeIdChanged)
                             {
                                 _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION);
                                 m_bRefUnitTypeIdChanged = false;
                             }
                             else
                             {
                                 _presenter.UpdateTheActuallCalculation(m_NewCalculation, eProjectUpdateType.UPDATE_CALCULATION_FACTOR);
                             }
                             _presenter.OnSetCalcParametersInCalculationDetails(this, new EventArgs());
                             _presenter.DoUpdateItemInCalculationsTreeView(m_NewCalculation);
                             m_bMeasurementIsChanged = false;
                             Cursor = Cursors.Default;
                         }
                     }
                 }
             }
         }
         #endregion
        #region event handling of component controls
         /// <summary>
         /// A click marks the next factor text change as a user edit again.
         /// </summary>
         private void EBCalcFactor_MouseClick(object sender, MouseEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 m_bTreeViewTitleIsChanged = false;
             }
         }
         /// <summary>
         /// Wired to MouseEnter of nearly every control. Typed name text not yet copied is moved
         /// into the working calculation, and then one pending change is committed, so moving the
         /// pointer drives saving.
         /// </summary>
         private void LCalcName_MouseEnter(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if ((m_sNewCalcName != EBCalcName.Text) && (m_bCalcNameIsChanged == true))
                 {
                     m_sNewCalcName = EBCalcName.Text;
                     m_NewCalculation.Name = m_sNewCalcName;
                 }
             }
             UpdateCalculationArray();
         }
         /// <summary>
         /// Same as MouseEnter, for MouseLeave of the same controls.
         /// </summary>
         private void LCalcName_MouseLeave(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if ((m_sNewCalcName != EBCalcName.Text) && (m_bCalcNameIsChanged == true))
                 {
                     m_sNewCalcName = EBCalcName.Text;
                     m_NewCalculation.Name = m_sNewCalcName;
                 }
             }
             UpdateCalculationArray();
         }
         #endregion
        
         #endregion
         #region SetParameterInCalcuationDetails
         /// <summary>
         /// Changing Checked raises CheckedChanged, which flags a change only if the value differs
         /// from m_NewCalculation.Archive.
         /// </summary>
         public void SetArchiveState(Calculation MyCalculation)
         {
             CheckboxCalculationArchive.Checked = MyCalculation.Archive;

         }
         /// <summary>
         /// Also wired to the archive checkbox's KeyDown. Return copies changed name text and
         /// commits. The second call runs while the name flag is still set, for instance when the
         /// first call committed a higher-priority change instead.
         /// </summary>
         private void EBCalcName_KeyDown(object sender, KeyEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (e.KeyCode == Keys.Return)
                 {
                     if ((m_sNewCalcName != EBCalcName.Text) && (m_bCalcNameIsChanged == true))
                     {
                         m_sNewCalcName = EBCalcName.Text;
                         m_NewCalculation.Name = m_sNewCalcName;
                         UpdateCalculationArray();
                     }
                     if (m_bCalcNameIsChanged == true)
                     {
                         UpdateCalculationArray();
                     }
                 }
             }
         }

         /// <summary>
         /// Same as Return in the name box. The second commit check sits outside the null test, so
         /// it runs even without a working calculation, where UpdateCalculationArray itself does
         /// nothing.
         /// </summary>
         private void EBCalcName_Leave(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if ((m_sNewCalcName != EBCalcName.Text) && (m_bCalcNameIsChanged == true))
                 {
                     m_sNewCalcName = EBCalcName.Text;
                     m_NewCalculation.Name = m_sNewCalcName;
                     UpdateCalculationArray();
                 }
             }
             if (m_bCalcNameIsChanged == true)
             {
                 UpdateCalculationArray();
             }
         }
         /// <summary>
         /// Any key clears the title-change suppression. Only a plain Return commits, because
         /// KeyData includes modifiers, so Shift+Return does not match here, unlike the KeyCode
         /// checks elsewhere.
         /// </summary>
         private void EBCalcFactor_KeyDown(object sender, KeyEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 m_bTreeViewTitleIsChanged = false;
                 if (e.KeyData == Keys.Return && m_bFactorIsChanged)
                 {
                     UpdateCalculationArray();
                 }
             }

         }
         /// <summary>
         /// Leaving the factor box commits a pending change, which may be a higher-priority one
         /// than the factor.
         /// </summary>
         private void EBCalcFactor_Leave(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (m_bFactorIsChanged)
                 {
                     UpdateCalculationArray();
                 }
             }
         }

         /// <summary>
         /// Return in the formula list commits while a formula change is pending.
         /// </summary>
         private void CBCalculationFormula_KeyDown(object sender, KeyEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (e.KeyCode == Keys.Return)
                 {
                     if (m_bFunctionIsChanged)
                     {
                         UpdateCalculationArray();
                     }
                 }
             }
         }
         /// <summary>
         /// Leaving the formula list commits while a formula change is pending.
         /// </summary>
         private void CBCalculationFormula_Leave(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (m_bFunctionIsChanged)
                 {
                     UpdateCalculationArray();
                 }
             }

         }
         /// <summary>
         /// Shared by all six read-only entry boxes, whose content changes only by drop; Return
         /// commits while an input change is pending.
         /// </summary>
         private void EBCalcFormulaEntry1_KeyDown(object sender, KeyEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (e.KeyCode == Keys.Return)
                 {
                     if (m_bMeasurementIsChanged)
                     {
                         UpdateCalculationArray();
                     }
                 }
             }
         }
         /// <summary>
         /// Shared Leave handler of all six entry boxes.
         /// </summary>
         private void EBCalcFormulaEntry1_Leave(object sender, EventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (m_bMeasurementIsChanged)
                 {
                     UpdateCalculationArray();
                 }
             }
         }
         /// <summary>
         /// Wired to MouseMove of nearly every control, so commits are attempted continuously while
         /// the pointer moves, one pending change per event.
         /// </summary>
         private void panel2_MouseMove(object sender, MouseEventArgs e)
         {
             if (m_NewCalculation != null)
             {
                 if (m_sNewCalcName != EBCalcName.Text && m_bCalcNameIsChanged)
                 {
                     m_sNewCalcName = EBCalcName.Text;
                     m_NewCalculation.Name = m_sNewCalcName;
                 }
             }
             UpdateCalculationArray();
         }
         /// <summary>
         /// The view disposes its presenter along with the designer components, so a presenter must
         /// not be shared with another view.
         /// </summary>
         protected override void Dispose(bool disposing)
         {
             if (disposing)
             {
                 if (_presenter != null) _presenter.Dispose();
                 if (components != null) components.Dispose();
             }

             base.Dispose(disposing);
         }
         #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LCalcName;
        private System.Windows.Forms.Label LCalcFactor;
        private System.Windows.Forms.Label LFormula;
        private System.Windows.Forms.Label LEqualSign;
        private System.Windows.Forms.TextBox EBCalcName;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry1;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry2;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry3;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry4;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry5;
        private System.Windows.Forms.TextBox EBCalcFormulaEntry6;
        private System.Windows.Forms.MaskedTextBox EBCalcFactor;
        private System.Windows.Forms.Label LFormulaDescription;
        private System.Windows.Forms.Label LInput1;
        private System.Windows.Forms.Label LInput2;
        private System.Windows.Forms.Label LInput3;
        private System.Windows.Forms.Label LInput4;
        private System.Windows.Forms.Label LInput5;
        private System.Windows.Forms.Label LInput6;
        private System.Windows.Forms.Label LMultipicate;
        private System.Windows.Forms.CheckBox CheckboxCalculationArchive;
        private System.Windows.Forms.ComboBox CBCalculationFormula;
        private System.Windows.Forms.Label LInputMeasurements;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;

        /// <summary>
        /// Designer layout. All six entry boxes are read-only drop targets that share the first
        /// box's KeyDown and Leave handlers. The factor box uses en-US culture, like the parser in
        /// EBCalcFactor_TextChanged. The formula list is a sorted drop-down list. Most controls
        /// route mouse events to the commit handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.CBCalculationFormula = new System.Windows.Forms.ComboBox();
            this.LCalcName = new System.Windows.Forms.Label();
            this.LCalcFactor = new System.Windows.Forms.Label();
            this.LFormula = new System.Windows.Forms.Label();
            this.EBCalcName = new System.Windows.Forms.TextBox();
            this.LEqualSign = new System.Windows.Forms.Label();
            this.EBCalcFactor = new System.Windows.Forms.MaskedTextBox();
            this.LMultipicate = new System.Windows.Forms.Label();
            this.LFormulaDescription = new System.Windows.Forms.Label();
            this.EBCalcFormulaEntry6 = new System.Windows.Forms.TextBox();
            this.EBCalcFormulaEntry5 = new System.Windows.Forms.TextBox();
            this.EBCalcFormulaEntry4 = new System.Windows.Forms.TextBox();
            this.EBCalcFormulaEntry2 = new System.Windows.Forms.TextBox();
            this.LInputMeasurements = new System.Windows.Forms.Label();
            this.LInput2 = new System.Windows.Forms.Label();
            this.LInput3 = new System.Windows.Forms.Label();
            this.LInput4 = new System.Windows.Forms.Label();
            this.LInput5 = new System.Windows.Forms.Label();
            this.LInput6 = new System.Windows.Forms.Label();
            this.LInput1 = new System.Windows.Forms.Label();
            this.EBCalcFormulaEntry1 = new System.Windows.Forms.TextBox();
            this.EBCalcFormulaEntry3 = new System.Windows.Forms.TextBox();
            this.CheckboxCalculationArchive = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label1.Location = new System.Drawing.Point(3, 2);
            this.label1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(198, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Selected calculated measurement";
            this.label1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.label1.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // CBCalculationFormula
            // 
            this.CBCalculationFormula.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CBCalculationFormula.FormattingEnabled = true;
            this.CBCalculationFormula.Location = new System.Drawing.Point(325, 44);
            this.CBCalculationFormula.Name = "CBCalculationFormula";
            this.CBCalculationFormula.Size = new System.Drawing.Size(284, 21);
            this.CBCalculationFormula.Sorted = true;
            this.CBCalculationFormula.TabIndex = 3;
            this.toolTip1.SetToolTip(this.CBCalculationFormula, "Formula of the calculation");
            this.CBCalculationFormula.SelectedIndexChanged += new System.EventHandler(this.CBCalculationFormula_SelectedIndexChanged);
            this.CBCalculationFormula.Leave += new System.EventHandler(this.CBCalculationFormula_Leave);
            this.CBCalculationFormula.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            this.CBCalculationFormula.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.CBCalculationFormula.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CBCalculationFormula_KeyDown);
            // 
            // LCalcName
            // 
            this.LCalcName.AutoSize = true;
            this.LCalcName.BackColor = System.Drawing.SystemColors.Control;
            this.LCalcName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LCalcName.Location = new System.Drawing.Point(3, 26);
            this.LCalcName.Name = "LCalcName";
            this.LCalcName.Size = new System.Drawing.Size(35, 13);
            this.LCalcName.TabIndex = 0;
            this.LCalcName.Text = "Name";
            this.LCalcName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LCalcName.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LCalcName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LCalcName.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LCalcFactor
            // 
            this.LCalcFactor.AutoSize = true;
            this.LCalcFactor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LCalcFactor.Location = new System.Drawing.Point(252, 26);
            this.LCalcFactor.Name = "LCalcFactor";
            this.LCalcFactor.Size = new System.Drawing.Size(37, 13);
            this.LCalcFactor.TabIndex = 0;
            this.LCalcFactor.Text = "Factor";
            this.LCalcFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LCalcFactor.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LCalcFactor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LCalcFactor.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LFormula
            // 
            this.LFormula.AutoSize = true;
            this.LFormula.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LFormula.Location = new System.Drawing.Point(322, 25);
            this.LFormula.Name = "LFormula";
            this.LFormula.Size = new System.Drawing.Size(44, 13);
            this.LFormula.TabIndex = 0;
            this.LFormula.Text = "Formula";
            this.LFormula.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LFormula.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LFormula.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LFormula.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcName
            // 
            this.EBCalcName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcName.Location = new System.Drawing.Point(6, 45);
            this.EBCalcName.Name = "EBCalcName";
            this.EBCalcName.Size = new System.Drawing.Size(214, 20);
            this.EBCalcName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.EBCalcName, "Name of the calculation.");
            this.EBCalcName.TextChanged += new System.EventHandler(this.EBCalcName_TextChanged);
            this.EBCalcName.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcName.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcName_KeyDown);
            this.EBCalcName.Leave += new System.EventHandler(this.EBCalcName_Leave);
            this.EBCalcName.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LEqualSign
            // 
            this.LEqualSign.AutoSize = true;
            this.LEqualSign.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LEqualSign.Location = new System.Drawing.Point(226, 43);
            this.LEqualSign.Name = "LEqualSign";
            this.LEqualSign.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LEqualSign.Size = new System.Drawing.Size(18, 23);
            this.LEqualSign.TabIndex = 0;
            this.LEqualSign.Text = "=";
            this.LEqualSign.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LEqualSign.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LEqualSign.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LEqualSign.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFactor
            // 
            this.EBCalcFactor.Culture = new System.Globalization.CultureInfo("en-US");
            this.EBCalcFactor.Location = new System.Drawing.Point(250, 46);
            this.EBCalcFactor.Name = "EBCalcFactor";
            this.EBCalcFactor.Size = new System.Drawing.Size(50, 20);
            this.EBCalcFactor.TabIndex = 2;
            this.toolTip1.SetToolTip(this.EBCalcFactor, "Factor value of the calculation");
            this.EBCalcFactor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFactor_KeyDown);
            this.EBCalcFactor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.EBCalcFactor_MouseClick);
            this.EBCalcFactor.Leave += new System.EventHandler(this.EBCalcFactor_Leave);
            this.EBCalcFactor.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            this.EBCalcFactor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFactor.TextChanged += new System.EventHandler(this.EBCalcFactor_TextChanged);
            this.EBCalcFactor.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            // 
            // LMultipicate
            // 
            this.LMultipicate.AutoSize = true;
            this.LMultipicate.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LMultipicate.Location = new System.Drawing.Point(306, 44);
            this.LMultipicate.Name = "LMultipicate";
            this.LMultipicate.Size = new System.Drawing.Size(16, 20);
            this.LMultipicate.TabIndex = 24;
            this.LMultipicate.Text = "x";
            this.LMultipicate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LMultipicate.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LMultipicate.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LMultipicate.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LFormulaDescription
            // 
            this.LFormulaDescription.AutoSize = true;
            this.LFormulaDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LFormulaDescription.Location = new System.Drawing.Point(322, 72);
            this.LFormulaDescription.Name = "LFormulaDescription";
            this.LFormulaDescription.Size = new System.Drawing.Size(98, 13);
            this.LFormulaDescription.TabIndex = 0;
            this.LFormulaDescription.Text = "Formula description";
            this.toolTip1.SetToolTip(this.LFormulaDescription, "Formula description");
            this.LFormulaDescription.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LFormulaDescription.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LFormulaDescription.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry6
            // 
            this.EBCalcFormulaEntry6.AllowDrop = true;
            this.EBCalcFormulaEntry6.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry6.Location = new System.Drawing.Point(367, 254);
            this.EBCalcFormulaEntry6.Name = "EBCalcFormulaEntry6";
            this.EBCalcFormulaEntry6.ReadOnly = true;
            this.EBCalcFormulaEntry6.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry6.TabIndex = 9;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry6, "Sixth parameter of the formula");
            this.EBCalcFormulaEntry6.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry6.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry6_DragDrop);
            this.EBCalcFormulaEntry6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry6.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry6.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry6.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry6_DragEnter);
            this.EBCalcFormulaEntry6.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry5
            // 
            this.EBCalcFormulaEntry5.AllowDrop = true;
            this.EBCalcFormulaEntry5.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry5.Location = new System.Drawing.Point(367, 228);
            this.EBCalcFormulaEntry5.Name = "EBCalcFormulaEntry5";
            this.EBCalcFormulaEntry5.ReadOnly = true;
            this.EBCalcFormulaEntry5.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry5.TabIndex = 8;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry5, "Fifth parameter of the formula");
            this.EBCalcFormulaEntry5.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry5.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry5_DragDrop);
            this.EBCalcFormulaEntry5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry5.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry5.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry5.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry5_DragEnter);
            this.EBCalcFormulaEntry5.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry4
            // 
            this.EBCalcFormulaEntry4.AllowDrop = true;
            this.EBCalcFormulaEntry4.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry4.Location = new System.Drawing.Point(367, 202);
            this.EBCalcFormulaEntry4.Name = "EBCalcFormulaEntry4";
            this.EBCalcFormulaEntry4.ReadOnly = true;
            this.EBCalcFormulaEntry4.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry4.TabIndex = 7;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry4, "Fourth parameter of the formula");
            this.EBCalcFormulaEntry4.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry4.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry4_DragDrop);
            this.EBCalcFormulaEntry4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry4.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry4.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry4_DragEnter);
            this.EBCalcFormulaEntry4.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry2
            // 
            this.EBCalcFormulaEntry2.AllowDrop = true;
            this.EBCalcFormulaEntry2.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry2.Location = new System.Drawing.Point(367, 150);
            this.EBCalcFormulaEntry2.Name = "EBCalcFormulaEntry2";
            this.EBCalcFormulaEntry2.ReadOnly = true;
            this.EBCalcFormulaEntry2.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry2.TabIndex = 5;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry2, "Second parameter of the formula");
            this.EBCalcFormulaEntry2.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry2.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry2_DragDrop);
            this.EBCalcFormulaEntry2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry2.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry2.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry2_DragEnter);
            this.EBCalcFormulaEntry2.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInputMeasurements
            // 
            this.LInputMeasurements.AutoSize = true;
            this.LInputMeasurements.Location = new System.Drawing.Point(322, 105);
            this.LInputMeasurements.Name = "LInputMeasurements";
            this.LInputMeasurements.Size = new System.Drawing.Size(102, 13);
            this.LInputMeasurements.TabIndex = 0;
            this.LInputMeasurements.Text = "Input measurements";
            this.LInputMeasurements.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolTip1.SetToolTip(this.LInputMeasurements, "Input measurements");
            this.LInputMeasurements.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInputMeasurements.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInputMeasurements.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput2
            // 
            this.LInput2.AutoSize = true;
            this.LInput2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput2.Location = new System.Drawing.Point(322, 150);
            this.LInput2.Name = "LInput2";
            this.LInput2.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput2.Size = new System.Drawing.Size(16, 16);
            this.LInput2.TabIndex = 19;
            this.LInput2.Text = "2:";
            this.toolTip1.SetToolTip(this.LInput2, "Parameter type");
            this.LInput2.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput2.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput3
            // 
            this.LInput3.AllowDrop = true;
            this.LInput3.AutoSize = true;
            this.LInput3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput3.Location = new System.Drawing.Point(322, 176);
            this.LInput3.Name = "LInput3";
            this.LInput3.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput3.Size = new System.Drawing.Size(16, 16);
            this.LInput3.TabIndex = 20;
            this.LInput3.Text = "3:";
            this.toolTip1.SetToolTip(this.LInput3, "Parameter type");
            this.LInput3.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput3.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput4
            // 
            this.LInput4.AutoSize = true;
            this.LInput4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput4.Location = new System.Drawing.Point(322, 202);
            this.LInput4.Name = "LInput4";
            this.LInput4.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput4.Size = new System.Drawing.Size(16, 16);
            this.LInput4.TabIndex = 21;
            this.LInput4.Text = "4:";
            this.toolTip1.SetToolTip(this.LInput4, "Parameter type");
            this.LInput4.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput4.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput4.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput5
            // 
            this.LInput5.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.LInput5.AutoSize = true;
            this.LInput5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput5.Location = new System.Drawing.Point(322, 228);
            this.LInput5.Name = "LInput5";
            this.LInput5.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput5.Size = new System.Drawing.Size(16, 16);
            this.LInput5.TabIndex = 22;
            this.LInput5.Text = "5:";
            this.toolTip1.SetToolTip(this.LInput5, "Parameter type");
            this.LInput5.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput5.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput5.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput6
            // 
            this.LInput6.AutoSize = true;
            this.LInput6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput6.Location = new System.Drawing.Point(322, 254);
            this.LInput6.Name = "LInput6";
            this.LInput6.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput6.Size = new System.Drawing.Size(16, 16);
            this.LInput6.TabIndex = 23;
            this.LInput6.Text = "6:";
            this.toolTip1.SetToolTip(this.LInput6, "Parameter type");
            this.LInput6.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput6.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput6.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // LInput1
            // 
            this.LInput1.AutoSize = true;
            this.LInput1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LInput1.Location = new System.Drawing.Point(322, 124);
            this.LInput1.Name = "LInput1";
            this.LInput1.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.LInput1.Size = new System.Drawing.Size(16, 16);
            this.LInput1.TabIndex = 18;
            this.LInput1.Text = "1:";
            this.toolTip1.SetToolTip(this.LInput1, "Parameter type");
            this.LInput1.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.LInput1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.LInput1.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry1
            // 
            this.EBCalcFormulaEntry1.AllowDrop = true;
            this.EBCalcFormulaEntry1.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry1.Location = new System.Drawing.Point(367, 124);
            this.EBCalcFormulaEntry1.Name = "EBCalcFormulaEntry1";
            this.EBCalcFormulaEntry1.ReadOnly = true;
            this.EBCalcFormulaEntry1.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry1.TabIndex = 4;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry1, "First parameter of the formula");
            this.EBCalcFormulaEntry1.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry1.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry1_DragDrop);
            this.EBCalcFormulaEntry1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry1.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry1.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry1_DragEnter);
            this.EBCalcFormulaEntry1.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // EBCalcFormulaEntry3
            // 
            this.EBCalcFormulaEntry3.AllowDrop = true;
            this.EBCalcFormulaEntry3.BackColor = System.Drawing.SystemColors.Window;
            this.EBCalcFormulaEntry3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EBCalcFormulaEntry3.Location = new System.Drawing.Point(367, 176);
            this.EBCalcFormulaEntry3.Name = "EBCalcFormulaEntry3";
            this.EBCalcFormulaEntry3.ReadOnly = true;
            this.EBCalcFormulaEntry3.Size = new System.Drawing.Size(242, 20);
            this.EBCalcFormulaEntry3.TabIndex = 6;
            this.toolTip1.SetToolTip(this.EBCalcFormulaEntry3, "Third parameter of the formula");
            this.EBCalcFormulaEntry3.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.EBCalcFormulaEntry3.DragDrop += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry3_DragDrop);
            this.EBCalcFormulaEntry3.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.EBCalcFormulaEntry3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcFormulaEntry1_KeyDown);
            this.EBCalcFormulaEntry3.Leave += new System.EventHandler(this.EBCalcFormulaEntry1_Leave);
            this.EBCalcFormulaEntry3.DragEnter += new System.Windows.Forms.DragEventHandler(this.EBCalcFormulaEntry3_DragEnter);
            this.EBCalcFormulaEntry3.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // CheckboxCalculationArchive
            // 
            this.CheckboxCalculationArchive.AutoSize = true;
            this.CheckboxCalculationArchive.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.CheckboxCalculationArchive.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CheckboxCalculationArchive.Location = new System.Drawing.Point(6, 71);
            this.CheckboxCalculationArchive.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.CheckboxCalculationArchive.Name = "CheckboxCalculationArchive";
            this.CheckboxCalculationArchive.Size = new System.Drawing.Size(134, 17);
            this.CheckboxCalculationArchive.TabIndex = 10;
            this.CheckboxCalculationArchive.Text = "Save results to archive";
            this.CheckboxCalculationArchive.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.toolTip1.SetToolTip(this.CheckboxCalculationArchive, "Save results to archive");
            this.CheckboxCalculationArchive.UseVisualStyleBackColor = true;
            this.CheckboxCalculationArchive.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.CheckboxCalculationArchive.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            this.CheckboxCalculationArchive.CheckedChanged += new System.EventHandler(this.CheckboxCalculationArchive_CheckedChanged);
            this.CheckboxCalculationArchive.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.CheckboxCalculationArchive.KeyDown += new System.Windows.Forms.KeyEventHandler(this.EBCalcName_KeyDown);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1223, 18);
            this.panel1.TabIndex = 35;
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.panel1.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.LCalcName);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry3);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry6);
            this.panel2.Controls.Add(this.LMultipicate);
            this.panel2.Controls.Add(this.LFormulaDescription);
            this.panel2.Controls.Add(this.CheckboxCalculationArchive);
            this.panel2.Controls.Add(this.LInput6);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry1);
            this.panel2.Controls.Add(this.LInput5);
            this.panel2.Controls.Add(this.LEqualSign);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry5);
            this.panel2.Controls.Add(this.LInput1);
            this.panel2.Controls.Add(this.CBCalculationFormula);
            this.panel2.Controls.Add(this.EBCalcFactor);
            this.panel2.Controls.Add(this.LInput4);
            this.panel2.Controls.Add(this.EBCalcName);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry4);
            this.panel2.Controls.Add(this.LCalcFactor);
            this.panel2.Controls.Add(this.LInput3);
            this.panel2.Controls.Add(this.LInputMeasurements);
            this.panel2.Controls.Add(this.LInput2);
            this.panel2.Controls.Add(this.LFormula);
            this.panel2.Controls.Add(this.EBCalcFormulaEntry2);
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1192, 407);
            this.panel2.TabIndex = 0;
            this.panel2.MouseLeave += new System.EventHandler(this.LCalcName_MouseLeave);
            this.panel2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel2_MouseMove);
            this.panel2.MouseEnter += new System.EventHandler(this.LCalcName_MouseEnter);
            // 
            // CalculationDetails
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "CalculationDetails";
            this.Size = new System.Drawing.Size(1053, 407);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

         /// <summary>
         /// The CreateNew attribute lets ObjectBuilder build a new presenter and pass it in. The
         /// setter links the presenter back to this view, and this must happen before OnLoad calls
         /// OnViewReady.
         /// </summary>
         [CreateNew]
         public CalculationDetailsPresenter Presenter
         {
             set
             {
                 _presenter = value;
                 _presenter.View = this;
             }
         }
    }
}
