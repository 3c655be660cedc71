/*
 * Declares the contract for the calculation part of the editor. It exposes the project's
 * measurements, calculations and functions as arrays, plus a root TreeNode for the calculations
 * tree. It offers operations that add, duplicate, delete and select calculations, hand out new
 * names and IDs, and refresh the tree and detail views. It extends IValidator, so an implementer
 * must also supply that interface's members. Input unit types of a calculation are read and
 * written through GetCalculationInputUnitType and the SetCalculationInputUnitType family.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public interface ICalculationService : IValidator
	{

		int					RValue {get;}
		int					GValue {get;}
		int					BValue {get;}

    string				NewCalcName {get;}
		string				LastSelectedCalcName {get;}
    TreeNode		RootNodeCalculations {get;}

		Measurement[] AllMeasurements { get; }
		Calculation[] AllCalculations { get; }
		Calculation CalculationToBeUpdatedInTreeView { get; }

		Func[] AllFunctions { get; }
    int ActualizeCalculationImageIndex { get; }
    /// <summary>
    /// Max number of calculations.
    /// </summary>
    int MaxCalculations { get; }
    // Properties get/set
    int SavedTreeviewIndex { get; set; }
		bool SelectedNodeIsRoot {get; set;}
    bool TreeviewTitelChanged { get; set; }



		#region public methods
		/// <summary>
		/// Returns the tooltip text and hands back the tree image index through the out parameter,
		/// so one call supplies both for a tree node.
		/// </summary>
		string GetTooltippAndImageIndex(Calculation MyCalculation, out int iImageIndex);
		bool ValidateCalcName(Calculation MyCalculation);

		string GetItemTooltipStringByCalcID(uint CalcID);
		void UpdateItemInCalculationsTreeView(Calculation MyCalculation);

		int GetMeasurementsCounts();

		int GetCalculationCounts();

		int GetFunctionCounts();

    Func GetFunctionOfSelectedCalculation();

    Calculation GetSelectedCalculation();

		object GetNodeProperties(TreeNode node);

		void UpdateCalculationsTreeView(uint CalcID);
		
		void UpdateCalculationDetails(uint iItemTag);
   
    void ResetCalculationDetails();

		void SetSelectedCalculation(Calculation MyCalculation);

		void GoDuplicateCalculatedMeasurementInCalculationDetails();

        void UpdateActuallCalculation(Calculation MyCalculation, eProjectUpdateType KindOfUpdate);

		bool DeleteTheActualCalculation(uint uiCalculationID);

		bool AddNewCalculation(Calculation MyCalculation);

		uint DuplicateCalculation(uint CalcID);

		void OnSetCalcParametersInCalculationDetails();

		void AddNewClculationToConfigData(Calculation NewCalculation);

		string GetANewCalcName(uint CalcID);

		uint GetNewID();

		uint GetSavedMeasurementID();

		void UpdateAllViews();

		void OnSelectItemInTreeView(Calculation MyCalculation);

		void OnCheckOnCalculationUpdate();

		/// <summary>
		/// Six out values come back alongside the bool result, the same count as the
		/// Func.cMaxIntype input slots.
		/// </summary>
		bool GetCalculationInputUnitType(Calculation MyCalc, out short iType1, out short iType2, out short iType3, out short iType4, out short iType5, out short iType6);

		void SetCalculationInputUnitType(Calculation MyCalc);
		void SetCalculationInputUnitTypesToDefinedUnittype(Calculation MyCalc, short shUnittype);
		void SetCalculationInputUnitTypesWithSelectedFunction(Calculation MyCalc);
        #endregion


    }
}
