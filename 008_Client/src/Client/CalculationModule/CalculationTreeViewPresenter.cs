/*
 * Connects the calculation tree view to the calculation service: most methods forward a view
 * request to the service, and three event subscriptions let other parts of the program refill the
 * tree, select a calculation or refresh one node. The root node, saved selection index and
 * selected calculation are held by the service, so view and service share them through this class.
 * m_ProjectLoaded turns true once the tree has been filled from project data.
 */
using System;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Data.ConfigData;
using System.Security;
using Siemens.Energy.Siguard.Engineer.Common;

namespace Siemens.Energy.Siguard.Engineer.CalculationModule
{
    public class CalculationTreeViewPresenter : Presenter<ICalculationTreeView>
    {
        [ServiceDependency]
        public ICalculationService CalculationService
        {
            set { _CalculationService = value; }
        }

        /// <summary>
        /// Set by the ServiceDependency setter; every member below uses it without a null check.
        /// </summary>
        Siemens.Energy.Siguard.Engineer.Common.Interfaces.ICalculationService _CalculationService;

        public bool m_ProjectLoaded;


        /// <summary>
        /// Backed by the service, so the saved position is shared with it; -1 means no calculation
        /// is selected.
        /// </summary>
        public int MySavedTreeviewIndex
        {
            get
            {
                return _CalculationService.SavedTreeviewIndex;
            }

            set
            {
                _CalculationService.SavedTreeviewIndex = value;
            }
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }


        [EventSubscription("SelectItemInCalculationInTreeView")]
        public void OnSelectItemInCalculationInTreeView(Object sender, EventArgs e)
        {
            Calculation RealCalculation = new Calculation() ;
            // Only the ID of a deep copy of the selected calculation is passed on; the view
            // selects the first node with that Tag.
            RealCalculation = HCloner.DeepCopy<Calculation>(_CalculationService.GetSelectedCalculation());

            base.View.SelectItemInTreeView(RealCalculation.ID);   
        }


        [EventSubscription("SetItemsInCalculationsTreeview")]
        public void OnUpdateProjectData(Object sender, EventArgs e)
        {
            // Buttons are reset and old nodes cleared before the service's root is added, so
            // AddNodesToTreeview restores the saved index against the new children.
            this.View.EnableNewCalculationButton();
            this.View.DisableDuplicateAndDeleteButtons();

            this.View.ClearTreeviewNodes();
            View.SortTreeviewNodes();

            View.AddNodesToTreeview(_CalculationService.RootNodeCalculations);
            View.ExpandAllItems();

            // Read by the view's OnLoad to decide whether New is enabled.
            m_ProjectLoaded = true;
        }

        [EventSubscription("ActualizeCalculationInTreeView")]
        public void OnActualizeCalculationInTreeView(Object sender, EventArgs e)
        {          
            View.UpdateCalcualtionInTreeView(this._CalculationService.CalculationToBeUpdatedInTreeView.ID,
                                             this._CalculationService.ActualizeCalculationImageIndex,
                                             this._CalculationService.CalculationToBeUpdatedInTreeView.Name);
        }

        /// <summary>
        /// Linear search through the service's calculations; the first match's index comes from
        /// GetTooltippAndImageIndex, and an unknown ID yields 0, the folder image in the view's
        /// image list.
        /// </summary>
        public int GetImageIndex(uint CalcID)
        {
            int ImgIdx = 0;

            for(int i = 0; i < _CalculationService.GetCalculationCounts(); i++)
	        {
                if (_CalculationService.AllCalculations[i].ID == CalcID)
                {
                    _CalculationService.GetTooltippAndImageIndex(_CalculationService.AllCalculations[i], out ImgIdx);
                    break;
                }
	        }

            return ImgIdx;
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public string GetActualCalculationName()
        {
            return this._CalculationService.LastSelectedCalcName;
        }

       public void OnUpdateCalculationDetails(uint iItemTag)
        {
            _CalculationService.UpdateCalculationDetails(iItemTag);
        }

        public void OnResetCalculationDetails()
        {
            this._CalculationService.ResetCalculationDetails();
        }

        public bool OnDuplicateCalculatedObjectInCalculationDetails(uint CalcID)
        {
            uint uiID = 0;
            bool success = true;
            // A returned ID of 0 means failure; only a nonzero ID goes on to push the copy's
            // parameters to the details.
            uiID = this._CalculationService.DuplicateCalculation(CalcID);

            if (uiID != 0)
            {
                this._CalculationService.OnSetCalcParametersInCalculationDetails();
            }
            else
            {
                success = false;
            }
            return success;
        }

        public void SetSelectedCalculation(Calculation MyCalculation)
        {
            this._CalculationService.SetSelectedCalculation(MyCalculation);
        }

        public string GetRootNodeCalculations()
        {
            return this._CalculationService.RootNodeCalculations.Text;
        }

        public bool DeleteCaculationFromArrayAndParameters(uint uiCalculationID)
        {
            return this._CalculationService.DeleteTheActualCalculation(uiCalculationID);
        }

        public void DoUpdateCalculationsTreeView()
        {
            this._CalculationService.UpdateCalculationsTreeView(0);
        }

        public void IsSelectedNodeRoot(bool bSelectedNodeIsRoot)
        {
            this._CalculationService.SelectedNodeIsRoot = bSelectedNodeIsRoot;
        }

        public string DoGetItemTooltipStringByCalcID(uint CalcID)
        {
            return this._CalculationService.GetItemTooltipStringByCalcID(CalcID);
        }

        public string AddNewCalculation()
        {
            Calculation MyCalculation = new Calculation();

            // The new calculation starts with a fresh ID and generated name, a NaN factor, no
            // archiving, no referenced formula and zero function and unit type references.
            uint uiID = this._CalculationService.GetNewID();
            MyCalculation.ID = uiID;
            MyCalculation.Name = this._CalculationService.GetANewCalcName(0);
            MyCalculation.Factor = Double.NaN;
            MyCalculation.Archive = false;
            MyCalculation.NoRefIDs = -1; // Wenn keine Formule vorhanden, dann -1. Ansonsten zeigt es auf den Index im Basecalc[], auf die Berechnung, welche verwendet wird.
            MyCalculation.RefFunctionID = 0;

            MyCalculation.RefUnitTypeId = 0;

            this._CalculationService.AddNewClculationToConfigData(MyCalculation);

            // The name is returned because the view finds the new node by its text.
            return MyCalculation.Name;          
        }

 
        public void SetTreeviewTitelChanged(bool bValue)
        {
            this._CalculationService.TreeviewTitelChanged = bValue;
        }

        public void UpdateAll()
        {
            _CalculationService.UpdateAllViews();
        }

        // Multimonitoringtest function in all presenter classes
        public void OnCheckOnCalculationUpdate()
        {
            // Forwarded on every mouse move over the tree.
            this._CalculationService.OnCheckOnCalculationUpdate();

        }
    }
}
