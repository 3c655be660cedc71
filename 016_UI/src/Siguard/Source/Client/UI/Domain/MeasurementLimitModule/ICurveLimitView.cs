using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule
{
    /// <summary>
    /// a limit of the curve limit view's grid has been changed (value or state)
    /// </summary>
    public delegate void LimitChangedEventHandler(DataGridViewCell cell, NewLimitData newLimit);

    /// <summary>
    /// a limit cell of the curve limit view's grid is being edited (true) or not
    /// </summary>
    public delegate void CellEditEventHandler(object sender, bool state);

    public interface ICurveLimitView
    {
        event LimitChangedEventHandler OnLimitChanged;

        event CellEditEventHandler OnCellEdit;

        bool LimitChanged { set; }

        void SetFrameColor(Color frameColor);

        void SetCheckBoxColor(eLimitType limitType, Color newColor);

        void SetTextBoxColor(eLimitType limitType, Color newColor);

        void UpdateCurveLimit(Int64 id, List<LimitData> configLimits, List<LimitData> newLimits);
    }
}
