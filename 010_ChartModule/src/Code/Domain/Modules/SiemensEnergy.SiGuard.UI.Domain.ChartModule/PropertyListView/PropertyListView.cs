/*
 * Shows four lists (all measurements, selected measurements, formulas, nose curves) stacked in a
 * one-column TableLayoutPanel, each under a flat button that collapses or expands it. The injected
 * presenter fills the lists through the IPropertyListView methods with string[,] rows. Each item
 * carries its ids in a ListViewItemTagData tag and its channel class in Name, and dragging copies
 * a list's selected items. FavoriteSettings saves and restores, per list, the collapse state,
 * column order and widths, and the sort column and order, matching lists by Name. Double-clicking
 * a phasor in either measurement list goes to the presenter as a reference phasor change.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    /// <summary>
    /// The list of measurements, formulas and nose curves beside the detailed charts; its items are dragged
    /// into a chart (ListView.SelectedListViewItemCollection, items named by their channel class and tagged
    /// with ListViewItemTagData).
    /// </summary>
    [SmartPart]
    public class PropertyListView : UserControl, IPropertyListView
    {
        #region Members
        /// <summary>
        /// Set by the Presenter setter; used for registration and reference phasor changes, and
        /// disposed with the control.
        /// </summary>
        private PropertyListViewPresenter _presenter;
        private TableLayoutPanel _layoutPanel;
        /// <summary>
        /// Lists in the order AddList creates them: 0 all measurements, 1 selected measurements, 2
        /// formulas, 3 nose curves. The Update methods and SetRefPhasorColumn depend on these
        /// indices.
        /// </summary>
        private readonly List<ListView> _listViews = new List<ListView>();
        #endregion

        #region Constructor
        public PropertyListView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this._layoutPanel = new TableLayoutPanel();
            this._layoutPanel.Dock = DockStyle.Fill;
            this._layoutPanel.ColumnCount = 1;
            this._layoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            AddList("AllMeasurements", "All measurements", "Name", "Type", "Unit", "Ref");
            AddList("SelectedMeasurements", "Selected measurements", "Name", "Type", "Unit", "Ref");
            AddList("Formulas", "Formulas", "Name", "Formula", "Type", "Unit");
            AddList("NoseCurves", "Nose curves", "Name");
            this._listViews[0].ItemActivate += new EventHandler(measurementList_ItemActivate);
            this._listViews[1].ItemActivate += new EventHandler(measurementList_ItemActivate);
            this.Controls.Add(this._layoutPanel);
            this.Name = "PropertyListView";
            this.Size = new System.Drawing.Size(160, 400);
        }

        /// <summary>
        /// Adds a list with its header button (which collapses it) to the layout.
        /// </summary>
        private void AddList(string name, string title, params string[] columns)
        {
            ListView listView = new ListView();
            listView.Name = name;
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.AllowColumnReorder = true;
            foreach (string column in columns)
            {
                // The column key is its title, so the FavoriteSettings setter can find it again
                // with Columns[name].
                ColumnHeader header = listView.Columns.Add(column, column, 80);
                header.Name = column;
            }
            listView.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);
            listView.ColumnClick += new ColumnClickEventHandler(listView_ColumnClick);

            Button headerButton = new Button();
            headerButton.Text = title;
            headerButton.Dock = DockStyle.Fill;
            headerButton.FlatStyle = FlatStyle.Flat;
            headerButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // The tag links the button to its list, so one click handler serves all four buttons.
            headerButton.Tag = listView;
            headerButton.Click += new EventHandler(headerButton_Click);

            // Each list adds two rows, a 22-pixel row for its button and a 25% row for the list.
            // With four lists, rows 0–7 alternate button and list, and RowStyles stay in row
            // order, which SetCollapsed relies on.
            this._layoutPanel.RowCount += 2;
            this._layoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._layoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this._layoutPanel.Controls.Add(headerButton, 0, this._layoutPanel.RowCount - 2);
            this._layoutPanel.Controls.Add(listView, 0, this._layoutPanel.RowCount - 1);
            this._listViews.Add(listView);
        }
        #endregion

        #region Presenter
        [CreateNew]
        public PropertyListViewPresenter Presenter
        {
            set
            {
                // Connects the presenter back to this view; [CreateNew] has the object builder
                // create a new presenter for the injection.
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IPropertyListView Members
        public void UpdateAllMeasurementList(string[,] arr)
        {
            FillMeasurements(_listViews[0], arr);
        }

        public void UpdateSelectedMeasurementList(string[,] arr)
        {
            FillMeasurements(_listViews[1], arr);
        }

        /// <summary>
        /// Rows: function id, description, formula, result type, unit.
        /// </summary>
        public void UpdateFormulaList(string[,] arr)
        {
            ListView listView = _listViews[2];
            listView.Items.Clear();
            for (int i = 0; i < arr.GetLength(0); i++)
            {
                // Column 0, the function id, is not shown but goes into the tag; Convert.ToInt32
                // throws FormatException on a non-numeric id.
                ListViewItem item = new ListViewItem(new string[] { arr[i, 1], arr[i, 2], arr[i, 3], arr[i, 4] });
                ListViewItemTagData tag = new ListViewItemTagData();
                tag.FunctionId = Convert.ToInt32(arr[i, 0]);
                item.Tag = tag;
                // The channel class travels in Name, here CLASS_C for every formula, as it does
                // for measurement items.
                item.Name = eChannelDataClass.CLASS_C.ToString();
                listView.Items.Add(item);
            }
        }

        /// <summary>
        /// Rows: nose curve id, name.
        /// </summary>
        public void UpdateNoseCurveList(string[,] arr)
        {
            ListView listView = _listViews[3];
            listView.Items.Clear();
            for (int i = 0; i < arr.GetLength(0); i++)
            {
                // Only the name is shown, but the item gets four subitems like the items of the
                // other lists.
                ListViewItem item = new ListViewItem(new string[] { arr[i, 1], "", "", "" });
                ListViewItemTagData tag = new ListViewItemTagData();
                tag.NoseCurveId = Convert.ToInt64(arr[i, 0]);
                item.Tag = tag;
                item.Name = eChannelDataClass.VOLTAGE_STABILITY_APP.ToString();
                listView.Items.Add(item);
            }
        }

        public string WorkspaceName
        {
            // Takes the parent control's name, so the view has to be placed in a parent before
            // this is read.
            get { return this.Parent.Name; }
        }

        public List<LView> FavoriteSettings
        {
            get
            {
                List<LView> views = new List<LView>();
                foreach (ListView listView in _listViews)
                {
                    LView view = new LView();
                    view.ListViewName = listView.Name;
                    // The collapse state comes from Visible, which SetCollapsed keeps as the
                    // opposite of collapsed.
                    view.ListViewCollapsed = !listView.Visible;
                    ColumnSorter sorter = listView.ListViewItemSorter as ColumnSorter;
                    // A list that was never sorted has no ColumnSorter and is saved as
                    // SortOrder.None with column 0.
                    view.SortingOrder = sorter == null ? SortOrder.None : sorter.Order;
                    view.SortColumn = sorter == null ? 0 : sorter.Column;
                    foreach (ColumnHeader header in listView.Columns)
                    {
                        Column column = new Column();
                        column.Name = header.Name;
                        // DisplayIndex records the column order the user dragged into place
                        // (AllowColumnReorder is on), not the creation order.
                        column.Index = header.DisplayIndex;
                        column.Width = header.Width;
                        view.Columns.Add(column);
                    }
                    views.Add(view);
                }
                return views;
            }
            set
            {
                foreach (LView view in value)
                {
                    foreach (ListView listView in _listViews)
                    {
                        // A saved view whose name matches no list is ignored, and a list without a
                        // saved view keeps its current state.
                        if (listView.Name != view.ListViewName)
                            continue;
                        SetCollapsed(listView, view.ListViewCollapsed);
                        foreach (Column column in view.Columns)
                        {
                            ColumnHeader header = listView.Columns[column.Name];
                            // A saved column that this list no longer has is skipped.
                            if (header != null)
                            {
                                header.Width = column.Width;
                                header.DisplayIndex = column.Index;
                            }
                        }
                        // SortOrder.None restores no sorter; any other order installs a
                        // ColumnSorter for the saved column.
                        listView.ListViewItemSorter = SortOrder.None == view.SortingOrder ? null : new ColumnSorter(view.SortColumn, view.SortingOrder);
                    }
                }
            }
        }

        public void RegisterView()
        {
            // Needs the Presenter setter to have run first.
            _presenter.Register();
        }

        /// <summary>
        /// Marks the reference phasor in the measurement lists.
        /// </summary>
        public void SetRefPhasorColumn(long id)
        {
            // Only lists 0 and 1 have the Ref column, subitem 3.
            for (int i = 0; i < 2; i++)
            {
                foreach (ListViewItem item in _listViews[i].Items)
                {
                    // Marks "x" where the item's MeasurementId equals id and clears every other
                    // item. If no item matches, all marks are cleared; a measurement in both lists
                    // is marked in both.
                    item.SubItems[3].Text = id == ((ListViewItemTagData)item.Tag).MeasurementId ? "x" : "";
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Rows: id, name, channel type, unit, reference phasor mark, channel class, unit id (after the unit's multiplier).
        /// </summary>
        private static void FillMeasurements(ListView listView, string[,] arr)
        {
            listView.Items.Clear();
            for (int i = 0; i < arr.GetLength(0); i++)
            {
                ListViewItem item = new ListViewItem(new string[] { arr[i, 1], arr[i, 2], arr[i, 3], arr[i, 4] });
                int unitId;
                // The unit id is the trailing digits of column 6, e.g. "k12" gives 12. Without
                // trailing digits the match is empty, TryParse fails and unitId stays 0.
                int.TryParse(Regex.Match(arr[i, 6], @"\d+$").Value, out unitId);
                // Column 0 is the measurement id; Convert.ToInt64 throws on non-numeric text.
                item.Tag = new ListViewItemTagData(Convert.ToInt64(arr[i, 0]), unitId);
                // Column 5 gives the channel class, carried in Name for drop targets.
                item.Name = arr[i, 5];
                listView.Items.Add(item);
            }
        }

        private void SetCollapsed(ListView listView, bool collapsed)
        {
            listView.Visible = !collapsed;
            int row = this._layoutPanel.GetRow(listView);
            // A collapsed list's row shrinks to 0 pixels, so the other 25% rows share the freed
            // height; expanding gives the row back its 25%.
            this._layoutPanel.RowStyles[row] = collapsed ? new RowStyle(SizeType.Absolute, 0F) : new RowStyle(SizeType.Percent, 25F);
        }

        private void headerButton_Click(object sender, EventArgs e)
        {
            ListView listView = (ListView)((Button)sender).Tag;
            // Passing the current Visible toggles it: a shown list collapses and a hidden one
            // expands.
            SetCollapsed(listView, listView.Visible);
        }

        private void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            ListView listView = (ListView)sender;
            // The drag data is the live SelectedListViewItemCollection; drop targets read each
            // item's Name and Tag.
            listView.DoDragDrop(listView.SelectedItems, DragDropEffects.Copy);
        }

        /// <summary>
        /// A phasor chosen (double-click) becomes the reference phasor, or stops being it.
        /// </summary>
        private void measurementList_ItemActivate(object sender, EventArgs e)
        {
            ListViewItem item = ((ListView)sender).FocusedItem;
            // Acts only when the Type subitem equals the Phasor enum name; the presenter decides
            // whether the phasor becomes or stops being the reference.
            if (eChannelDataType.Phasor.ToString() == item.SubItems[1].Text)
                _presenter.ChangeReferencePhasor(((ListViewItemTagData)item.Tag).MeasurementId);
        }

        private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListView listView = (ListView)sender;
            ColumnSorter sorter = listView.ListViewItemSorter as ColumnSorter;
            // Clicking the column already sorted ascending switches to descending; a new column, a
            // descending column or an unsorted list sorts ascending. For example, clicking column
            // 2 three times gives ascending, descending, ascending.
            SortOrder order = (sorter != null && sorter.Column == e.Column && SortOrder.Ascending == sorter.Order) ? SortOrder.Descending : SortOrder.Ascending;
            listView.ListViewItemSorter = new ColumnSorter(e.Column, order);
        }
        #endregion

        /// <summary>
        /// Sorts list items by the text of one column.
        /// </summary>
        private class ColumnSorter : System.Collections.IComparer
        {
            public readonly int Column;
            public readonly SortOrder Order;

            public ColumnSorter(int column, SortOrder order)
            {
                Column = column;
                Order = order;
            }

            public int Compare(object x, object y)
            {
                ListViewItem a = (ListViewItem)x, b = (ListViewItem)y;
                // Compares text in the current culture, so numbers sort as text: "10" comes before
                // "9".
                int result = string.Compare(a.SubItems[Column].Text, b.SubItems[Column].Text, StringComparison.CurrentCulture);
                // Negating the result reverses the order for Descending; every other order sorts
                // ascending.
                return SortOrder.Descending == Order ? -result : result;
            }
        }
    }
}
