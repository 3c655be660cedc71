 /*
  * Shows alarm and event records in a grid. Row 0 is a frozen filter row, and the rows after it
  * stay ordered by the long timestamp in column 0. The presenter feeds the grid in batches:
  * StartUpdate, then AddRow or RemoveRow for each event, then EndUpdate. EndUpdate re-sorts when
  * needed, scrolls to a row added while online and rechecks the time frame. Sorting is throttled
  * by a 500 ms timer that is only created in the Load handler, so EndUpdate must not be called
  * before the control has loaded.
  */
 using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using WeifenLuo.WinFormsUI.Docking;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    /// <summary>
    /// Represents view of the Event list.
    /// </summary>
    [SmartPart]
    public partial class EventListView : UserControl, IEventListView, ISmartPartInfoProvider
    {
        private long _instanceCount = 0;
        /// <summary>
        /// Row that EndUpdate scrolls to. 0 means none, because index 0 is the filter row. AddRow
        /// sets it only while the presenter reports online, and StartUpdate resets it.
        /// </summary>
        private int _lastAddedRowIndex = 0;
        /// <summary>
        /// Set by AddRow when the grid reports that visible rows were added, and cleared by
        /// StartUpdate. SortList sorts only while it is true.
        /// </summary>
        private bool _sortNeeded = false;
        /// <summary>
        /// Throttles sorting. EndUpdate sorts at once and starts the timer. Further EndUpdate calls
        /// within the 500 ms interval leave the sort to the single tick, which then stops the
        /// timer.
        /// </summary>
        private Timer _sortTimer;
        /// <summary >
        /// Indicates, that the dock state changed. Is set true by the presenter.
        /// </summary >
        private bool _dockStateChanged = false;
        /// <summary>
        /// Holds the title of the smartpart.
        /// </summary>
        private string _title;

        private EventListViewPresenter _presenter;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public EventListView()
        {
            // The grid must exist before PopulateDataGridView sets up its columns and filter row.
            // The presenter is injected only after construction, so nothing here may use it.
            InitializeComponent();
            Dock = DockStyle.Fill;
            PopulateDataGridView();
        }

        #region Testing reaction on Busy Signal

        private int sortCount = 0;
        #endregion

        /// <summary>
        /// Sets the presenter of this view.
        /// </summary>
        [CreateNew]
        public EventListViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Gets the Infos about this SmartPart
        /// </summary>
        /// <returns>Returns a dock panel info if a dock info type is requested,
        /// otherwise a plain smart part info.</returns>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // A requested info type whose name contains "Dock" gets dock-panel info that docks the
            // list at the bottom and floats it at 750 by 400. Any other type gets only a title and
            // description. Both branches store the title, which GetTitle returns and the presenter
            // compares with a floating tab's text. GetTitle stays null until this has run.
            if (smartPartInfoType.Name.Contains("Dock"))
            {
                SiguardDockPanelSmartPartInfo info = new SiguardDockPanelSmartPartInfo();
                info.Title = "Event List";
                _title = info.Title;
                info.Description = "SIGUARD PDP UI - Event List";
                info.SiguardDockType = eSiguardDocType.Bottom;
                info.FloatCanMaximize = true;
                info.FloatCanMinmize = true;
                info.FloatWidth = 750;
                info.FloatHeight = 400;
                info.SmartPartType = eSiguardSmartPartType.ApplicationWindow;
                return info;
            }
            else
            {
                SmartPartInfo info = new SmartPartInfo();
                info.Title = "Event List";
                _title = info.Title;
                info.Description = "SIGUARD PDP UI - Event List";
                return info;
            }
        }

        #region internal methods

        /// <summary>
        /// Sets the number of allowed instances of this smart part. This control serves
        /// just to know, if the smart part was initialized completely.
        /// </summary>
        public long InstanceCount
        {
            set
            {
                _instanceCount = value;
            }
        }
        
        
        protected override void OnLoad(EventArgs e)
        {
            // OnViewReady runs before base.OnLoad raises Load, so the presenter is told before
            // EventListView_Load subscribes it to the service.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The flag set by DockStateChanged is consumed by the next resize only. A floating
            // dock change therefore causes one time frame check, after the new size is applied.
            if (_dockStateChanged == true)
            {
                _dockStateChanged = false;
                eventList.CheckTimeFrame();
            }
        }

        private void eventList_Busy(object sender, BusyEventArgs e)
        {
            _presenter.SetClientBusy(e.State);
        }

        private void eventList_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            try
            {
                // Column 0 holds a long timestamp that is shown as local ISO time. The column
                // after it holds a long that is shown as a date. Null values, as in the filter
                // row, are left alone.
                if (eventList.LocatorColumnIndex == e.ColumnIndex)
                {
                    if (e.Value != null)
                    {
                        e.Value = SiguardTimeConverter.EventListISOLocalTimeString((long)e.Value);
                        e.FormattingApplied = true;
                    }
                }

                if (eventList.LocatorColumnIndex + 1 == e.ColumnIndex)
                {
                    if (e.Value != null)
                    {
                        e.Value = SiguardTimeConverter.EventListISOLocalDateString((long)e.Value);
                        e.FormattingApplied = true;
                    }
                }
            }
            catch (FormatException)
            {
                e.FormattingApplied = false;
            }
        }

        private void PopulateDataGridView()
        {
            // init DataGridView properties
            eventList.GridColor = System.Drawing.Color.WhiteSmoke;
            // Only column 0, the locator column, stays sortable, and its descending glyph matches
            // the grid's descending SortOrderDirection. The row methods rely on column 0 holding
            // the long time and column 2 the id string.
            eventList.ColumnCount = 9;
            eventList.Columns[0].Name = "Time";
            eventList.Columns[0].HeaderCell.SortGlyphDirection = SortOrder.Descending;
            eventList.LocatorColumnIndex = 0;

            eventList.Columns[1].Name = "Date";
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
          
            
            // Builds row 0, the filter row. Its Name, Event element and Incidence cells are
            // ComboBoxCellFilter cells, and the other cells are read-only. Its time and id cells
            // stay null, which is how the removal methods skip it and why data rows start at index
            // 1.
            DataGridViewRow row = new DataGridViewRow();
            // Locator column
            DataGridViewTextBoxCell timeCell = new DataGridViewTextBoxCell();
            row.Cells.Add(timeCell);
            timeCell.ReadOnly = true;
           
            DataGridViewTextBoxCell dateCell = new DataGridViewTextBoxCell();
            row.Cells.Add(dateCell);
            dateCell.ReadOnly = true;

            DataGridViewTextBoxCell idCell = new DataGridViewTextBoxCell();
            row.Cells.Add(idCell);
            idCell.ReadOnly = true;

            ComboBoxCellFilter nameCell = new ComboBoxCellFilter();
            nameCell.Items.Add("");//empty item for removing the filter this is needed, because a combobox always has a selected item further on
            row.Cells.Add(nameCell);

            ComboBoxCellFilter eventElementCell = new ComboBoxCellFilter();
            eventElementCell.Items.Add("");
            row.Cells.Add(eventElementCell);
    
            ComboBoxCellFilter incidenceCell = new ComboBoxCellFilter();
            incidenceCell.Items.Add("");
            row.Cells.Add(incidenceCell);
           
            DataGridViewTextBoxCell transitionCell = new DataGridViewTextBoxCell();
            row.Cells.Add(transitionCell);
            transitionCell.ReadOnly = true;

            DataGridViewTextBoxCell computerNameCell = new DataGridViewTextBoxCell();
            row.Cells.Add(computerNameCell);
            computerNameCell.ReadOnly = true;

            DataGridViewTextBoxCell messageCell = new DataGridViewTextBoxCell();
            row.Cells.Add(messageCell);
            messageCell.ReadOnly = true;

            // Freezing keeps the filter row on top while the data rows scroll. EndUpdate compares
            // against the height of frozen visible rows for the same reason.
            row.Frozen = true;
            eventList.Rows.Add(row);

            // Id and Computer Name keep their values but are hidden. RemoveRow still matches on
            // the hidden Id cell.
            eventList.Columns[2].Visible = false;
            eventList.Columns[6].Visible = true;
            eventList.Columns[7].Visible = false;
        }

        private void EventListView_Load(object sender, EventArgs e)
        {
            // The timer is created here, before the presenter subscribes to the service, so it
            // exists by the time EndUpdate runs.
            eventList.InitContextMenuStrip();
            _sortTimer = new Timer();
            _sortTimer.Interval = 500;
            _sortTimer.Tick += new EventHandler(sortTimer_Tick);
            _presenter.Loaded();
            eventList.CheckTimeFrame();
        }

        #endregion

        #region IEventListView Members
        
        public void DockStateChanged()
        {
            // Only marks the change. The time frame check waits for the next OnResize.
            _dockStateChanged = true;
        }

        public string GetTitle()
        {
            return _title;
        }

        public void LocatorChanged(long currentLocator)
        {
            // AddRow disables rows later than this value. CheckTimeFrame then lets the grid react
            // to the new locator.
            eventList.CurrentLocator = currentLocator;
            eventList.CheckTimeFrame();
        }

        public void StartUpdate(int rowsCount)
        {
            // Starts a batch: suspends the grid and drops any pending sort flag and scroll target.
            _sortNeeded = false;
            eventList.Suspended = true;
            _lastAddedRowIndex = 0;
        }

        public void EndUpdate()
        {
            eventList.Suspended = false;
            // If no sort ran in the last 500 ms, the list is sorted now and the timer is started.
            // Otherwise the running timer's tick does the deferred sort.
            if (!_sortTimer.Enabled)
            {
                SortList();
                _sortTimer.Enabled = true;
            }
            
            // A row recorded by AddRow while online becomes the first scrolling row. The row must
            // be visible, and the displayed rows must be taller than the frozen filter row alone,
            // so that scrolling rows are actually on screen.
            if (_lastAddedRowIndex > 0)
            {
                if (eventList.Rows[_lastAddedRowIndex].Visible)
                {
                    int displayedRowsHeight = eventList.Rows.GetRowsHeight(DataGridViewElementStates.Displayed);
                    if (displayedRowsHeight > 0)
                    {
                        if (displayedRowsHeight > eventList.Rows.GetRowsHeight(DataGridViewElementStates.Frozen
                            | DataGridViewElementStates.Visible))
                        {
                            eventList.FirstDisplayedScrollingRowIndex = _lastAddedRowIndex;
                        }
                    }
                }
            }
             eventList.CheckTimeFrame();
        }

        private void sortTimer_Tick(object sender, EventArgs e)
        {
            SortList();
            _sortTimer.Enabled = false;
        }

        /// <summary>
        /// Sorts on the locator column in the grid's current direction, and only when AddRow
        /// flagged visible rows since the last StartUpdate.
        /// </summary>
        private void SortList()
        {
            if (_sortNeeded)
                eventList.Sort(eventList.Columns[eventList.LocatorColumnIndex], eventList.SortOrderDirection);
        }

        /// <summary>
        /// Builds a read-only row from the serialized values and places it by its timestamp in
        /// obj[0], assuming rows 1 onward are already ordered in the grid's direction.
        /// </summary>
        public void AddRow(ref object[] obj)
        {
            AlarmEventListRow row = new AlarmEventListRow();
            row.CreateCells(eventList, obj);
            row.ReadOnly = true;

            if (eventList.RowCount > 1)
            {
                if (eventList.SortOrderDirection == ListSortDirection.Ascending)
                {
                    // Ascending order is searched from both ends: i moves forward from row 1 and j
                    // back from the last row. The new row goes before the first row i that is
                    // later than it, or after the first row j that is earlier. Example: rows 10,
                    // 20, 30 and a new 25. The first pass finds nothing. On the second pass j is 2
                    // and 25 > 20, so the row is inserted at index 3, giving 10, 20, 25, 30.
                    for (int i = 1, j = eventList.RowCount; i <= j; )
                    {
                        j--;
                        if (((long)obj[0]) < (long)eventList.Rows[i].Cells[0].Value)
                        {
                            eventList.Rows.Insert(i, row);
                            break;
                        }

                        if (i == eventList.RowCount - 1)
                        {
                            eventList.Rows.Add(row);
                            if (_presenter.Online)
                            {
                                _lastAddedRowIndex = i;
                            }
                            break;
                        }
                        i++;

                        if (((long)obj[0]) > (long)eventList.Rows[j].Cells[0].Value)
                        {
                            if (j == eventList.RowCount - 1)
                                eventList.Rows.Add(row);
                            else
                                eventList.Rows.Insert(j + 1, row);
                            if (_presenter.Online)
                            {
                                _lastAddedRowIndex = j + 1;
                            }
                            break;
                        }
                    }
                }
                else
                {
                    // Descending order is scanned from row 1. The row goes above the first row
                    // whose time is less than or equal to its own, so equal times land above
                    // existing ones. For rows 30, 20, 10 a new 20 goes in at index 2. If no row
                    // qualifies, it is appended.
                    for (int i = 1; i < eventList.RowCount; i++)
                    {
                        if (((long)obj[0]) >= (long)eventList.Rows[i].Cells[0].Value)
                        {
                            eventList.Rows.Insert(i, row);
                            if (i == 1 && _presenter.Online)
                            {
                                _lastAddedRowIndex = i;
                            }
                            break;
                        }
                        else
                        {
                            if (i == eventList.RowCount - 1)
                            {
                                eventList.Rows.Add(row);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                eventList.Rows.Add(row);

            }
            // Events later than the grid's current locator are still added, but disabled.
            if (((long)obj[0]) > eventList.CurrentLocator)
                eventList.DisableRow(row);

            if (eventList.VisibleRowsAdded)
                _sortNeeded = true;
        }

        public void RemoveRow(ref object[] obj)
        {
            // An event is identified by its time in obj[0] plus the id string in obj[2], which are
            // compared with column 0 and hidden column 2. Rows with null cells, such as the filter
            // row, are skipped. Only the first match is removed, and the break ends the
            // enumeration right after the collection changes.
            long time = (long)obj[0];
            string guid = (string)obj[2];
            foreach (DataGridViewRow row in eventList.Rows)
            {
                if (row.Cells[0].Value != null && ((long)row.Cells[0].Value == time))
                {
                    if (row.Cells[2].Value != null && ((string)row.Cells[2].Value == guid))
                    {
                        eventList.Rows.Remove(row);
                        row.Dispose();
                        break;
                    }
                }
            }
        }

        public void RemoveRowsOutsideLeftRightLocator(long locatorLeft, long locatorRight)
        {
            // Rows are collected first and removed afterwards, because removing from
            // eventList.Rows while enumerating it would change the collection in use. Rows exactly
            // on either bound are kept.
            List<DataGridViewRow> removeRows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in eventList.Rows)
            {
                if (row.Cells[0].Value != null)
                {
                    if (((long)row.Cells[0].Value < locatorLeft || ((long)row.Cells[0].Value > locatorRight)))
                    {
                        removeRows.Add(row);
                    }
                }
            }
            foreach (DataGridViewRow removeRow in removeRows)
            {
                eventList.Rows.Remove(removeRow);
                removeRow.Dispose();
            }
        }

        public void RemoveRowsInTimeRange(long left, long right)
        {
            // Both bounds are inclusive: with left 100 and right 200, rows at 100 and at 200 are
            // removed. The presenter passes long.MaxValue as right to clear everything from left
            // onward.
            List<DataGridViewRow> removeRows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in eventList.Rows)
            {
                if (row.Cells[0].Value != null)
                {
                   if ((long)row.Cells[0].Value >= left && (long)row.Cells[0].Value <= right)
                   {
                        removeRows.Add(row);
                   }
                }
            }
            foreach (DataGridViewRow removeRow in removeRows)
            {
                eventList.Rows.Remove(removeRow);
                removeRow.Dispose();
            }
        }

        #endregion

        #region manage settings
        /// <summary>
        /// Serializes the properties of the AlarmEventList
        /// </summary>
        public XmlElement Serialize(XmlDocument xmlDoc)
        {
            return eventList.SerializeAppearance(xmlDoc);
        }

        /// <summary>
        /// Populates the appearance properties of the AlarmEventList
        /// </summary>
        /// <param name="eventListXml"></param>
        public void Deserialize(XmlElement eventListXml)
        {
            eventList.DeserializeAppearance(eventListXml);
        }

        #endregion
    }
}
