// Stand-in for CAB's smart part contracts: workspaces show views ("smart parts") described by a
// smart part info that the view may provide itself. WorkspaceComposer holds the bookkeeping the
// workspaces share (which smart parts they hold, which is active, closing and activation events).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>
    /// Workspaces show views ("smart parts"), each described by an info object with a title and a
    /// description; a view can supply its own info through ISmartPartInfoProvider. Convert copies
    /// Title and Description into the workspace's own info type when the given info is of another
    /// type. WorkspaceComposer keeps one workspace's list of smart parts and its active part, and
    /// calls the workspace's On methods to do the UI work. Showing a new part hooks a Control's
    /// Disposed event and then activates the part; showing a held part with info only reapplies the
    /// info and activates it. Close raises SmartPartClosing first and stops if a handler cancels.
    /// Closing, disposal and ForceClose each drop the part, and if it was active, the part added
    /// most recently among those left becomes active.
    /// </summary>
    public interface ISmartPartInfo
    {
        string Title { get; set; }

        string Description { get; set; }
    }

    public class SmartPartInfo : ISmartPartInfo
    {
        public SmartPartInfo()
        {
        }

        public SmartPartInfo(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; set; }

        public string Description { get; set; }
    }

    public interface ISmartPartInfoProvider
    {
        ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType);
    }

    public class WorkspaceEventArgs : EventArgs
    {
        public WorkspaceEventArgs(object smartPart)
        {
            SmartPart = smartPart;
        }

        public object SmartPart { get; private set; }
    }

    public class WorkspaceCancelEventArgs : CancelEventArgs
    {
        public WorkspaceCancelEventArgs(object smartPart)
        {
            SmartPart = smartPart;
        }

        public object SmartPart { get; private set; }
    }

    public interface IWorkspace
    {
        event EventHandler<WorkspaceCancelEventArgs> SmartPartClosing;

        event EventHandler<WorkspaceEventArgs> SmartPartActivated;

        ReadOnlyCollection<object> SmartParts { get; }

        object ActiveSmartPart { get; }

        void Activate(object smartPart);

        void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo);

        void Close(object smartPart);

        void Hide(object smartPart);

        void Show(object smartPart, ISmartPartInfo smartPartInfo);

        void Show(object smartPart);
    }

    /// <summary>What a workspace does with one smart part; WorkspaceComposer calls it.</summary>
    public interface IComposableWorkspace<TSmartPart, TSmartPartInfo> : IWorkspace
        where TSmartPartInfo : ISmartPartInfo, new()
    {
        void OnShow(TSmartPart smartPart, TSmartPartInfo smartPartInfo);

        void OnActivate(TSmartPart smartPart);

        void OnApplySmartPartInfo(TSmartPart smartPart, TSmartPartInfo smartPartInfo);

        void OnHide(TSmartPart smartPart);

        void OnClose(TSmartPart smartPart);

        void RaiseSmartPartActivated(WorkspaceEventArgs e);

        void RaiseSmartPartClosing(WorkspaceCancelEventArgs e);
    }

    public class WorkspaceComposer<TSmartPart, TSmartPartInfo>
        where TSmartPartInfo : ISmartPartInfo, new()
    {
        private readonly IComposableWorkspace<TSmartPart, TSmartPartInfo> _workspace;
        private readonly List<TSmartPart> _smartParts = new List<TSmartPart>();
        private object _active;

        public WorkspaceComposer(IComposableWorkspace<TSmartPart, TSmartPartInfo> workspace)
        {
            _workspace = workspace;
        }

        public ReadOnlyCollection<object> SmartParts
        {
            get { return new List<object>(_smartParts.ConvertAll(s => (object)s)).AsReadOnly(); }
        }

        public object ActiveSmartPart
        {
            get { return _active; }
        }

        public static TSmartPartInfo Convert(ISmartPartInfo info)
        {
            if (info is TSmartPartInfo)
                return (TSmartPartInfo)info;
            TSmartPartInfo converted = new TSmartPartInfo();
            if (info != null)
            {
                converted.Title = info.Title;
                converted.Description = info.Description;
            }
            return converted;
        }

        public static TSmartPartInfo InfoFromSmartPart(object smartPart)
        {
            ISmartPartInfoProvider provider = smartPart as ISmartPartInfoProvider;
            if (provider != null)
                return Convert(provider.GetSmartPartInfo(typeof(TSmartPartInfo)));
            return new TSmartPartInfo();
        }

        public void Show(object smartPart)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            if (_smartParts.Contains(typed))
                Activate(smartPart);
            else
                Show(smartPart, InfoFromSmartPart(smartPart));
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            TSmartPartInfo info = Convert(smartPartInfo);
            if (_smartParts.Contains(typed))
            {
                ApplySmartPartInfo(smartPart, info);
                Activate(smartPart);
                return;
            }
            _smartParts.Add(typed);
            Control control = smartPart as Control;
            if (control != null)
                control.Disposed += OnSmartPartDisposed;
            _workspace.OnShow(typed, info);
            Activate(smartPart);
        }

        private void OnSmartPartDisposed(object sender, EventArgs e)
        {
            TSmartPart typed = (TSmartPart)sender;
            if (_smartParts.Contains(typed))
            {
                _workspace.OnClose(typed);
                Forget(typed);
            }
        }

        private void Forget(TSmartPart typed)
        {
            _smartParts.Remove(typed);
            Control control = (object)typed as Control;
            if (control != null)
                control.Disposed -= OnSmartPartDisposed;
            if (ReferenceEquals(_active, typed))
            {
                _active = null;
                if (_smartParts.Count > 0)
                    Activate(_smartParts[_smartParts.Count - 1]);
            }
        }

        /// <summary>Forgets the smart part without asking anyone (its window or host went away).</summary>
        public void ForceClose(object smartPart)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            if (_smartParts.Contains(typed))
                Forget(typed);
        }

        public void Activate(object smartPart)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            if (!_smartParts.Contains(typed))
                throw new ArgumentException("The smart part is not in this workspace.");
            _active = smartPart;
            _workspace.OnActivate(typed);
            _workspace.RaiseSmartPartActivated(new WorkspaceEventArgs(smartPart));
        }

        public void SetActive(object smartPart)
        {
            _active = smartPart;
        }

        public void ApplySmartPartInfo(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            _workspace.OnApplySmartPartInfo(typed, Convert(smartPartInfo));
        }

        public void Hide(object smartPart)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            if (!_smartParts.Contains(typed))
                return;
            _workspace.OnHide(typed);
            if (ReferenceEquals(_active, smartPart))
                _active = null;
        }

        /// <summary>Closes the smart part unless a SmartPartClosing handler cancels; returns whether it closed.</summary>
        public bool Close(object smartPart)
        {
            TSmartPart typed = (TSmartPart)smartPart;
            if (!_smartParts.Contains(typed))
                return false;
            WorkspaceCancelEventArgs e = new WorkspaceCancelEventArgs(smartPart);
            _workspace.RaiseSmartPartClosing(e);
            if (e.Cancel)
                return false;
            _workspace.OnClose(typed);
            Forget(typed);
            return true;
        }
    }
}
