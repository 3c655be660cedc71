/*
 * Presenter for the save-to-CSV dialog. When the view is ready, it formats the service's current
 * left and right locator times as local strings for the view and proposes a default file name. It
 * keeps those times current by handling every LocatorChanged event on the UI thread. OK writes the
 * CSV under the name the view holds and closes; abort just closes. CanAcceptName lets the view
 * check a candidate file name.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    public class SaveToCsvDialogPresenter : Presenter<ISaveToCsvDialog>
    {
        private IDPService _dpService;

        public override void OnViewReady()
        {
            string leftLocator = SiguardTimeConverter.EventListLocalDateTimeString(_dpService.CurrentLocator.LeftLocator);
            string rightLocator = SiguardTimeConverter.EventListLocalDateTimeString(_dpService.CurrentLocator.RightLocator);
            View.SetLocator(leftLocator, rightLocator);
            View.CsvName = "SnapShot.Csv";
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public void OnOk()
        {
            _dpService.SaveToCsv(View.CsvName);

            View.Close();
        }

        public void OnAbort()
        {
            View.Close();
        }

        public void OnValidataInput()
        {
        }

        public bool CanAcceptName(string Text)
        {
            // Accepts a name only when it is not blank after trimming and contains none of the
            // platform's invalid file name characters: "   " and "a|b" are rejected, "data.csv"
            // passes. A null argument throws.
            if ((Text.Trim() != String.Empty) &&
                (Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1))
            {
                return true;
            }
            return false;
        }

        [EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
        public void OnLocatorChange(object sender, DataEventArgs<Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.LocatorInformation> eventArgs)
        {
            string leftLocator = SiguardTimeConverter.EventListLocalDateTimeString(eventArgs.Data.LeftLocator);
            string rightLocator = SiguardTimeConverter.EventListLocalDateTimeString(eventArgs.Data.RightLocator);
            View.SetLocator(leftLocator, rightLocator);
        }

        [ServiceDependency()]
        public IDPService DpService
        {
            set { this._dpService = value; }
        }
    }
}
