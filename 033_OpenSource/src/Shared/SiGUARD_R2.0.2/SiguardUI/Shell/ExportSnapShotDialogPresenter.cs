/*
 * Runs a dialog that exports a time-slice snapshot. When the view is ready, it shows a proposed
 * name and the locator range, stores the current permanent number and caches the existing
 * time-slice names. Validation rejects names that are blank, contain file-name-invalid characters
 * or are already taken, and OK exports under the entered name. The DP service must be injected
 * before OnViewReady runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Microsoft.Practices.CompositeUI.Utility;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    public class TimeslicepInfo
    {
        public String Name;
        public String From;
        public String To;
    }

    public class ExportSnapShotDialogPresenter : Presenter<IExportSnapShotDialog>
    {
        IDPService _dpService;
        /// <summary>
        /// Filled once in OnViewReady, so validation checks this snapshot rather than the service's
        /// live list.
        /// </summary>
        List<IxTimeSliceInfo> PermanentNames = new List<IxTimeSliceInfo>();

        /// <summary>
        /// Captured when the view opens; OnOk exports with this value even if the service's number
        /// changes later.
        /// </summary>
        int PermanentNumber;
        public override void OnViewReady()
        {
            View.SnapShotName = _dpService.TimeSliceNameProposal().Name;
            PermanentNumber = _dpService.CurrentPermanentNumber();
            PermanentNames.AddRange(_dpService.AllTimeSlices);

            LocatorInformation Locators = _dpService.CurrentLocator;
            String LocLeft = SiguardTimeConverter.EventListLocalDateTimeString(Locators.LeftLocator);
            String LocRight = SiguardTimeConverter.EventListLocalDateTimeString(Locators.RightLocator);
            View.SetLocator(LocLeft, LocRight);

            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void OnOk()
        {
            _dpService.ExportTimeSlice(View.SnapShotName, PermanentNumber);
            View.Close();
        }

        public void OnAbort()
        {
            View.Close();
        }

        public bool OnValidataInput()
        {
            bool result = true;

            String submittedName = View.SnapShotName;
            if (CanAcceptName(submittedName))
            {
                // The match is an exact, case-sensitive comparison, so "Slice1" is rejected when
                // "Slice1" exists, but "slice1" passes.
                foreach (IxTimeSliceInfo name in PermanentNames)
                {
                    if (submittedName == name.Name)
                    {
                        result = false;
                        break;
                    }
                }
            }
            else
            {
                result = false;
            }
            return result;
        }
        
        private bool CanAcceptName(String Text)
        {
            // Whitespace-only text such as "   " trims to empty and is rejected, and "a/b" is
            // rejected because '/' is an invalid file-name character.
            if (Text.Trim() != String.Empty && Text.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) == -1)
                return true;
            else
                return false;
        }

        [ServiceDependency]
        public IDPService DpService
        {
            set
            {
                _dpService = value;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so the view can be updated directly.
        /// </summary>
        [EventSubscription("LocatorChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnLocatorChange(object sender, DataEventArgs<LocatorInformation> eventArgs)
        {
            String LocLeft = SiguardTimeConverter.EventListLocalDateTimeString(eventArgs.Data.LeftLocator);
            String LocRight = SiguardTimeConverter.EventListLocalDateTimeString(eventArgs.Data.RightLocator);
            View.SetLocator(LocLeft, LocRight);
        }

    }
}
