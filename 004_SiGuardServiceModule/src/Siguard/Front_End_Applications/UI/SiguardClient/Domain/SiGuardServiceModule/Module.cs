/*
 * Registers the SiGuard domain services in the root WorkItem when the module loads, then publishes
 * a global event so that alarm and event notification can start once those services exist. Each
 * service is added through the WorkItem's service collection under its interface and kept in a
 * field, and GeoService also starts its data model right after it is added. When the shell form
 * closes, the module tears the services down in a fixed order, with DPService disposed last after
 * a pause. Defining TRACE keeps the Trace.WriteLine call in the close handler compiled in.
 */
#define TRACE

using System;
using System.Diagnostics;

using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;



namespace Siemens.Energy.Siguard.UI.Domain.Services.SiGuardServiceModule
{
	namespace Constants
	{
		/// <summary>
		/// Empty subclasses that make the shared constant sets reachable under this module's
		/// Constants namespace.
		/// </summary>
		public class CommandNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.CommandNames { }
		public class WorkspaceNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.WorkspaceNames { }
	    public class UIExtensionSiteNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.UIExtensionSiteNames { }
        public class EventTopicNames : Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants.EventTopicNames { }
	}

    public class Module : ModuleInit 
    {
        /// <summary>
        /// Injected root WorkItem, whose Services collection receives every service this module
        /// creates.
        /// </summary>
        private WorkItem _rootWorkItem;
#region Members

        private Siemens.Energy.Siguard.UI.Domain.Services.TimeService m_TimerService;
        private Siemens.Energy.Siguard.UI.Domain.Services.DPService m_DPService;
        private Siemens.Energy.Siguard.UI.Domain.Services.GeoService m_GEService;
        private Siemens.Energy.Siguard.UI.Domain.Services.ChartService m_ChartService;
        private Siemens.Energy.Siguard.UI.Domain.Services.AlarmEventService m_AlarmEventService;
        private Siemens.Energy.Siguard.UI.Domain.Services.PSSService m_PSSService;
        private Siemens.Energy.Siguard.UI.Domain.Services.ConfigurationService m_ConfigurationService;
        private Siemens.Energy.Siguard.UI.Domain.Services.LimitService m_LimitService;

        /// <summary>
        /// Set only at the end of a completed teardown, so Dispose runs its body at most once.
        /// </summary>
        private bool _bDisposed = false;
#endregion

        /// <summary>
        /// ObjectBuilder builds the module through this constructor and resolves the WorkItem as a
        /// registered service.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency]WorkItem rootWorkItem)
        {
            this._rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // Services are created before the event below is raised, so its subscribers can
            // already look them up.
            CreateSiGuardServices();
            if (StartAlarmEventNotification != null)
                StartAlarmEventNotification(this, EventArgs.Empty);
        }

        /// <summary>
        /// Global scope delivers the event to subscribers in any WorkItem, not just this module's.
        /// </summary>
        [EventPublication("StartAlarmEventNotification", PublicationScope.Global)]
        public event EventHandler StartAlarmEventNotification;

        private void CreateSiGuardServices()
        {
            // Each null check adds a service only if its field is still empty, so a repeated call
            // registers only what is missing.
            if (m_TimerService == null)
			{
				m_TimerService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.TimeService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.ITimeService>();
            }
            if (m_ConfigurationService == null)
			{
				m_ConfigurationService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.ConfigurationService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IConfigurationService>();
            }
            if (m_DPService == null)
			{
				m_DPService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.DPService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IDPService>();
            }

            if (m_PSSService == null)
			{
				m_PSSService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.PSSService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IPSSService>();
            }

       
			if (m_GEService == null)
			{
				m_GEService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.GeoService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IGEService>();
                m_GEService.StartDataModel();
			}
			if (m_ChartService == null)
			{
				m_ChartService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.ChartService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IChartService>();
			}
            if (m_AlarmEventService == null)
			{
				m_AlarmEventService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.AlarmEventService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IAlarmEventService>();
            }
            if (m_LimitService == null)
			{
				m_LimitService = _rootWorkItem.Services.AddNew<Siemens.Energy.Siguard.UI.Domain.Services.LimitService, Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.ILimitService>();
            }

			// When every field is set, the method returns without showing a message.
			if (   m_ConfigurationService != null 
                && m_DPService != null 
                && m_GEService != null 
                && m_ChartService != null
                && m_PSSService != null
                && m_AlarmEventService != null
				&& m_LimitService != null
				&& m_TimerService != null)
				return;

			// Lists each missing service followed by ", ". If only ChartService were missing, the
			// text would end in "ChartService, " before the trim below.
			string sErrMsg = "the following service could not be initialized: ";
			if (m_TimerService == null)
				sErrMsg += "TimerService, ";
			if (m_ConfigurationService == null)
				sErrMsg += "ConfigurationService, ";
			if (m_DPService == null)
				sErrMsg += "DPService, ";
			if (m_GEService == null)
				sErrMsg += "GEService, ";
			if (m_ChartService == null)
				sErrMsg += "ChartService, ";
			if (m_PSSService == null)
				sErrMsg += "PSSService, ";
			if (m_AlarmEventService == null)
				sErrMsg += "AlarmEventService, ";
			if (m_LimitService == null)
				sErrMsg += "LimitService, ";

			// Drops the final ", " so the message ends on the last name, for example "...:
			// ChartService".
			sErrMsg = sErrMsg.Substring(0, sErrMsg.Length - 2);
			System.Windows.Forms.MessageBox.Show(sErrMsg);
		}


        /// <summary>
        /// Runs on the UI thread, which the cursor change in Dispose relies on.
        /// </summary>
        [EventSubscription("ShellFormClosingEvent", ThreadOption.UserInterface)]
        public void OnExitShell(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from teardown are traced rather than rethrown, so they do not
                // propagate into the shell's closing handler.
                Dispose();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Error on Dispose:" + ex.Message + ex.StackTrace);
            }

        }

        public void Dispose()
        {

            if (!this._bDisposed)
            {
                // Tells DPService that global teardown has begun before any other service is
                // disposed.
                this.m_DPService.GlobalDisposeStarted = true;
                // Shows the wait cursor for the whole teardown, including the pause below.
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                if (this.m_ChartService != null)
                    this.m_ChartService.Dispose();

                if (this.m_PSSService != null)
                    this.m_PSSService.Dispose();

                if (this.m_GEService != null)
                    this.m_GEService.Dispose();
                
                if (this.m_AlarmEventService != null)
                    this.m_AlarmEventService.Dispose();

                // Blocks the UI thread for three seconds between disposing the other services and
                // disposing DPService.
                System.Threading.Thread.Sleep(3000);


            if (this.m_DPService != null)
                    this.m_DPService.Dispose();

                // If any Dispose call above throws, this line is skipped and a later call runs the
                // teardown again.
                this._bDisposed = true;
            }
        }

}

    
}
