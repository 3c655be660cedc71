/*
 * Fills the property list view with measurements, formulas and nose curves read from the chart
 * service, turning each item into a row of a string grid the view shows. When the view is set, all
 * three lists are loaded, but only if the service has already been injected. Register passes the
 * presenter to the service as its list callback and then loads the favorite settings for the
 * view's workspace. The reference phasor lives in the service: ChangeReferencePhasor toggles it
 * and notifies the service, while RefPhasorChanged pushes the current value back to the view.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {
	/// <summary>
	/// Presentation logic for ListView.
	/// Coordinates between the ListView, Oscillogram (or other sub views) and DataSource.
	/// </summary>
	public class PropertyListViewPresenter : Presenter<IPropertyListView>, IxListViewCallback {
		#region Constructor
		public PropertyListViewPresenter() {
		}
		#endregion //Constructor

		#region Service References
		/// <summary>
		/// Null until injected; OnViewSet and Register check it, but every other method
		/// dereferences it directly.
		/// </summary>
		private IChartService m_ChartService;

		/// <summary>
		/// The chart service for accessing the model.
		/// </summary>
		[ServiceDependency]
		public IChartService M_ChartService {
			set { m_ChartService = value; }
		}
		#endregion


        /// <summary>
		/// Runs when the view is set to this presenter.
		/// </summary>
		protected override void OnViewSet() {
			base.OnViewSet();

			// When the service is still null, no list is loaded here, and nothing else in this
			// class loads them again.
			if (m_ChartService != null) {
                GetMeasurements();
                GetFormulas();
                GetNoseCurves();
            }
		}

        public void Register() {
            if (m_ChartService != null) {
                m_ChartService.RegisterListView(this);
            }
            // Favorites are keyed by the view's workspace name, so View must already be set when
            // Register is called.
            UpdatePropertyListSettings(this.View.WorkspaceName);
        }
		/// <summary>
		/// Called by the View when the view is loaded and ready to receive data.
		/// This call ensures that it does not happen too early when the View is not ready.
		/// </summary>
		public override void OnViewReady() {
			base.OnViewReady();
		}

		/// <summary>
		/// Perform cleanup activities when the view is being closed.
		/// </summary>
		public override void OnCloseView() {
			CloseView();
		}


        /// <summary>
        /// Rebuilds the full measurement grid from the list given; UpdateAllMeasurement describes
        /// the column layout.
        /// </summary>
        public void UpdateAllChannels(List<IChartMeasurement> allMeasurements)
        {
            UpdateAllMeasurement(allMeasurements);
        }

        public void UpdateSelectedChannels(List<IChartMeasurement> selectedMeasurements)
        {
            UpdateSelectedMeasurement(selectedMeasurements);
        }

        public string PropertyListWorkspaceName{
            get {
                return View.WorkspaceName;
            }
        }

        public List<LView> PropertyListFavorites {
            get {
                return View.FavoriteSettings;
            }
        }

        /// <summary>
        /// Sends the stored reference ID to the view, which can be -1 after ChangeReferencePhasor
        /// has cleared it.
        /// </summary>
        public void RefPhasorChanged() {
            View.SetRefPhasorColumn(m_ChartService.ReferencePhasor);
        }

        public void ChangeReferencePhasor(long id) {
            // Toggles the reference: with reference 12, passing 12 stores -1 (none), while passing
            // 7 stores 7.
            m_ChartService.ReferencePhasor = (id == m_ChartService.ReferencePhasor) ? -1 : id;
            // The notification comes after the store, so anything it triggers reads the new
            // ReferencePhasor.
            m_ChartService.ReferencePhasorChanged();
        }
        

        #region Private Methodes
        /// <summary>
        /// Builds seven columns per measurement: 0 ID, 1 name, 2 CType, 3 multiplier and unit name,
        /// 4 reference mark, 5 Class, 6 multiplier and unit ID. UpdateAllMeasurement uses the same
        /// layout for the other list.
        /// </summary>
        void UpdateSelectedMeasurement(List<IChartMeasurement> mList) {

            IChartMeasurement[] measasList = mList.ToArray();
            long refP = m_ChartService.ReferencePhasor;

            string[,] arr = new string[measasList.Length,7];

            for (int i = 0; i < measasList.Length; i++) {
                arr[i, 0] = measasList[i].ID.ToString();
                arr[i, 1] = measasList[i].Name;
                arr[i, 2] = measasList[i].CType.ToString();
                if (measasList[i].UType != null) {
                    // Joins the multiplier and the unit name as text for display.
                    arr[i, 3] = measasList[i].Multiplier + measasList[i].UType.Unit;
                    // Column 6 joins the multiplier with the unit's Id instead of its name.
                    arr[i, 6] = measasList[i].Multiplier + measasList[i].UType.Id.ToString();
                } else {
                    // A measurement without a unit type is shown as Binary, with "0" in the unit
                    // key column.
                    arr[i, 3] = "Binary";
                    arr[i, 6] = "0";
                }
                // Only a row whose ID equals the stored reference gets "x". Every other row gets
                // an empty string, not null.
                if (refP == measasList[i].ID) {
                    arr[i, 4] = "x";
                }
                else {
                    arr[i, 4] = "";
                }
                arr[i, 5] = measasList[i].Class.ToString();
                
            }

            View.UpdateSelectedMeasurementList(arr);
        }


        /// <summary>
        /// Same seven-column layout as UpdateSelectedMeasurement, sent to the all-measurements list
        /// instead.
        /// </summary>
        void UpdateAllMeasurement(List<IChartMeasurement> mList) {
            long refP = m_ChartService.ReferencePhasor;

            IChartMeasurement[] measasList = mList.ToArray();

            string[,] arr = new string[measasList.Length, 7];

            for (int i = 0; i < measasList.Length; i++) {
                arr[i, 0] = measasList[i].ID.ToString();
                arr[i, 1] = measasList[i].Name;
                arr[i, 2] = measasList[i].CType.ToString();
                if (measasList[i].UType != null) {
                    arr[i, 3] = measasList[i].Multiplier + measasList[i].UType.Unit;
                    arr[i, 6] = measasList[i].Multiplier + measasList[i].UType.Id.ToString();
                } else {
                    arr[i, 3] = "Binary";
                    arr[i, 6] = "0";
                }
                if (refP == measasList[i].ID) {
                    arr[i, 4] = "x";
                } else {
                    arr[i, 4] = "";
                }
                arr[i, 5] = measasList[i].Class.ToString();
            }

            View.UpdateAllMeasurementList(arr);
        }

        /// <summary>
        /// Loads only the all-measurements list; the selected list is filled later, through
        /// UpdateSelectedChannels.
        /// </summary>
        void GetMeasurements() {
            List<IChartMeasurement> allMeasurement = m_ChartService.GetAllMeasurement();
            UpdateAllMeasurement(allMeasurement);

            return;
        }

        void GetFormulas() {
            List<IxFunctionData> allFormula = new List<IxFunctionData>();
            allFormula = m_ChartService.GetAllFormula();

            IxFunctionData[] funcList = allFormula.ToArray();

            // Five columns per formula: ID, description, formula text, and the type and unit of
            // its first TypeInfos entry. Each formula therefore needs at least one TypeInfos
            // entry, and any entries after the first are not shown.
            string[,] arr = new string[funcList.Length, 5];

            for (int i = 0; i < funcList.Length; i++) {
                arr[i,0] = funcList[i].FunctionId.ToString();
                arr[i,1] = funcList[i].Description;
                arr[i,2] = funcList[i].Formula;
                arr[i,3] = funcList[i].TypeInfos[0].Type.ToString();
                arr[i, 4] = funcList[i].TypeInfos[0].Unit;
            }

            View.UpdateFormulaList(arr);
        }

        void GetNoseCurves() {
            List<INoseCurve> allNoseCurve = m_ChartService.GetAllNoseCurve();

            INoseCurve[] allNC = allNoseCurve.ToArray();
            // Two columns per nose curve: its ID and its name.
            string[,] arr = new string[allNC.Length, 2];

            for (int i = 0; i < allNC.Length; i++) {
                arr[i, 0] = allNC[i].NoseCurveID.ToString();
                arr[i, 1] = allNC[i].NoseCurveName;
            }

            View.UpdateNoseCurveList(arr);
        }

        void UpdatePropertyListSettings(String id)
        {
            // Replaces the view's favorites with the list the service keeps for this workspace
            // name.
            View.FavoriteSettings = m_ChartService.GetPropertyListViewFavorites(id);

        }

        #endregion
    }
}
