/*
 * Carries the details needed to close a limit view: the view control, the measurement id and
 * class, whether the diagram was closed, and whether chart-control handling applies. The only
 * constructor takes all five values, so no instance exists with them unset, though each property
 * can still be overwritten later.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    public class CloseLimitViewData
    {
        /// <summary>
        /// Held as a plain Control reference; the constructor stores whatever is passed, including
        /// null.
        /// </summary>
        private Control _smartPart;
        private long _measId;
        private eChannelDataClass _measClass;
        private bool _diagramClosed;
        private bool _CTSChartHandling;

        public CloseLimitViewData(Control smartPart, long measId, eChannelDataClass measClass, bool diagramClosed, bool ctsChartHandling)
        {
            _smartPart = smartPart;
            _measId = measId;
            _measClass = measClass;
            _diagramClosed = diagramClosed;
            _CTSChartHandling = ctsChartHandling; // Flag to identify ctschart handling modul.
        }

        public Control SmartPart
        {
            get { return (this._smartPart); }
            set { _smartPart = value; }
        }

        public long MeasurementId
        {
            get { return (this._measId); }
            set { _measId = value; }
        }

        public eChannelDataClass MeasurementClass
        {
            get { return (this._measClass); }
            set { _measClass = value; }
        }

        public bool DiagramClosed
        {
            get { return (this._diagramClosed); }
            set { _diagramClosed = value; }
        }

        public bool CTSChartHandling
        {
            get { return (this._CTSChartHandling); }
            set { _CTSChartHandling = value; }
        }
    }
}
