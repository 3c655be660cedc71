/*
 * Groups one chart control with its host Panel, the list items it shows, its row, its curve type
 * and a multiple-item flag, all as plain settable properties. With no constructor, every reference
 * starts as null, Row as 0 and CurveType as the enum's zero value.
 */
namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using AxCTSChartLib2_10_PQA;
    using SSIManagedLibrary;
    
    public class ChartTable
    {
        private AxCTSChartLib2_10_PQA.AxCTSChart _chart;
        private Panel _pan;
        /// <summary>
        /// Not created here; the getter returns the stored list itself, so callers that add items
        /// change it for all holders.
        /// </summary>
        private List<ListViewItem> _items;
        private int _row;
        private eChannelDataType _curveType;
        private bool _multipleItemHandling;

        public AxCTSChart Chart
        {
            get { return (this._chart); }
            set { _chart = value; }
        }

        public Panel Panel
        {
            get { return (this._pan); }
            set { _pan = value; }
        }

        public List<ListViewItem> Items
        {
            get { return (this._items); }
            set { _items = value; }
        }

        public int Row
        {
            get { return (this._row); }
            set { _row = value; }
        }

        public eChannelDataType CurveType
        {
            get { return (this._curveType); }
            set { _curveType = value; }
        }

        public bool MultipleItemHandling
        {
            get { return (this._multipleItemHandling); }
            set { _multipleItemHandling = value; }
        }
    }
}
