/*
 * Operations the calculation details view offers its presenter. These cover resetting and hiding
 * controls, filling the formula list, and showing a calculation's name, factor, formula and
 * archive state. They also place an input's reference entries by index, colour the input text
 * boxes by input count, and save the edited calculation or mark it as duplicated.
 */
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    public interface ICalculationDetails
    {
        void SetToStandardState();

        void SaveActualCalculation(Calculation MyCalculation);

        void SetControlsOnUnvisible();

        void SetInputControlsOnUnvisible();

        void SetTreeViewTitleIsChanged();

        void FillCBFunctionNames(Func[] Funcs, int iNoFuncs);

        void ShowCalcnameAndCalcfactor(string sCalcname, string sCalcfactor, uint uiCalcID);

        void ShowFormulaDetails(Func MyFunction);

        void ShowFormulaName(Func MyFunction);

        void SetArchiveState(Calculation MyCalculation);

        void EnableArchiveCheckbox();

        void EnableRequiredControls();

        void SetInputTextboxesBackgroundColor(int iInputCounts);

        void ProofCalcDetailsCursor();

        void SetEntriesInControls(int index, string sText, string sType, string sName, uint uiMeasurementID, Func MyFunc, Calculation MyCalculation);

        void SetValueOfCalcFunctionIsChanged(bool bState, Func MyFunction, bool bTakeOldParameters);

        void SetCalculatedObjectOnDuplicateState();

        void UpdateCalculationArray();
    }
}
