using System;
using Microsoft.Practices.CompositeUI;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Interface
{
    /// <summary>
    /// Base class of the presenters: holds the view and the WorkItem the presenter is built in.
    /// </summary>
    public abstract class Presenter<TView> : IDisposable
    {
        private WorkItem _workItem;
        private TView _view;

        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        public TView View
        {
            get { return _view; }
            set { _view = value; }
        }

        public virtual void OnViewReady()
        {
        }

        public virtual void OnCloseView()
        {
        }

        /// <summary>
        /// Takes the view out of the WorkItem and disposes it.
        /// </summary>
        protected void CloseView()
        {
            if (_workItem != null)
                _workItem.SmartParts.Remove(_view);
            IDisposable disposable = _view as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _workItem != null)
                _workItem.Items.Remove(this);
        }
    }
}
