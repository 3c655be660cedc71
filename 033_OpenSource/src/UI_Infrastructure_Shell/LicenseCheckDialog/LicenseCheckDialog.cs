/*
 * User control shown as the license check smart part. The composite UI framework injects a fresh
 * presenter, which is wired back to this view, and loading the control starts the presenter's
 * license check. The control also tells a workspace how to host it, returning window size and
 * style details when asked for window-type info. Clicking the OK button tears down the control and
 * its presenter.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    [SmartPart]
    public partial class LicenseCheckDialog : UserControl, ILicenseCheckDialog, ISmartPartInfoProvider
    {
        private LicenseCheckDialogPresenter _presenter;

        #region Constructor
        public LicenseCheckDialog()
        {
            InitializeComponent();
        }
        #endregion

        #region wrapped window

        public ISmartPartInfo GetSmartPartInfo(Type SmartPartInfoType)
        {
            // Any requested info type whose name contains "window", ignoring case, gets a fixed
            // 300 by 120 window that is topmost, has no icon and no maximize or minimize box, and
            // is centered on its parent; other types get only the title and description.
            if (SmartPartInfoType.Name.ToLower().Contains("window"))
            {
                Library.UI.WindowSmartPartInfo info = new Infrastructure.Library.UI.WindowSmartPartInfo();
                info.Title = "SIGUARD PDP UI - License check failed";
                info.Description = "SIGUARD PDP UI - License check failed";
                info.Width = 300;
                info.Height = 120;
                info.ShowIcon(false);
                info.ShowOnTop(true);
                info.MaximizeBox = false;
                info.MinimizeBox = false;

                info.Keys["StartPosition"] = FormStartPosition.CenterParent;
                info.Keys["FormBorderStyle"] = BorderStyle.FixedSingle;
                return info;
            }
            else
            {
                SmartPartInfo info = new SmartPartInfo();
                info.Title = "SIGUARD PDP UI - License check failed";
                info.Description = "SIGUARD PDP UI - License check failed";
                return info;
            }
        }
        #endregion

        #region Presenter and Views Initialisations
        [CreateNew]
        public LicenseCheckDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            // The presenter runs its check before the base load, so the license event can fire
            // while the control is still loading.
            _presenter.OnViewReady();
            base.OnLoad(e);
        }
        #endregion

        #region Events
        private void button1_Click(object sender, EventArgs e)
        {
            // Disposing here also disposes the presenter, and only then is the presenter asked to
            // close the view.
            Dispose(true);

            _presenter.OnCloseView();
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
