/*
 * Presenter for the snapshot import dialog. When the view is ready, it reads every time slice the
 * injected data service reports and turns each into a display record with the name and with
 * local-time start and end strings, then hands the list to the view. OK loads the slice the view
 * reports as selected through the same service and closes the view; abort only closes it. The
 * service arrives through the setter-injected property, so it must be set before the view becomes
 * ready.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    public class ImportSnapShotDialogPresenter : Presenter<IImportSnapShotDialog>
    {
        IDPService _dpService;

        public override void OnViewReady()
        {
            // get time slices from SSI
            List<TimeslicepInfo> Timeslices = new List<TimeslicepInfo>();
            IEnumerable<IxTimeSliceInfo> list = _dpService.AllTimeSlices;
            // A null slice collection is treated as having no slices, so the view still receives
            // an empty list.
            if (list != null)
            {
                foreach (IxTimeSliceInfo item in list)
                {
                    TimeslicepInfo slice = new TimeslicepInfo();
                    slice.Name = item.Name;
                    slice.From = SiguardTimeConverter.EventListLocalDateTimeString(item.From);
                    slice.To = SiguardTimeConverter.EventListLocalDateTimeString(item.To);
                    Timeslices.Add(slice);
                }
            }
  
            View.SetTimeSlices(Timeslices);

            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        /// <summary>
        /// Ok button clicked
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="e">standard EventArgs</param>
        public void OnOk(object sender, EventArgs e)
        {
            string timeSlice = View.TimeSlice;

            _dpService.LoadTimeSlice(timeSlice);

            View.Close();
        }

        /// <summary>
        /// Abort button clicked
        /// </summary>
        /// <param name="sender">this</param>
        /// <param name="e">standard EventArgs</param>
        public void OnAbort(object sender, EventArgs e)
        {
            View.Close();
        }

        [ServiceDependency]
        public IDPService DpService
        {
            set { this._dpService = value; }
        }
    }
}
