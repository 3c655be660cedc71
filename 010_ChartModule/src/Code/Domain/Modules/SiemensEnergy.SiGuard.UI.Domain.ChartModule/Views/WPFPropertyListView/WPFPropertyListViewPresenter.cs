using System.Windows.Controls;
using Microsoft.Practices.ObjectBuilder;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using IWPFPropertyView = Siemens.Energy.Siguard.UI.Domain.ChartModule.IWPFPropertyListView;


namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {
    /// <summary>
    /// Adds no logic of its own. It only passes readiness to the base presenter and closes the view
    /// on request.
    /// </summary>
    public class WPFPropertyListViewPresenter : Presenter<IWPFPropertyListView> {

        #region Constructor
        public WPFPropertyListViewPresenter() {
        }
        #endregion
        
        /// <summary>
		/// Called by the View when the view is loaded and ready to receive data.
		/// This call ensures that it does not happen too early when the View is not ready.
		/// </summary>
		public override void OnViewReady(){
			base.OnViewReady();
		}

		/// <summary>
		/// Perform cleanup activities when the view is being closed.
		/// </summary>
		public override void OnCloseView() {
			CloseView();
		}
    }
}
