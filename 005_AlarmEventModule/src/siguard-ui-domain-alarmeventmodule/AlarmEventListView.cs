using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using SCSFContrib.CompositeUI.WinForms.SmartPartInfos;
using WeifenLuo.WinFormsUI.Docking;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
	/// <summary>
	/// AlarmListView is the view that shows the alarm events inside a grid.
	///  * The first (frozen) row of the grid holds the column filters.
	///  * Events later than the current locator are shown disabled.
	/// </summary>
    [SmartPart]
    public partial class AlarmListView : UserControl, IAlarmListView, ISmartPartInfoProvider
	{
        /// <summary>
        /// These must match the column layout built in PopulateDataGridView: Time at 0 and the
        /// hidden Id at 2.
        /// </summary>
        private const int _colTimeIndex = 0;
        private const int _colEventIdIndex = 2;
        private int _instanceCount = 0;
        /// <summary>
        /// This is set by AddRow during a batch and acted on by EndUpdate.
        /// </summary>
        private bool _sortNeeded = false;
        private int sortCount = 0;
        
        private AlarmListViewPresenter _presenter;
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Dock workspaces get the dock panel info with float and document settings. Any other
            // workspace gets a plain SmartPartInfo with the same title.
            if (smartPartInfoType.Name.Contains("Dock"))
            {
                SiguardDockPanelSmartPartInfo smartPartInfo = new SiguardDockPanelSmartPartInfo();
                smartPartInfo.Title = "Alarm List";
                smartPartInfo.Description = "SIGUARD PDP UI - Alarm List";
                smartPartInfo.SiguardDockType = eSiguardDocType.Document;
                smartPartInfo.FloatCanMaximize = true;
                smartPartInfo.FloatCanMinmize = true;
                smartPartInfo.FloatWidth = 750;
                smartPartInfo.FloatHeight = 400;
                smartPartInfo.SmartPartType = eSiguardSmartPartType.EventList;

                return smartPartInfo;
            }

            SmartPartInfo spi = new SmartPartInfo();
            spi.Title = "Alarm List";
            spi.Description = "SIGUARD PDP UI - Alarm List";
            return spi;
        }
        public AlarmListView()
		{
            InitializeComponent();
            Dock = DockStyle.Fill;

            // This needs eventList, which InitializeComponent creates.
            PopulateDataGridView();
        }

        [CreateNew]
        public AlarmListViewPresenter Presenter
        {
            set 
            {
                _presenter = value;
                // The back-reference lets the presenter drive this view as soon as it is injected.
                _presenter.View = this;
            }
        }

        public int InstanceCount
        {
            set { this._instanceCount = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The presenter is readied before base.OnLoad raises Load. EventListView_Load calls
            // _presenter.Loaded only after this.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        private void eventList_Busy(object sender, BusyEventArgs e)
        {
            this._presenter.SetClientBusy(e.State);
        }

        /// <summary>
        /// Called whenever the content of a cell is to be formatted.
        /// Used to format the timestamps of each event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">DataGridViewCellFormattingEventArgs that contains the event data.</param>
        private void eventList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                //Is the cell should be formated as a time cell?
                if (((AlarmEventList)eventList).LocatorColumnIndex == e.ColumnIndex && e.Value != null)
                {
                    // Only the displayed text changes. The cell value stays a long, so sorting and
                    // AddRow still compare raw timestamps.
                    e.Value = SiguardTimeConverter.EventListISOLocalTimeString((long)e.Value);
                    e.FormattingApplied = true;
                }

                //Is the cell should be formated as a date cell?
                if (((AlarmEventList)eventList).LocatorColumnIndex + 1 == e.ColumnIndex && e.Value != null)
                {
                    // The Date column is formatted from a long as well, so each row carries the
                    // timestamp in column 1 too.
                    e.Value = SiguardTimeConverter.EventListISOLocalDateString((long)e.Value);
                    e.FormattingApplied = true;
                }
            }
            catch (FormatException)
            {
                //Set the formatting flag to false if the cell could not be parsed in it's format
                e.FormattingApplied = false;
            }
        }

        /// <summary>
        /// Called after the data is Sorted
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void eventList_Sorted(object sender, EventArgs e)
        {
            /******************
             * Causes the control to display the 
             * most recent events (the highest locator values) 
             * at the bottom of the visible area.
             * 
             * previously found on
             * http://msdn2.microsoft.com/en-us/library/system.windows.forms.datagridview.sorted.aspx). 
             * On top of it the case where all lines are visible and FirstDisplayedScrollingRow is not needed, 
             * but is causing erros is considered.
             * 
             * ********/

            UpdateFirstDisplayedScrollingRowIndex();
        }

        /// <summary>
        /// Keeps the newest events in view. The scroll position changes only when there is more
        /// than the filter row and the displayed rows are taller than the frozen filter row alone.
        /// </summary>
        private void UpdateFirstDisplayedScrollingRowIndex()
        {
            /*************
             * Is need to update the FirstDisplayScrollingRowIndex 
             * by parts and not all by the EndUpdate, so it can be made faster
             * 
             * ***********/
            //Count number of visible rows.
            if (eventList.Rows.GetRowCount(DataGridViewElementStates.Visible) > 1)
            {
                //get Height of visible rows
                int visibleRowHeight = eventList.Rows.GetRowsHeight(DataGridViewElementStates.Displayed);
                //Is the visible area of the control not shows all the visible rows? (without the frozen rows ...)
                if (visibleRowHeight > 0 && visibleRowHeight > eventList.Rows.GetRowsHeight(DataGridViewElementStates.Visible | DataGridViewElementStates.Frozen))
                {
                    // Setting FirstDisplayedScrollingRowIndex can throw InvalidOperationException.
                    // When it does, the scroll position is left unchanged.
                    try
                    {
                        // In ascending order the newest event is the last row, so that row is
                        // scrolled into view.
                        if (eventList.SortOrderDirection == ListSortDirection.Ascending)
                        {
                            eventList.FirstDisplayedScrollingRowIndex = eventList.Rows.GetLastRow(DataGridViewElementStates.Visible);

                        }
                        else
                        {
                            // In descending order the newest event is the first row that is not
                            // frozen, directly below the filter row.
                            eventList.FirstDisplayedScrollingRowIndex = eventList.Rows.GetFirstRow(DataGridViewElementStates.Visible, DataGridViewElementStates.Frozen);
                        }
                    }
                    catch (InvalidOperationException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Method to update the DataGridView at the beginning
        /// </summary>
        private void PopulateDataGridView()
        {
            eventList.GridColor = Color.WhiteSmoke;
            // Create the columns
            eventList.ColumnCount = 9;

            eventList.Columns[0].Name = "Time";
            // This glyph matches the Descending SortOrderDirection set in the designer.
            eventList.Columns[0].HeaderCell.SortGlyphDirection = SortOrder.Descending;
            // AddRow, RemoveRow and the formatter assume the locator is column 0 and the date is
            // the column right after it.
            eventList.LocatorColumnIndex = 0;

            eventList.Columns[1].Name = "Date";
            // Only the Time column stays sortable.
            eventList.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[2].Name = "Id";
            eventList.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[3].Name = "Name";
            eventList.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
            eventList.DragDropIndicatorColumnIndex = 3;

            eventList.Columns[4].Name = "Event element";
            eventList.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[5].Name = "Incidence";
            eventList.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[6].Name = "Transition";
            eventList.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[7].Name = "Computer Name";
            eventList.Columns[7].SortMode = DataGridViewColumnSortMode.NotSortable;

            eventList.Columns[8].Name = "Message";
            eventList.Columns[8].SortMode = DataGridViewColumnSortMode.NotSortable;
            eventList.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            eventList.Columns[8].MinimumWidth = 50;

            // Create first row with filter
            DataGridViewRow filterRow = new DataGridViewRow();

            // no filter for time, date and id
            for (int i = 0; i < 3; ++i)
            {
                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                filterRow.Cells.Add(cell);
                cell.ReadOnly = true;
            }

            // filters for name, event element and incidence
            for (int i = 3; i < 6; ++i)
            {
                ComboBoxCellFilter cell = new ComboBoxCellFilter();
                cell.Items.Add("");
                filterRow.Cells.Add(cell);
            }

            // no filter for transition, computer name and free text message
            for (int i = 6; i < 9; ++i)
            {
                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                filterRow.Cells.Add(cell);
                cell.ReadOnly = true;
            }

            // Freezing pins the filter row at index 0 above the scrolling rows. AddRow starts at
            // index 1, and the descending scroll target excludes frozen rows.
            filterRow.Frozen = true;
            eventList.Rows.Add(filterRow);

            // hide id, transition and computer name columns
            eventList.Columns[2].Visible = false;
            eventList.Columns[6].Visible = false;
            eventList.Columns[7].Visible = false;
        }

        /// <summary>
        /// Called when the control is loaded.
        /// Let the presenter update the view and 
        /// updates the presenter of the view's state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EventListView_Load(object sender, EventArgs e)
        {
            eventList.InitContextMenuStrip();
            _presenter.Loaded();
            eventList.CheckTimeFrame();
        }

        /// <summary>
        /// Update the last known (current) locator.
        /// 
        /// </summary>
        /// <param name="currentLocator"></param>
        public void LocatorChanged(long currentLocator)
        {
            eventList.CurrentLocator = currentLocator;
            // This runs after CurrentLocator is assigned, so it uses the new value.
            eventList.CheckTimeFrame();
        }

        /// <summary>
        /// Called before the dataGridView is updated.
        /// </summary>
        public void StartUpdate(int rowsCount)
        {
            _sortNeeded = false;
            // The grid stays suspended while a batch of AddRow and RemoveRow calls runs.
            eventList.Suspended = true;
        }

        /// <summary>
        /// Called after the dataGridView is updated.
        /// </summary>
        public void EndUpdate()
        {
            eventList.Suspended = false;
            if (_sortNeeded)
                eventList.Sort(eventList.Columns[eventList.LocatorColumnIndex], eventList.SortOrderDirection);

            // This runs after every batch, whether or not a sort took place.
            UpdateFirstDisplayedScrollingRowIndex();
        }

        /// <summary>
        /// Method to add a row to the dataGridView,
        /// Used by the CallBack method from the SWIG class
        /// </summary>
        /// <param name="obj"></param>
        public void AddRow(ref object[] obj)
        {
            // Create a row and populate it with the message data.
            AlarmEventListRow row = new AlarmEventListRow();
            // CreateCells takes the values from obj in column order. obj must follow the
            // nine-column layout, with the long timestamp at index 0 and the id string at index 2.
            row.CreateCells(eventList, obj);

            row.ReadOnly = true;

            //Is the event list empty? The additional row is used for filters and therfore it will always contain one row.
            if (eventList.RowCount > 1)
            {  //No ...
                if (eventList.SortOrderDirection == ListSortDirection.Ascending)
                {
                    // Ascending order scans from both ends toward the middle, skipping the filter
                    // row at index 0. i looks for the first larger timestamp from the front, and j
                    // looks for a smaller one from the back. Example: with rows 10, 20, 30 and a
                    // new row of 25, the second pass finds 25 > 20 and inserts it at index 3,
                    // giving 10, 20, 25, 30.
                    int i = 1;
                    int j = eventList.RowCount;
                    while (i <= j)
                    {
                        --j;
                        if ((long)obj[_colTimeIndex] < (long)eventList.Rows[i].Cells[_colTimeIndex].Value)
                        {
                            eventList.Rows.Insert(i, row);
                            break;
                        }
                        //New element is supposed to be placed the last position
                        else if (i == (eventList.RowCount - 1))
                        {
                            eventList.Rows.Add(row);
                            break;
                        }
                        else //Look backwards for a smaller element
                        {
                            ++i;
                            if ((long)obj[_colTimeIndex] > (long)eventList.Rows[j].Cells[_colTimeIndex].Value)
                            {
                                eventList.Rows.Insert(j + 1, row);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Descending order inserts before the first row whose timestamp is less than
                    // or equal to the new one. Among equal timestamps, the row added last is shown
                    // first.
                    for (int i = 1; i < eventList.RowCount; ++i)
                    {
                        if ((long)obj[_colTimeIndex] >= (long)eventList.Rows[i].Cells[_colTimeIndex].Value)
                        {
                            eventList.Rows.Insert(i, row);
                            break;
                        }
                        //New element is supposed to be placed the last position
                        else if (i == (eventList.RowCount - 1))
                        {
                            eventList.Rows.Add(row);
                            break;
                        }
                    }
                }
            }
            else
            {
                eventList.Rows.Add(row);
            }

            // Disable row if it is in the future
            if ((long)obj[_colTimeIndex] > eventList.CurrentLocator)
                eventList.DisableRow(row);

            // This flag makes EndUpdate re-sort the whole list by the locator column. StartUpdate
            // clears it at the start of each batch.
            if (eventList.VisibleRowsAdded) //All Rows are visible due to the smaller list size.
                _sortNeeded = true;
        }


        public void RemoveRow(ref object[] obj)
        {
            // Get timestamp and event type (id) of the event that should be removed.
            long time = (long)obj[_colTimeIndex];
            string id = (string)obj[_colEventIdIndex];

            // Only the first row that matches both timestamp and event id is removed. The filter
            // row has no values in these cells, so the null checks skip it. The loop breaks right
            // after Remove, so enumeration never goes on over the changed collection.
            foreach (DataGridViewRow row in eventList.Rows)
            {
                if (row.Cells[_colTimeIndex].Value != null && (long)row.Cells[_colTimeIndex].Value == time
                    && row.Cells[_colEventIdIndex].Value != null && (string)row.Cells[_colEventIdIndex].Value == id)
              {
                    eventList.Rows.Remove(row);
                  row.Dispose();
                  break;
              }
            }
        }

        public XmlElement Serialize(XmlDocument xmlDoc)
        {
            return eventList.SerializeAppearance(xmlDoc);
        }
        public void Deserialize(XmlElement eventListXml)
        {
            eventList.DeserializeAppearance(eventListXml);
        }
	}
}
