/*
 * Presenter for the item type properties view. It holds the injected service and that service's
 * item model, and passes view readiness and closing to the base presenter.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Constants;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GeoItemTypePropertiesViewPresenter : Presenter<IGeoItemTypePropertiesView>
    {
        private IGEService _geService;
        private IxGeoItemModel _model;

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        public void UpdateView()
        {
        }

        public IGEService GeService
        {
            // Setting the service also reads its GeItemModel into _model.
            set
            {
                _geService = value;
                _model = _geService.GeItemModel;
            }
        }
    }
}
