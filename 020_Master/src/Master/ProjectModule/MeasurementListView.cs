/*
 * Lists the measurements of the open project with their name, ID and unit. The list is rebuilt
 * from the project service's PMUConfigData when a project becomes ready or is updated, and cleared
 * when it becomes empty. Each item carries a ListViewItemTagData holding the numeric IDs. Dragging
 * passes the whole selected-items collection, from which drop targets read those tags.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.ProjectModule.Types;

namespace Siemens.Energy.Siguard.Engineer.ProjectModule
{
    /// <summary>
    /// The measurements of the open project (name, ID, unit); dragging items hands their
    /// ListViewItemTagData to the view they are dropped on.
    /// </summary>
    [SmartPart]
    public class MeasurementListView : UserControl
    {
        private readonly ListView _list = new ListView();
        private IProjectService _projectService;

        public MeasurementListView()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = System.Windows.Forms.View.Details;
            _list.FullRowSelect = true;
            _list.HideSelection = false;
            _list.Columns.Add("Measurement", 160);
            _list.Columns.Add("ID", 60);
            _list.Columns.Add("Unit", 50);
            // The data object is the SelectedItems collection itself, offered for Copy only.
            _list.ItemDrag += delegate { _list.DoDragDrop(_list.SelectedItems, DragDropEffects.Copy); };
            Controls.Add(_list);
        }

        [ServiceDependency]
        public IProjectService ProjectService
        {
            set { _projectService = value; }
        }

        /// <summary>
        /// ThreadOption.UserInterface delivers these events on the UI thread, which the ListView
        /// updates require.
        /// </summary>
        [EventSubscription("ProjectEventDataReady", ThreadOption.UserInterface)]
        public void OnProjectReady(object sender, EventArgs e)
        {
            FillList();
        }

        [EventSubscription("ProjectUpdate", ThreadOption.UserInterface)]
        public void OnProjectUpdate(object sender, EventArgs e)
        {
            FillList();
        }

        [EventSubscription("ProjectEventDataEmpty", ThreadOption.UserInterface)]
        public void OnProjectEmpty(object sender, EventArgs e)
        {
            _list.Items.Clear();
        }

        /// <summary>
        /// Rebuilds all items from scratch. BeginUpdate/EndUpdate keeps the list from repainting
        /// after each added item.
        /// </summary>
        private void FillList()
        {
            IConfigData data = _projectService.PMUConfigData;
            UnitTypes units = new UnitTypes();
            _list.BeginUpdate();
            _list.Items.Clear();
            for (int i = 0; i <= data.NoMeasurements; i++)
            {
                Measurement m = data.Measurements[i];
                ListViewItem item = new ListViewItem(new string[] { m.Name, m.ID.ToString(), units.GetUnit(m.RefUnitTypeId) });
                // Stores the IDs as numbers, so drop targets need not parse the ID and Unit text
                // columns.
                item.Tag = new ListViewItemTagData { MeasurementId = m.ID, UnitId = m.RefUnitTypeId };
                _list.Items.Add(item);
            }
            _list.EndUpdate();
        }
    }
}
