/*
 * Presenter for the application screen, created by ApplicationView through its CreateNew property.
 * Its ready and close overrides call straight into the base Presenter.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Windows.Forms;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

using Siemens.Energy.Siguard.Engineer.Common;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.ApplicationModule
{
		public class ApplicationViewPresenter : Presenter<IApplicationView>
		{
            
			
			
			public override void OnViewReady()
			{
				base.OnViewReady();
			}

			public override void OnCloseView()
			{
				base.CloseView();
			}
		}
}
