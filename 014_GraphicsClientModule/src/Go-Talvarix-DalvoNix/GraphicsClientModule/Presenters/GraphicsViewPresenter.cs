using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;

using Siemens.Energy.Siguard.Engineer.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.Engineer.Domain.Services;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    public class GraphicsViewPresenter : Presenter<IGraphicsView>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
            View.ViewEnable = true;
        }

        public override void OnCloseView()
        {
            CloseView();
        }

        public void OnActivatedTab()
        {
        }

        public void onDeactivateTab()
        {
        }

        [EventSubscription("ProjectEventDataReady", ThreadOption.UserInterface)]
        public void ProjectReady(object sender, EventArgs e)
        {
            View.ViewEnable = true;
        }
    }
}
