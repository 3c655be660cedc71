using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Joins a CSV or snapshot dialog to its presenter: the presenter gets ready when the view is
    /// loaded, hears OK and Cancel, closes the view and goes with it.
    /// </summary>
    public class SnapShotDialog : UserControl
    {
        private IDisposable _presenter;
        private Action _onViewReady;
        private Action _onCloseView;
        private Action _onOk;
        private Action _onAbort;

        protected void SetPresenter(IDisposable presenter, Action onViewReady, Action onCloseView, Action onOk, Action onAbort)
        {
            _presenter = presenter;
            _onViewReady = onViewReady;
            _onCloseView = onCloseView;
            _onOk = onOk;
            _onAbort = onAbort;
        }

        public void Close()
        {
            _onCloseView();
        }

        protected override void OnLoad(EventArgs e)
        {
            _onViewReady();
            base.OnLoad(e);
        }

        protected void btnOk_Click(object sender, EventArgs e)
        {
            _onOk();
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            _onAbort();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _presenter != null)
            {
                _presenter.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
