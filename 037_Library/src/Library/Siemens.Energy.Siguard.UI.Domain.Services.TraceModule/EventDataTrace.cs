/*
 * A passive trace view whose presenter is injected by the container and started when the control
 * loads. Each event is appended to the events list. Internal messages go into a table that keeps
 * one row per key and overwrites that row's value each time.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Domain.Services.TraceModule;

namespace Siemens.Energy.Siguard.UI.Domain.TraceModule.Views
{
    /// <summary>
    /// Trace of the main event provider: its trace values (one row per key, last value) and its
    /// messages.
    /// </summary>
    [SmartPart]
    public partial class EventDataTrace : UserControl, IEventDataTrace
    {
        private EventDataTracePresenter _presenter;

        public EventDataTrace()
        {
            InitializeComponent();
        }

        [CreateNew]
        public EventDataTracePresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            _presenter.OnViewReady();
            base.OnLoad(e);
        }

        #region IEventDataTrace Members

        public void ShowEvent(String Event)
        {
            _events.Items.Add(Event);
        }

        public void ShowInternalMessage(String Key, String Message)
        {
            // The string indexer looks the item up by its Name, which is the key, and gives null
            // when no row has that key yet.
            ListViewItem row = _values.Items[Key];
            if (row == null)
            {
                // The key is used as both the Name and the text, and an empty second column is
                // added so that SubItems[1] exists. For example, ("Busy", "1") first adds the row
                // Busy | 1, and a later ("Busy", "0") changes it to Busy | 0.
                row = _values.Items.Add(Key, Key, 0);
                row.SubItems.Add("");
            }
            row.SubItems[1].Text = Message;
        }

        #endregion
    }
}
