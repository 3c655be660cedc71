/*
 * Presenter for the license check dialog. Once its view is ready, it asks the injected data
 * service whether the license is invalid and, if so, raises a globally published event so other
 * parts of the application can react.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    public class LicenseCheckDialogPresenter : Presenter<ILicenseCheckDialog>
    {
        private IDPService _dpService;

        public override void OnViewReady()
        {
            base.OnViewReady();
            // The null check skips raising the event when nobody subscribed; handlers receive a
            // null sender and null args.
            if (_dpService.IsLicenseInvalid && ShowLicenseCheckDialog != null)
            {
                ShowLicenseCheckDialog(null, null);
            }
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        [ServiceDependency]
        public IDPService DpService
        {
            set { this._dpService = value; }
        }

        #region Events
        // event Handling using Publish/Subscriber
        [EventPublication("ShowLicenseCheckDialog", PublicationScope.Global)]
        public event EventHandler<EventArgs> ShowLicenseCheckDialog;
        #endregion
    }
}
