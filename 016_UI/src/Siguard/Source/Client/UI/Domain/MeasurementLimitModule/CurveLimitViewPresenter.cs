using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule
{
    /// <summary>
    /// Curve limit model: shows the limits of the measurement of a curve in its CurveLimitView
    /// and passes the changed limits to the limit service.
    /// </summary>
    public class CurveLimitViewPresenter : Presenter<ICurveLimitView>
    {
        private ILimitService m_LimitService;
        private Int64 m_MeasId;

        [ServiceDependency]
        public ILimitService M_LimitService
        {
            set { m_LimitService = value; }
        }

        protected override void OnViewSet()
        {
            View.OnLimitChanged += new LimitChangedEventHandler(View_OnLimitChanged);
            View.OnCellEdit += new CellEditEventHandler(View_OnCellEdit);

            m_LimitService.SetCurveLimitCallback(new SetCurveLimCallback(SetCurveLimitValues));
            m_LimitService.ChangeCurveLimitCallback(new ChangeCurveLimCallback(ChangeCurveLimitValues));
            m_LimitService.SetLimitChangedCallback(new SetLimChangedCallback(SetLimitChanged));

            // fill the limit table controls: the changes of the curve limit are kept there
            m_LimitService.GetLimitData(m_LimitService.CheckSelectedMeasurementList ? 0 : 1);
        }

        //set the curve limit from the config values and the table limit (GetMeasurementLimit)
        private void SetCurveLimitValues(Int64 measId, List<LimitData> configLimits, List<LimitData> newLimits)
        {
            m_MeasId = measId;
            LimitTable curveLimit = m_LimitService.CurveLimitList.Find(delegate(LimitTable limit) { return limit.MeasId == measId; });
            if (curveLimit == null)
            {
                curveLimit = new LimitTable();
                curveLimit.MeasId = measId;
                m_LimitService.CurveLimitList.Add(curveLimit);
            }
            curveLimit.ConfigLimits = configLimits;
            curveLimit.NewLimits = newLimits;
            View.UpdateCurveLimit(measId, configLimits, newLimits);
        }

        //the limit table has been updated: show its limits of the measurement again
        private void ChangeCurveLimitValues(Control smartPart)
        {
            m_LimitService.GetMeasurementLimit(m_MeasId);
        }

        private void SetLimitChanged(bool changed)
        {
            View.LimitChanged = changed;
        }

        //pass the changed limit to the table limit and color its cell as the table does
        private void View_OnLimitChanged(DataGridViewCell cell, NewLimitData newLimit)
        {
            Color newColor = m_LimitService.SetNewTableLimit(newLimit);
            if (newLimit.StateChanged)
            {
                View.SetCheckBoxColor(newLimit.LimitType, newColor);
            }
            else
            {
                View.SetTextBoxColor(newLimit.LimitType, newColor);
            }
        }

        private void View_OnCellEdit(object sender, bool state)
        {
            m_LimitService.CellEdit(state);
        }
    }
}
