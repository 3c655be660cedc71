/*
 * Plain holder grouping a deck workspace, a chart control, an id, a signal number and a channel
 * data class. Each property simply gets or sets its backing field, with no validation or change
 * notification, so callers must fill every value they later read.
 */
using AxCTSChartLib2_10_PQA;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    public class LimitInfoViewData
    {
        #region Fields

        private DeckWorkspace _limitViewWorkspace;
        private AxCTSChart _chart;
        private long _id;
        private short _signalNumber;
        private SSIManagedLibrary.eChannelDataClass _class;

        #endregion

        #region Properties

        public DeckWorkspace LimitViewWorkspace
        {
            get { return _limitViewWorkspace; }
            set { _limitViewWorkspace = value; }
        }

        public AxCTSChart Chart
        {
            get { return _chart; }
            set { _chart = value; }
        }

        public long Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public short SignalNumber
        {
            get { return _signalNumber; }
            set { _signalNumber = value; }
        }

        public SSIManagedLibrary.eChannelDataClass Class
        {
            get { return _class; }
            set { _class = value; }
        }

        #endregion
    }
}
