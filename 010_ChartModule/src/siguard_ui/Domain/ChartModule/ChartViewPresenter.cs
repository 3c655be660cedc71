/*
 * Connects a chart view to the chart service: once a view is set it subscribes to the view's width
 * changes, registers itself as the service callback and sends the current pixel width. Width
 * changes start a background thread that waits until the left mouse button is released and then
 * sends the final width, so a drag produces one update. When the view is ready, saved favorites
 * for the view's name are fetched from the service and applied to it.
 */
using System;
using System.Windows.Forms;
using System.Threading;

using Infr = Siemens.Energy.Siguard.UI.Infrastructure;
using Iface = Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Library = Siemens.Energy.Siguard.UI.Infrastructure.Library;


using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;

using Svc = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public class ChartViewPresenter : Iface.Presenter<IChartView>, Svc.IxChartViewCallback
    {
        private Svc.IChartService m_ChartService;
        private String m_threadName = "SendPixelWidth";
        private Thread s_resizeThread = null;

        #region ServiceDependencies

        [ServiceDependency]
        public Svc.IChartService M_ChartService
        {
            set
            {
                m_ChartService = value;
            }
        }

        #endregion

        #region   ViewSet

        protected override void OnViewSet()
        {
            base.OnViewSet();
            base.View.OnSizeChangedEvent += new SizeChangedEventHandler(ChartView_SizeChangedEvent);

            //register with chart service
            if (m_ChartService != null)
            {
                // Registration comes before the first width is sent; both are skipped if the
                // service was not injected before the view was set.
                m_ChartService.RegisterChartView(this as Svc.IxChartViewCallback);
                m_ChartService.SetPixelWidth(base.View.ChartViewWidth, base.View.ChartViewName);
            }

        }

	    #endregion
    
        #region OnViewReady

        public override void OnViewReady()
        {
            base.OnViewReady();
            UpdateChartViewSettings(View.ChartViewName);
        }
	
	    #endregion

        #region OnCloseView

        public override void OnCloseView()
        {            
            CloseView();
        }

        #endregion

        private void StartResizeThread()
        {
            ThreadStart threadStart = new ThreadStart(SendPixelWidth);
            s_resizeThread = new Thread(threadStart);
            // Named per view, for example SendPixelWidthChartView0; as a background thread it does
            // not keep the process alive.
            s_resizeThread.Name = m_threadName + View.ChartViewName.ToString();
            s_resizeThread.IsBackground = true;
            s_resizeThread.Start();
        }

        private void SendPixelWidth()
        {
            // Polls the global mouse state every 500 ms while the left button is down, so the
            // width is read only after a drag ends.
            while (Control.MouseButtons == MouseButtons.Left)
            {
                Thread.Sleep(500);
            }
            if (m_ChartService != null)
            {
                m_ChartService.SetPixelWidth(View.ChartViewWidth, View.ChartViewName);
            }
        }

        private void ChartView_SizeChangedEvent()
        {
            // At most one sender thread runs per presenter; events raised while it is alive are
            // dropped, and the running thread reads the width only when it stops waiting.
            if (s_resizeThread == null || (s_resizeThread != null && !s_resizeThread.IsAlive))
            {
                StartResizeThread();
            }
        }

	    #region IxChartViewCallback Implementation

        public String ChartViewName
        {
            get{return View.ChartViewName;}
        }

        public Svc.Types.MeasList ChartViewFavorites
        {
            get { return View.FavoriteSettings; }
        }

        #region HelperMethods

        private void UpdateChartViewSettings(String id)
        {
            // The view name is the key for the stored favorites; the view's setter ignores a
            // stored width outside the panels' allowed range.
            View.FavoriteSettings = m_ChartService.GetChartViewFavorites(id);
        }

        #endregion

        #endregion
    }
}
