/*
 * Shows CAB smart parts in WeifenLuo dock contents. Public workspace calls pass to a
 * WorkspaceComposer, which keeps the smart part list and calls back the On* and Raise* methods
 * that do the dock work. Each shown control gets its own DockContent, recorded in _contents. A
 * close can start in the composer or from the user closing the content, and both paths meet in
 * OnClose without closing twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using WeifenLuo.WinFormsUI.Docking;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension
{
    /// <summary>
    /// Workspace on a dock panel: each smart part is shown in a dock content, as a document or at
    /// the bottom as its SiguardDockPanelSmartPartInfo asks. Publishes "SmartPartDockStateChanged"
    /// (sender: the content's DockContentHandler) and "OnSmartPartClosing" (the smart part's name).
    /// </summary>
    public class SiguardDockPanelWorkspace : DockPanel, IComposableWorkspace<Control, SiguardDockPanelSmartPartInfo>
    {
        private readonly WorkspaceComposer<Control, SiguardDockPanelSmartPartInfo> _composer;
        /// <summary>
        /// Maps each shown control to its content. OnActivate, OnApplySmartPartInfo, OnHide,
        /// OnClose and SetDockState ignore controls not found here.
        /// </summary>
        private readonly Dictionary<Control, DockContent> _contents = new Dictionary<Control, DockContent>();
        /// <summary>
        /// This field is set only while a content's FormClosing handler runs the composer close, so
        /// OnClose does not close that content again.
        /// </summary>
        private DockContent _closingByUser;

        public SiguardDockPanelWorkspace()
        {
            _composer = new WorkspaceComposer<Control, SiguardDockPanelSmartPartInfo>(this);
        }

        [EventPublication("SmartPartDockStateChanged", PublicationScope.Global)]
        public event EventHandler SmartPartDockStateChanged;

        [EventPublication("OnSmartPartClosing", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> OnSmartPartClosing;

        public event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        public event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        public ReadOnlyCollection<object> SmartParts { get { return _composer.SmartParts; } }

        public object ActiveSmartPart { get { return _composer.ActiveSmartPart; } }

        /// <summary>
        /// The dock state of a smart part shown here.
        /// </summary>
        public DockState DockStateOf(Control smartPart)
        {
            DockContent content;
            // Unknown means the control is not shown here or was already closed.
            return _contents.TryGetValue(smartPart, out content) ? content.DockState : DockState.Unknown;
        }

        public void SetDockState(Control smartPart, DockState state)
        {
            DockContent content;
            if (_contents.TryGetValue(smartPart, out content))
                content.DockState = state;
        }

        public void Activate(object smartPart) { _composer.Activate(smartPart); }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo) { _composer.ApplySmartPartInfo(smartPart, smartPartInfo); }

        public void Close(object smartPart) { _composer.Close(smartPart); }

        public void Hide(object smartPart) { _composer.Hide(smartPart); }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo) { _composer.Show(smartPart, smartPartInfo); }

        public void Show(object smartPart) { _composer.Show(smartPart); }

        public void OnShow(Control smartPart, SiguardDockPanelSmartPartInfo smartPartInfo)
        {
            DockContent content = new DockContent();
            // A Title overrides the control's own Text, and the tab shows the same text.
            content.Text = smartPartInfo.Title ?? smartPart.Text;
            content.TabText = content.Text;
            content.MaximizeBox = smartPartInfo.FloatCanMaximize;
            content.MinimizeBox = smartPartInfo.FloatCanMinmize;
            // A floating size is applied only when both width and height are positive.
            if (smartPartInfo.FloatWidth > 0 && smartPartInfo.FloatHeight > 0)
                content.ClientSize = new Size(smartPartInfo.FloatWidth, smartPartInfo.FloatHeight);
            smartPart.Dock = DockStyle.Fill;
            content.Controls.Add(smartPart);
            // The indexer overwrites any earlier entry for the same control.
            _contents[smartPart] = content;

            // The sender passed on is the content's DockContentHandler, not this workspace.
            content.DockHandler.DockStateChanged += delegate(object sender, EventArgs e)
            {
                if (SmartPartDockStateChanged != null)
                    SmartPartDockStateChanged(sender, e);
            };
            content.FormClosing += delegate(object sender, FormClosingEventArgs e)
            {
                // A content whose entry OnClose already removed closes without calling the
                // composer again.
                if (!_contents.ContainsKey(smartPart))
                    return;
                _closingByUser = content;
                // A user close goes through the composer. If its Close returns false, the form
                // close is cancelled and the content stays open.
                e.Cancel = !_composer.Close(smartPart);
                _closingByUser = null;
            };
            // Disposing the content also disposes the smart part, which is still its child
            // control.
            content.FormClosed += delegate { content.Dispose(); };
            // eSiguardDocType.Bottom docks at the bottom, and any other value opens a document
            // tab.
            content.Show(this, smartPartInfo.SiguardDockType == eSiguardDocType.Bottom ? DockState.DockBottom : DockState.Document);
        }

        public void OnActivate(Control smartPart)
        {
            DockContent content;
            if (_contents.TryGetValue(smartPart, out content))
                content.Activate(true);
        }

        public void OnApplySmartPartInfo(Control smartPart, SiguardDockPanelSmartPartInfo smartPartInfo)
        {
            DockContent content;
            // A null Title leaves the current text unchanged.
            if (_contents.TryGetValue(smartPart, out content) && smartPartInfo.Title != null)
                content.Text = content.TabText = smartPartInfo.Title;
        }

        public void OnHide(Control smartPart)
        {
            DockContent content;
            if (_contents.TryGetValue(smartPart, out content))
                content.Hide();
        }

        public void OnClose(Control smartPart)
        {
            DockContent content;
            if (!_contents.TryGetValue(smartPart, out content))
                return;
            // The entry is removed before closing, which makes the FormClosing handler return
            // early.
            _contents.Remove(smartPart);
            if (OnSmartPartClosing != null)
                OnSmartPartClosing(this, new EventArgs<string>(smartPart.Name));
            // Contents are closed here only when the composer started the close. A user close is
            // already under way.
            if (content != _closingByUser && !content.IsDisposed)
                content.Close();
        }

        public void RaiseSmartPartActivated(WorkspaceEventArgs e)
        {
            if (SmartPartActivated != null) SmartPartActivated(this, e);
        }

        /// <summary>
        /// Handlers can set Cancel on the arguments to stop a close.
        /// </summary>
        public void RaiseSmartPartClosing(WorkspaceCancelEventArgs e)
        {
            if (SmartPartClosing != null) SmartPartClosing(this, e);
        }
    }
}
