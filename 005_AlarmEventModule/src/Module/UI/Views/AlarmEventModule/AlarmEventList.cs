/*
 * Shows alarm and event records in a grid whose row 0 holds combo-box filter cells and whose other
 * rows hold a long value in the locator column. CheckTimeFrame tests each row's value against the
 * left, current and right bounds chosen by LocatorState. It grays out rows outside those bounds
 * and records the boundary row indexes that OnPaint draws as lines, then scrolls toward the
 * current-bound row. Sort keeps row 0 first and orders the other rows by that long value before
 * running CheckTimeFrame again; header clicks and filter edits lead there too. Filter combo lists
 * grow in OnRowsAdded and shrink in OnRemoveRows, column layout round-trips through
 * SerializeAppearance and DeserializeAppearance, and the Busy event reports scrolling and filter
 * editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.AlarmEventModule
{
    /// <summary>
    /// Carries the flag that OnBusy hands to Busy subscribers: true while a scroll or filter edit
    /// is in progress, false when it ends.
    /// </summary>
    public class BusyEventArgs : EventArgs
    {
        private bool _state;
        public BusyEventArgs(bool state)
        {
            this._state = state;
        }
        public bool State
        {
            get { return this._state; }
        }
    }
   
    /// <summary>
    /// Grid whose row 0 is kept for filter cells; sorting, selection, locator marking and the
    /// filter combo lists all skip or special-case that row, so it must be the first row added.
    /// </summary>
    public class AlarmEventList : System.Windows.Forms.DataGridView
    {
        /// <summary>
        /// Public column name texts; inside this grid, columns are looked up only by their Name, as
        /// DeserializeAppearance and the column visibility menu do.
        /// </summary>
        public const string columnNameTime = "Time";
        public const string columnNameDate = "Date";
        public const string columnNameId = "Id";
        public const string columnNameName = "Name";
        public const string columnNameEventElement = "Event element";
        public const string columnNameIncidence = "Incidence";
        public const string columnNameTransition = "Transition";
        public const string columnNameComputerName = "Computer Name";
        public const string columnNameMessage = "Message";
        /// <summary>
        /// Three-pixel black pen for the current-bound line, created once in the constructor and
        /// released in Dispose.
        /// </summary>
        private Pen _currentLocatorPen;
        /// <summary>
        /// Boundary row indexes set by CheckTimeFrame and read by OnPaint; 0 means no boundary was
        /// found, because row 0 is the filter row and every drawing test requires an index above 0.
        /// </summary>
        private int _currentLocatorRowIndex;
        private int _leftLocatorRowIndex;
        private int _rightLocatorRowIndex;
        /// <summary>
        /// Drag threshold box centred on the last mouse-down point, or Rectangle.Empty when that
        /// press was not on a row, which keeps OnMouseMove from starting a drag.
        /// </summary>
        private System.Drawing.Rectangle _dragBoxFromMouseDown;
        /// <summary>
        /// Row under the last mouse-down, used as the drag source row; -1 when the press missed
        /// every row.
        /// </summary>
        private int _rowIndexFromMouseDown;
        private bool _dragdropbusy;
        private string _oldFilterText;
        /// <summary>
        /// Direction of the last sort, Descending by default; CheckTimeFrame, OnPaint,
        /// ScrollGridOnLocatorChange and GetVisibleRowIndex use it to choose which side of a row
        /// counts as the boundary.
        /// </summary>
        private System.ComponentModel.ListSortDirection _sortOrderDirection;


        /// <summary>
        /// A new tooltip is created each time a filter combo starts editing; hookedCombo_DrawItem
        /// uses it to show item text that is too wide.
        /// </summary>
        private ToolTip _hookedComboLongTextTip;
        /// <summary>
        /// Combo editing control of the filter cell being edited, read by the draw handler.
        /// </summary>
        private ComboBox _hookedCombo;

        /// <summary>
        /// Bit flags that choose which bounds CheckTimeFrame tests and OnPaint draws; for example
        /// ShowCurrentLeft is 4 | 1 = 5, so the current and left bounds are used and the right one
        /// is not.
        /// </summary>
        [Flags]
        public enum LocatorStates { None = 0, ShowLeft = 1, ShowRight = 2, ShowLeftRight = ShowLeft | ShowRight, ShowCurrent = 4, ShowCurrentLeft = ShowCurrent | ShowLeft, ShowCurrentRight = ShowCurrent | ShowRight, ShowAll = ShowCurrent | ShowLeft | ShowRight };

        /// <summary>
        /// Column whose cell value is compared with the locators; defaults to 0. A non-null cell
        /// there must hold a boxed long, because CheckTimeFrame and Sort cast straight to long.
        /// </summary>
        public int LocatorColumnIndex { get; set; }

        /// <summary>
        /// Column over which the cursor turns into a hand on data rows; the default of -1 leaves
        /// the cursor unchanged over every cell.
        /// </summary>
        public int DragDropIndicatorColumnIndex { get; set; }

        public LocatorStates LocatorState { get; set; }

        enum Direction
        {
            Left,
            Right
        };

        public long LeftTimeFrame { get; set; }

        /// <summary>
        /// With ShowLeft set, rows whose value is below this bound are grayed, unless the current
        /// or right test already caught them.
        /// </summary>
        public long LeftLocator { get; set; }

        /// <summary>
        /// With ShowCurrent set, rows above this bound are grayed. This test runs before the right
        /// one, so a row above both bounds counts only toward the current boundary.
        /// </summary>
        public long CurrentLocator { get; set; }

        /// <summary>
        /// With ShowRight set, rows above this bound are grayed when the current test did not
        /// already catch them.
        /// </summary>
        public long RightLocator { get; set; }

        public long RightTimeFrame { get; set; }
        /// <summary>
        /// Exposed as VisibleRowsAdded; Sort sets it to true and OnRowsAdded changes it while it
        /// runs.
        /// </summary>
        bool _sortNeeded;
        /// <summary>
        /// While true, OnRowStateChanged does not pass row state changes to the base grid.
        /// </summary>
        bool _suspended;

        public ListSortDirection SortOrderDirection
        {
            set { _sortOrderDirection = value; }
            get {return _sortOrderDirection;}
        }


        public bool Suspended
        {
            get { return _suspended; }
            // When the value goes from true to false, row 1's visibility is flipped and set back.
            // The value ends up unchanged, but the grid's row state handling runs again now that
            // OnRowStateChanged forwards it. Row 1 is the first row after the filter row.
            set {
                if (_suspended != value) {
                    _suspended = value;
                    if (!_suspended)
                    {
                        if (this.Rows.Count > 1) {
                            bool isVisible = this.Rows[1].Visible;
                            this.Rows[1].Visible = !isVisible;
                            this.Rows[1].Visible = isVisible;
                        }
                    }
                }
            }
        }
        public bool VisibleRowsAdded
        {
            get {
                return _sortNeeded;
            }
        }

        /// <summary>
        /// Fixes the grid to full-row selection with no user-added, deleted or resized rows and no
        /// row headers. Cells enter edit mode as soon as they get focus, so one click opens a
        /// filter combo.
        /// </summary>
        public AlarmEventList()
            : base()
        {
            _currentLocatorPen = new Pen(Color.Black, 3.0f);
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            EditMode = DataGridViewEditMode.EditOnEnter;

            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            this.LocatorColumnIndex = 0;
            this.DragDropIndicatorColumnIndex = -1;

            this.DoubleBuffered = true;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            _sortNeeded = false;
            _sortOrderDirection = ListSortDirection.Descending;

            // Controls[0] and Controls[1] are taken to be the grid's horizontal and vertical
            // scroll bars; their Scroll events feed the Busy event.
            HScrollBar hScroll = this.Controls[0] as HScrollBar;
            hScroll.Scroll += new ScrollEventHandler(hScroll_Scroll);

            VScrollBar vScroll = this.Controls[1] as VScrollBar;
            vScroll.Scroll += new ScrollEventHandler(vScroll_Scroll);

            // The container owns the column context menu, so Dispose releases the menu when it
            // disposes the container.
            this._components = new System.ComponentModel.Container();

            this.SuspendLayout();

            // --------------------------------
            // contextMenuStripAlarmEventList
            // --------------------------------
            this.cmsColumnVisibility = new System.Windows.Forms.ContextMenuStrip(this._components);
            this.cmsColumnVisibility.Name = "contextMenuStripAlarmEventList";
            this.cmsColumnVisibility.Size = new System.Drawing.Size(153, 26);
            // Clicking a menu item toggles the column of the same name; opening the menu refreshes
            // the optional row-count item.
            this.cmsColumnVisibility.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmsColumnVisibility_ItemClicked);
            this.cmsColumnVisibility.Opened += new System.EventHandler(this.cmsColumnVisibility_Opened);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clears the three boundary indexes, then sorts every row into one case: over the current
        /// bound, over the right bound, under the left bound, or in range. Out-of-range rows are
        /// grayed and in-range rows restored. Example, descending with values 50, 40, 30, 20, 10 in
        /// rows 1 to 5 and CurrentLocator 35: rows 1 and 2 are grayed, the boundary becomes 2, and
        /// OnPaint draws under row 2.
        /// </summary>
        public void CheckTimeFrame()
        {
            _currentLocatorRowIndex = 0;
            _rightLocatorRowIndex = 0;
            _leftLocatorRowIndex = 0;
            foreach (DataGridViewRow row in Rows)
            {
                // Rows with a null locator value are neither grayed nor restored and never become
                // a boundary.
                if (row.Cells[this.LocatorColumnIndex].Value == null)
                {
                    // skip this row
                }
                else if ((this.LocatorState & LocatorStates.ShowCurrent) == LocatorStates.ShowCurrent
                    && (long)(row.Cells[this.LocatorColumnIndex].Value) > this.CurrentLocator)
                {
                    // Ascending order puts rows over the bound at the end, so the lowest such
                    // index is kept; the == 0 test accepts the first hit, since 0 means unset.
                    // Descending order puts them at the start, so the highest index is kept.
                    // Either way the boundary is the row next to the in-range rows.
                    if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                    {
                        if (row.Index < _currentLocatorRowIndex || _currentLocatorRowIndex == 0)
                        {
                            _currentLocatorRowIndex = row.Index;
                        }
                    }
                    else
                    {
                        if (row.Index > _currentLocatorRowIndex)
                        {
                            _currentLocatorRowIndex = row.Index;
                        }

                    }

                    DisableRow(row);
                }
                else if ((this.LocatorState & LocatorStates.ShowRight) == LocatorStates.ShowRight
                        && (long)(row.Cells[this.LocatorColumnIndex].Value) > this.RightLocator)
                {
                    // Same choice as for the current bound: lowest index when ascending, highest
                    // when descending.
                    if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                    {
                        if (row.Index < _rightLocatorRowIndex || _rightLocatorRowIndex == 0)
                        {
                            _rightLocatorRowIndex = row.Index;
                        }
                    }
                    else
                    {
                        if (row.Index > _rightLocatorRowIndex)
                        {
                            _rightLocatorRowIndex = row.Index;
                        }

                    }
                    DisableRow(row);
                }
                else if ((this.LocatorState & LocatorStates.ShowLeft) == LocatorStates.ShowLeft
                        && (long)(row.Cells[this.LocatorColumnIndex].Value) < this.LeftLocator)
                {
                    // Rows under the left bound sit at the start when ascending and at the end
                    // when descending, so the choice is reversed: highest index when ascending,
                    // lowest when descending.
                    if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                    {
                        if (row.Index > _leftLocatorRowIndex)
                        {
                            _leftLocatorRowIndex = row.Index;
                        }
                    }
                    else
                    {
                        if (row.Index < _leftLocatorRowIndex || _leftLocatorRowIndex == 0)
                        {
                            _leftLocatorRowIndex = row.Index;
                        }

                    }                 
                    DisableRow(row);
                }
                else
                {
                    EnableRow(row);
                }
            }
            // Brings the current-bound row into view; an index of 0 leaves the scroll position
            // alone.
            ScrollGridOnLocatorChange(_currentLocatorRowIndex);
        }

        private System.Windows.Forms.ContextMenuStrip cmsColumnVisibility;
        private System.ComponentModel.IContainer _components;


        /// <summary>
        /// Rebuilds the column menu from the columns that exist now, so it must run after the
        /// columns are added and again whenever they change. Each item takes its column's name,
        /// which cmsColumnVisibility_ItemClicked uses to find the column, and its check mark
        /// mirrors the column's visibility.
        /// </summary>
        public void InitContextMenuStrip()
        {
            if (this.cmsColumnVisibility != null && this.cmsColumnVisibility.Items != null && this.cmsColumnVisibility.Items.Count > 0)
            {
                this.cmsColumnVisibility.Items.Clear();
            }

            int cntColumns = this.ColumnCount;
            for (int i = 0; i < cntColumns; i++)
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();
                item.Text = this.Columns[i].Name;
                item.Name = this.Columns[i].Name;
                item.Checked = this.Columns[i].Visible;
                item.CheckOnClick = true;
                if (i == 0)
                {
                    // Disable hiding of time column
                    item.Enabled = false;
                }
                this.cmsColumnVisibility.Items.Add(item);
            }

            // A command-line argument starting with -tracemode, in any letter case, adds a
            // DebugRowCount item with no text; cmsColumnVisibility_Opened fills in its text each
            // time the menu opens.
            foreach (string arg in Environment.GetCommandLineArgs())
            {
                if (arg.ToLower().StartsWith("-tracemode"))
                {
                    System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem();
                    item.Name = "DebugRowCount";
                    this.cmsColumnVisibility.Items.Add(item);
                    break;
                }
            }

            // The menu opens from the column headers only, never from data cells.
            foreach (DataGridViewColumn column in this.Columns)
            {
                column.HeaderCell.ContextMenuStrip = this.cmsColumnVisibility;
           }
        }

        /// <summary>
        /// Handles a collection change: on Remove, a removed row's value is dropped from a filter
        /// combo's list only when no other row still holds it and the combo's current value differs
        /// from it. Example: removing the only row whose cell reads "X" while the filter is on
        /// another value removes "X"; if a second row also reads "X", it stays.
        /// </summary>
        public void OnRemoveRows(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (e.Action == System.ComponentModel.CollectionChangeAction.Remove)
            {
                DataGridViewRow row = (DataGridViewRow)e.Element;

                foreach (DataGridViewCell cell in Rows[0].Cells)
                {
                    ComboBoxCellFilter cbCell = cell as ComboBoxCellFilter;

                    object cellValue = row.Cells[cell.ColumnIndex].Value;
                    bool valueExists = false;

                    if (cbCell != null && cbCell.Items.Contains(cellValue))
                    {
                        // The removed row's own index is skipped, so the row is not counted if it
                        // is still in Rows while this handler runs.
                        foreach (DataGridViewRow otherRow in Rows)
                        {
                            if (((otherRow.Index != row.Index) && object.Equals(otherRow.Cells[cell.ColumnIndex].Value, cellValue)) || ((string)cbCell.Value == (string)cellValue))
                            {
                                valueExists = true;
                            }
                        }
                        if (!valueExists)
                        {
                            cbCell.Items.Remove(cellValue);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Writes one Column element per column with its name, display position, visibility, sort
        /// arrow and width. The values come from ToString, so visibility is written as True or
        /// False, the text DeserializeAppearance checks for.
        /// </summary>
        public XmlElement SerializeAppearance(XmlDocument xmlDoc)
        {
            XmlElement eventListXml = xmlDoc.CreateElement("Appearance");
            XmlElement columnsXml = xmlDoc.CreateElement("Columns");
            eventListXml.AppendChild(columnsXml);
            XmlElement columnElement;
            foreach (DataGridViewColumn column in this.Columns)
            {
                columnElement = xmlDoc.CreateElement("Column");
                columnElement.SetAttribute("Name", column.Name);
                columnElement.SetAttribute("DisplayIndex", column.DisplayIndex.ToString());
                columnElement.SetAttribute("Visible", column.Visible.ToString());
                columnElement.SetAttribute("SortDirection", column.HeaderCell.SortGlyphDirection.ToString());
                columnElement.SetAttribute("Width", column.Width.ToString());
                columnsXml.AppendChild(columnElement);
            }
            return eventListXml;

        }
        /// <summary>
        /// Matches each Column element to a column by Name and skips names the grid does not have.
        /// The DisplayIndex, Visible, SortDirection and Width attributes are read without null
        /// checks, so each must be present. Afterwards the last visible column is set to fill the
        /// remaining width.
        /// </summary>
        public void DeserializeAppearance(XmlElement eventListXml)
        {
            XmlNodeList columnsXml = eventListXml.GetElementsByTagName("Column");
            foreach (XmlNode xml in columnsXml)
            {
                if (xml.NodeType == XmlNodeType.Element)
                {
                    XmlElement element = (XmlElement)xml;
                    XmlAttribute attribute = element.GetAttributeNode("Name");
                    DataGridViewColumn column = this.Columns[attribute.Value];
                    if (column == null)
                    {
                        continue;
                    }
                    attribute = element.GetAttributeNode("DisplayIndex");
                    column.DisplayIndex = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                    attribute = element.GetAttributeNode("Visible");
                    // Only the exact text True makes the column visible; any other text hides it.
                    column.Visible = (attribute.Value == "True" ? true : false);
                    attribute = element.GetAttributeNode("SortDirection");
                    column.HeaderCell.SortGlyphDirection = (SortOrder)Enum.Parse(typeof(SortOrder), attribute.Value);
                    // Column 0's stored arrow also restores the list direction; an arrow of None
                    // maps to Descending.
                    if (column.Index == 0)
                    {
                        this.SortOrderDirection = (column.HeaderCell.SortGlyphDirection == SortOrder.Ascending ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
                    }
                    attribute = element.GetAttributeNode("Width");
                    column.Width = int.Parse(attribute.Value, CultureInfo.InvariantCulture);
                }
            }
            SetLastColumnAutoSizeColumnModeFill();
        }

        #region DataGridView Overriden Methods
        /// <summary>
        /// The last visible column can change when columns are moved, so the fill column is chosen
        /// again.
        /// </summary>
        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);
            SetLastColumnAutoSizeColumnModeFill();
        }
        /// <summary>
        /// The comparer puts row 0 ahead of every other row and orders the rest by their long cell
        /// values times sign. Example: descending (sign -1) with values 10 and 20 gives -1 × -1 =
        /// 1, so 20 sorts first. Every row but row 0 must hold a long in that column.
        /// </summary>
        public override void Sort(DataGridViewColumn dataGridViewColumn, System.ComponentModel.ListSortDirection direction)
        {
            SortOrderDirection = direction;
            // mono's Sort(column, direction) parses the formatted times as numbers and never asks OnSortCompare:
            // the filter row (row 0) first, then the rows by their time value in the direction
            int sign = direction == ListSortDirection.Ascending ? 1 : -1;
            base.Sort(Comparer<DataGridViewRow>.Create((x, y) => x == y ? 0 : x.Index == 0 ? -1 : y.Index == 0 ? 1 :
                sign * ((long)x.Cells[dataGridViewColumn.Index].Value).CompareTo((long)y.Cells[dataGridViewColumn.Index].Value)));
            // The arrow is set by hand because a comparer sort leaves no sorted column on the
            // grid.
            dataGridViewColumn.HeaderCell.SortGlyphDirection = direction == ListSortDirection.Ascending ? SortOrder.Ascending : SortOrder.Descending;
            // Sorting moves rows, so the boundary indexes found earlier no longer match and must
            // be recomputed.
            CheckTimeFrame();
            _sortNeeded = true;
       }

        /// <summary>
        /// Marks any comparison involving the filter row as handled, so the grid does not compare
        /// that row by its cell values.
        /// </summary>
        protected override void OnSortCompare(DataGridViewSortCompareEventArgs e)
        {
            if (e != null)
            {
                if (e.RowIndex1 == 0 || e.RowIndex2 == 0)
                {
                    e.Handled = true;
                }
            }
            base.OnSortCompare(e);
        }
      
        protected override void OnCurrentCellDirtyStateChanged(EventArgs e)
        {
            // When a filter combo's choice changes, the choice is committed at once and the
            // locator rows are recomputed. Focus then leaves the cell, and the Busy state started
            // in OnEditingControlShowing ends.
            if (CurrentCell is ComboBoxCellFilter && IsCurrentCellDirty)
            {
                EndEdit();
                CheckTimeFrame();
                this.Focus();
                CurrentCell = null;
                OnBusy(false);
            }
            base.OnCurrentCellDirtyStateChanged(e);
        }
       
        protected override void OnRowPostPaint(DataGridViewRowPostPaintEventArgs e)
        {
            base.OnRowPostPaint(e);
        }


        /// <summary>
        /// Draws the locator lines over the base paint, across the clip rectangle: green for the
        /// left bound, the thick black pen for the current bound and purple for the right bound.
        /// Each line sits on the boundary row's edge that faces the in-range rows, so whether it is
        /// the top or the bottom edge depends on the sort direction.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The left line is drawn only when its row exists, is visible and is not the filter
            // row.
            if ((LocatorState & LocatorStates.ShowLeft) == LocatorStates.ShowLeft
                && Rows.Count > _leftLocatorRowIndex
                && Rows[_leftLocatorRowIndex].Visible
                && _leftLocatorRowIndex > 0)
            {
                if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                {
                    e.Graphics.DrawLine(new Pen(Color.Green), e.ClipRectangle.Left, this.GetRowDisplayRectangle(_leftLocatorRowIndex, true).Bottom, e.ClipRectangle.Right, this.GetRowDisplayRectangle(_leftLocatorRowIndex, true).Bottom);
                }
                else
                {
                    e.Graphics.DrawLine(new Pen(Color.Green), e.ClipRectangle.Left, this.GetRowDisplayRectangle(_leftLocatorRowIndex, true).Top, e.ClipRectangle.Right, this.GetRowDisplayRectangle(_leftLocatorRowIndex, true).Top);
                }
            }
            if ((LocatorState & LocatorStates.ShowCurrent) == LocatorStates.ShowCurrent
                && _currentLocatorRowIndex < Rows.Count
                && _currentLocatorRowIndex > 0)
            {
                // The boundary row may be hidden by a filter, so GetVisibleRowIndex picks a
                // visible row nearby to carry the line.
                int visibleRowIndex = this.GetVisibleRowIndex(_currentLocatorRowIndex);
                if (visibleRowIndex > 0 && visibleRowIndex < Rows.Count)
                {
                    if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                    {
                        // A top-edge line on row 1 would sit directly under the filter row, so
                        // none is drawn there.
                        if (visibleRowIndex > 1)
                        {
                            e.Graphics.DrawLine(_currentLocatorPen, e.ClipRectangle.Left, this.GetRowDisplayRectangle(visibleRowIndex, true).Top, e.ClipRectangle.Right, this.GetRowDisplayRectangle(visibleRowIndex, true).Top);
                        }
                    }
                    else
                    {
                        // In descending order the bottom-edge line is drawn only when another row
                        // follows.
                        if (visibleRowIndex + 1 < Rows.Count)
                        {
                            e.Graphics.DrawLine(_currentLocatorPen, e.ClipRectangle.Left, this.GetRowDisplayRectangle(visibleRowIndex, true).Bottom, e.ClipRectangle.Right, this.GetRowDisplayRectangle(visibleRowIndex, true).Bottom);
                        }

                    }
                }

            }
            // The right line has the same existence, visibility and non-filter-row conditions as
            // the left line.
            if ((LocatorState & LocatorStates.ShowRight) == LocatorStates.ShowRight
                && Rows.Count > _rightLocatorRowIndex
                && Rows[_rightLocatorRowIndex].Visible
                && _rightLocatorRowIndex > 0)
            {
                if ((int)this._sortOrderDirection == (int)System.ComponentModel.ListSortDirection.Ascending)
                {
                    e.Graphics.DrawLine(new Pen(Color.Purple), e.ClipRectangle.Left, this.GetRowDisplayRectangle(_rightLocatorRowIndex, true).Top, e.ClipRectangle.Right, this.GetRowDisplayRectangle(_rightLocatorRowIndex, true).Top);
                }
                else
                {
                    e.Graphics.DrawLine(new Pen(Color.Purple), e.ClipRectangle.Left, this.GetRowDisplayRectangle(_rightLocatorRowIndex, true).Bottom, e.ClipRectangle.Right, this.GetRowDisplayRectangle(_rightLocatorRowIndex, true).Bottom);
                }
            }

        }

        /// <summary>
        /// Adds each cell value of the new row to the matching filter combo's list if it is
        /// missing, then hides the new row when any filter combo shows a non-empty choice that
        /// differs from the row's value. Rows[0] must already exist when any row is added.
        /// </summary>
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            // cell row hinzufuegen, falls nicht vorhanden (Pruefung im Filter)
            foreach (DataGridViewCell cell in Rows[0].Cells)
            {
                ComboBoxCellFilter cbCell = cell as ComboBoxCellFilter;
                if (cbCell != null && Rows[e.RowIndex].Cells[cell.ColumnIndex].Value != null && !cbCell.Items.Contains(Rows[e.RowIndex].Cells[cell.ColumnIndex].Value))
                {
                    cbCell.Items.Add(Rows[e.RowIndex].Cells[cell.ColumnIndex].Value);
                }
            }
            _sortNeeded = true;
            // The filter row itself is never hidden.
            if (e.RowIndex > 0)
            {
                DataGridViewRow newRow = Rows[e.RowIndex];
                foreach (DataGridViewCell cell in Rows[0].Cells)
                {
                    // Object.Equals compares the stored value with the combo's edited text.
                    // Example: with the filter on "Alarm", a new row reading "Event" is hidden,
                    // and a value that is not a string never matches a set filter.
                    if (cell is ComboBoxCellFilter && !String.IsNullOrEmpty(cell.EditedFormattedValue as String) && !object.Equals(newRow.Cells[cell.ColumnIndex].Value, cell.EditedFormattedValue))
                    {
                        newRow.Visible = false;
                        _sortNeeded = false;
                        break;
                    }
                    else if (cell is ComboBoxCellFilter)
                    {
                        bool isNullOrEmpty = String.IsNullOrEmpty(cell.EditedFormattedValue as String);
                    }
                }
            }
            _sortNeeded = false;
        }
        
        protected override void OnRowStateChanged(int rowIndex, DataGridViewRowStateChangedEventArgs e)
        {
           // While Suspended is true, row state changes such as selection and visibility are not
           // passed to the base grid.
           if (!_suspended) {
                base.OnRowStateChanged(rowIndex, e);
            }
        }

        /// <summary>
        /// With the left button held and the pointer outside the drag box, starts a copy drag that
        /// carries the pressed row's cell collection. Separately, the cursor becomes a hand over
        /// the indicator column on data rows and goes back to default elsewhere.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (_dragBoxFromMouseDown != Rectangle.Empty && !_dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    // A drop target receives a DataGridViewCellCollection, not text.
                    this.DoDragDrop(Rows[_rowIndexFromMouseDown].Cells, DragDropEffects.Copy);
                }
                _dragdropbusy = true;
            }
            else
            {
                if (_dragdropbusy)
                {
                    _dragdropbusy = false;
                }
            }
            DataGridView.HitTestInfo hitTestInfo = HitTest(e.X, e.Y);
            if (hitTestInfo.ColumnIndex == this.DragDropIndicatorColumnIndex && hitTestInfo.RowIndex > 0)
            {
                this.Cursor = Cursors.Hand;
            }
            else
            {
                if (this.Cursor == Cursors.Hand)
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // HitTest gives row -1 for a header or an empty area, and that clears the drag box
            // below.
            _rowIndexFromMouseDown = this.HitTest(e.X, e.Y).RowIndex;
            if (_rowIndexFromMouseDown != -1)
            {
                // Remember the point where the mouse down occurred. 
                // The DragSize indicates the size that the mouse can move 
                // before a drag event should be started.                 
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                _dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2),
                                                              e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
                // Reset the rectangle if the mouse is not over a row.
                _dragBoxFromMouseDown = Rectangle.Empty;
        }
 
       
        /// <summary>
        /// Keeps the filter row from appearing selected when one of its cells becomes current.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);
            if (this.CurrentCell != null && this.CurrentCell.RowIndex == 0)
            {
                this.CurrentRow.Selected = false;
            }
        }
 
        /// <summary>
        /// The grid reuses its combo editing control between edits, so each handler is removed
        /// before it is added to avoid duplicate subscriptions. Raising Busy(true) here is balanced
        /// by Busy(false) when the combo loses focus or its choice is committed. Owner drawing lets
        /// long item texts show a tooltip.
        /// </summary>
        protected override void OnEditingControlShowing(DataGridViewEditingControlShowingEventArgs e)
        {
            _hookedCombo = e.Control as ComboBox;
            if (_hookedCombo != null)
            {
                _hookedCombo.DropDownClosed -= new System.EventHandler(OnFilterDropDownClosed);
                _hookedCombo.DropDownClosed += new System.EventHandler(OnFilterDropDownClosed);
                _hookedCombo.LostFocus -= new System.EventHandler(OnFilterLostFocus);
                _hookedCombo.LostFocus += new System.EventHandler(OnFilterLostFocus);
                OnBusy(true);
                _oldFilterText = _hookedCombo.Text;

                _hookedCombo.DrawMode = DrawMode.OwnerDrawFixed;
                _hookedCombo.DrawItem -= new DrawItemEventHandler(hookedCombo_DrawItem);
                _hookedCombo.DrawItem += new DrawItemEventHandler(hookedCombo_DrawItem);
                _hookedComboLongTextTip = new ToolTip();
            }
            base.OnEditingControlShowing(e);
        }

        /// <summary>
        /// Draws each item as plain text. For the highlighted item, when the text is wider than the
        /// item box, the full text appears in a tooltip at the item's right edge; drawing any other
        /// item hides the tooltip.
        /// </summary>
        void hookedCombo_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Index -1 comes with a draw that has no item, so there is nothing to paint.
            if (e.Index < 0)
            {
                return;
            }

            // auf den text zugreifen und Comboboxitem zeichnen
            String text = _hookedCombo.GetItemText(_hookedCombo.Items[e.Index]);
            e.DrawBackground();
            using (SolidBrush brush = new SolidBrush(e.ForeColor))
            {
                e.Graphics.DrawString(text, e.Font, brush, e.Bounds.X, e.Bounds.Y);
            }

            // hover
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {

                // The tooltip is only considered while the item's bottom lies between 0 and the
                // combo height plus the drop-down height.
                if (e.Bounds.Bottom > 0 && e.Bounds.Bottom <= _hookedCombo.Height + _hookedCombo.DropDownHeight)
                {
                    // text breite ermitteln
                    int width = (int)e.Graphics.MeasureString(text, _hookedCombo.Font, 0, StringFormat.GenericTypographic).Width;

                    if (width > e.Bounds.Width)
                    {
                        // The tooltip's y position is the item bottom plus half the item height
                        // minus 1; for example Y 40 and height 16 give 56 + 8 - 1 = 63.
                        _hookedComboLongTextTip.Show(text, _hookedCombo, e.Bounds.Right, e.Bounds.Bottom + e.Bounds.Height / 2 - 1);
                    }
                }
            }
            else
            {
                _hookedComboLongTextTip.Hide(_hookedCombo);
            }
            e.DrawFocusRectangle();
        }

        protected override void OnRowLeave(DataGridViewCellEventArgs e)
        {
            base.OnRowLeave(e);
        }
        protected override void OnCellLeave(DataGridViewCellEventArgs e)
        {
            base.OnCellLeave(e);
        }
        /// <summary>
        /// The base handler is not called, so the mouse wheel does not scroll the grid.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // do nothing
        }
       

        protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // sorted with a comparer, the grid keeps no sorted column: the arrow shown is the list's direction (mono sorts on any button)
            SortOrder shown = Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection;
            base.OnColumnHeaderMouseClick(e);
            if (Columns[e.ColumnIndex].SortMode == DataGridViewColumnSortMode.Automatic)
            {
                if (e.Button == MouseButtons.Left ? shown == SortOrder.Ascending : shown == SortOrder.Descending)
                {
                    Sort(Columns[e.ColumnIndex], ListSortDirection.Descending);
                }
                else
                {
                    Sort(Columns[e.ColumnIndex], ListSortDirection.Ascending);
                }
            }
            if (e.Button == MouseButtons.Right)
            {
                this.cmsColumnVisibility.Show(e.Location);
            }
        }

        /// <summary>
        /// Disposing the container also disposes the context menu created with it; the pen is
        /// released on its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._components != null)
                {
                    this._components.Dispose();
                }
                if (this._currentLocatorPen != null)
                {
                    this._currentLocatorPen.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region private
        /// <summary>
        /// Scrolls so that a set number of visible rows lies above the given row. That number is a
        /// quarter of the displayed row count when descending, and the count minus that quarter
        /// when ascending. Example: 20 displayed rows give 5 rows above the locator row when
        /// descending and 15 when ascending. Row 0 or less means no row was found, and the grid
        /// stays put.
        /// </summary>
        private void ScrollGridOnLocatorChange(int row)
        {
            if (row > 0)
            {
                int topRowToLocatorThreshold = this.DisplayedRowCount(false) - this.DisplayedRowCount(false) / 4;
                int botRowToLocatorThreshold = this.DisplayedRowCount(false) / 4;
                int toLocatorThreshold = this._sortOrderDirection == System.ComponentModel.ListSortDirection.Descending ? botRowToLocatorThreshold : topRowToLocatorThreshold;
                // Both sides of this position test use topRowToLocatorThreshold.
                if ((this.FirstDisplayedScrollingRowIndex + topRowToLocatorThreshold) > row
                    || ((this.FirstDisplayedScrollingRowIndex + this.DisplayedRowCount(false) - topRowToLocatorThreshold) <= row))
                {
                    int scrollPos = row;
                    int rowCount = 0;
                    int visibleRowCount = 0;
                    // Walks back from the row, counting only visible rows; reaching row 0 stops
                    // the walk, and the grid is then not scrolled, because scrollPos ends at 0 or
                    // below.
                    while (visibleRowCount < toLocatorThreshold)
                    {
                        rowCount++;
                        if (row - rowCount > 0)
                        {
                            if ((Rows[row - rowCount].State & DataGridViewElementStates.Visible) == DataGridViewElementStates.Visible)
                            {
                                visibleRowCount++;
                            }
                        }
                        else
                        {
                            visibleRowCount = toLocatorThreshold;
                        }
                    }
                    scrollPos = scrollPos - rowCount;
                    if (scrollPos > 0 && Rows[scrollPos].Visible)
                    {
                        // Scrolls only when the displayed rows are taller than the frozen visible
                        // rows. When nothing is displayed yet, the control's own height is used
                        // instead, but only if it is taller than 50 pixels.
                        int displayedHeight = this.Rows.GetRowsHeight(DataGridViewElementStates.Displayed);
                        if (displayedHeight == 0)
                        {
                            if (this.Height > 50)
                            {
                                // add again heigth of headercell, which is not included by DataGridView
                                displayedHeight = this.Height;
                            }
                        }
                        if (displayedHeight > 0 && displayedHeight > this.Rows.GetRowsHeight(DataGridViewElementStates.Frozen | DataGridViewElementStates.Visible))
                        {
                            this.FirstDisplayedScrollingRowIndex = scrollPos;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Grays every cell's text and marks the AlarmEventListRow as disabled. A row that is
        /// already disabled is left alone, so repeated CheckTimeFrame runs repaint only rows whose
        /// state changes. The cast throws InvalidCastException for a row of any other type.
        /// </summary>
        public void DisableRow(DataGridViewRow row)
        {
            AlarmEventListRow rowAlarmEvent = (AlarmEventListRow)row;
            if (rowAlarmEvent.Enabled)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.ForeColor = SystemColors.GrayText;
                }
                rowAlarmEvent.Enabled = false;
                this.InvalidateRow(row.Index);
            }
        }

        /// <summary>
        /// Sets every cell's text back to black and marks the row enabled; rows that are already
        /// enabled are not touched or repainted.
        /// </summary>
        public void EnableRow(DataGridViewRow row)
        {
            AlarmEventListRow rowAlarmEvent = (AlarmEventListRow)row;
            if (!rowAlarmEvent.Enabled)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    cell.Style.ForeColor = Color.Black;
                }
                rowAlarmEvent.Enabled = true;
                this.InvalidateRow(row.Index);
            }
        }

        /// <summary>
        /// Steps from rowIndex, down when descending and up when ascending, into the rows past the
        /// current bound until it finds a visible row, row 0 or the last row. Example: descending
        /// with row 3 hidden and row 2 visible returns 2.
        /// </summary>
        private int GetVisibleRowIndex(int rowIndex)
        {
            // if hiding of current time line is needed (sorting Ascending)
            // take next row instead, because it can't be hidden ;-)
            int direction = this._sortOrderDirection == System.ComponentModel.ListSortDirection.Descending ? -1 : 1;
            while ((Rows.Count - 1 > rowIndex) && (rowIndex > 0) && !Rows[rowIndex].Visible)
            {
                rowIndex += direction;
            }
            return rowIndex;
        }
        #endregion
        #region event handling
        
        /// <summary>
        /// Busy is raised with true for each scroll step and with false once the scroll ends.
        /// </summary>
        private void hScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                OnBusy(false);
            }
            else
                OnBusy(true);
        }

        private void vScroll_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.Type == ScrollEventType.EndScroll)
            {
                OnBusy(false);
            }
            else
                OnBusy(true);
        }

        /// <summary>
        /// Toggles the visibility of the column named by the clicked item and picks a new fill
        /// column; the DebugRowCount item has no column and is ignored. The time column's item is
        /// disabled, so that column cannot be hidden here.
        /// </summary>
        private void cmsColumnVisibility_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (!e.ClickedItem.Name.Equals("DebugRowCount"))
            {
                Columns[e.ClickedItem.Name].Visible = !Columns[e.ClickedItem.Name].Visible;
                SetLastColumnAutoSizeColumnModeFill();
            }
        }
        /// <summary>
        /// Puts the current total row count, filter row included, into the DebugRowCount item text
        /// each time the menu opens.
        /// </summary>
        private void cmsColumnVisibility_Opened(object sender, EventArgs e)
        {
            if (this.cmsColumnVisibility != null && this.cmsColumnVisibility.Items != null && this.cmsColumnVisibility.Items["DebugRowCount"] != null)
            {
                this.cmsColumnVisibility.Items["DebugRowCount"].Text = "Debug RowCount: "+this.Rows.Count.ToString();
            }
        }        

        private void OnFilterDropDownClosed(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
        }
        /// <summary>
        /// Ends the Busy state that OnEditingControlShowing started, for a filter combo that loses
        /// focus without a committed change.
        /// </summary>
        private void OnFilterLostFocus(object sender, EventArgs e)
        {
            OnBusy(false);
        }
        

        /// <summary>
        /// Raised with true when a scroll or filter edit starts and with false when it ends.
        /// </summary>
        public event BusyEventHandler Busy;

        /// <summary>
        /// Raises Busy with the given state only when there is at least one subscriber.
        /// </summary>
        protected virtual void OnBusy(bool status)
        {
            if (Busy != null)
            {
                Busy(this, new BusyEventArgs(status));
            }
        }
        #endregion
        /// <summary>
        /// Resets every column to no auto-size and a 5-pixel minimum width, then makes the last
        /// visible column in display order fill the remaining width with a 50-pixel minimum. No
        /// column fills when none is visible.
        /// </summary>
        void SetLastColumnAutoSizeColumnModeFill()
        {
            foreach (DataGridViewColumn dgvc in Columns)
            {
                dgvc.AutoSizeMode = DataGridViewAutoSizeColumnMode.NotSet;
                dgvc.MinimumWidth = 5;
            }

            DataGridViewColumn last = Columns.GetLastColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            if (last != null)
            {
                last.MinimumWidth = 50;
                last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }
    }

    /// <summary>
    /// Row type that DisableRow and EnableRow require. Enabled only records whether the row is
    /// grayed; it starts as true and does not block selection or editing.
    /// </summary>
    public class AlarmEventListRow : DataGridViewRow
    {
        public AlarmEventListRow()
            : base()
        {
            m_enabled = true;
        }

        /// <summary>
        /// The cells are cleared on every call, whether bDisposing is true or false.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing)
            {
                GC.SuppressFinalize(this);
            }

            this.Cells.Clear();
 
            base.Dispose(bDisposing);
        }

        private bool m_enabled;
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
    }
}
