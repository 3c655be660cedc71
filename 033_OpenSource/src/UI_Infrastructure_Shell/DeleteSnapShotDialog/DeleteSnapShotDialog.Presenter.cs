/*
 * Presenter of the delete-snapshot dialog. When the view is ready, it reads every time slice from
 * the injected data provider service, formats From and To as local time strings and gives the list
 * to the view. OK deletes the slice selected in the view and closes the view; Cancel only closes
 * it.
 */
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    public class DeleteSnapShotDialogPresenter : Presenter<IDeleteSnapShotDialog>
    {
        IDPService _dpService;

        public override void OnViewReady()
        {
            List<TimeslicepInfo> Timeslices = new List<TimeslicepInfo>();
            // The container sets _dpService through DpService; it must be set before the view
            // loads, because this loop uses it.
            foreach (IxTimeSliceInfo item in _dpService.AllTimeSlices)
            {
                Timeslices.Add(new TimeslicepInfo() { Name = item.Name, From = SiguardTimeConverter.EventListLocalDateTimeString(item.From), To = SiguardTimeConverter.EventListLocalDateTimeString(item.To) });
            }
            View.SetTimeSlices(Timeslices);

            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public void OnOk()
        {
            // View.TimeSlice is the Name of the first selected row; the view keeps OK disabled
            // until a row is selected.
            _dpService.DeleteTimeSlice(View.TimeSlice);

            View.Close();
        }

        public void OnAbort()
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
