/*
 * Module initializer that, on load, resolves the data-point, configuration and shell services from
 * the root work item. Only when a command-line argument starts with "-tracemode"
 * (case-insensitive) does it add a "Trace" menu to the main menu. Each entry's click handler
 * creates a trace or cache view and shows it in the dock workspace through the shell service. Load
 * must run before any click, because the handlers use the service fields filled there.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Collections;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.UIElements;
using Siemens.Energy.Siguard.UI.Domain.TraceModule.Views;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Microsoft.Practices.CompositeUI.Configuration;
using System.Resources;

namespace Siemens.Energy.Siguard.UI.Domain.Services.TraceModule
{
    public class Module : ModuleInit
    {
        /// <summary>
        /// Holds the most recent channel trace view; each click on "Channels..." replaces it with a
        /// new instance.
        /// </summary>
        private ChannelDataTrace m_DataTrace;

        WorkItem _rootWorkItem;
        IDPService _DPService;
        IConfigurationService _ConfigService;
        IShellService _shellService;

        /// <summary>
        /// The container injects the root work item; it is kept so Load can resolve services and
        /// the menu can be attached to its extension sites.
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            // Resolved after base.Load; the click handlers read these fields, so they stay null
            // until Load has run.
            _DPService = _rootWorkItem.Services.Get<IDPService>();
            _ConfigService = _rootWorkItem.Services.Get<IConfigurationService>();
            _shellService = _rootWorkItem.Services.Get<IShellService>();

            // The comparison is lowercased and uses a prefix test, so "-TraceMode" and
            // "-tracemodeX" also match; break adds the menu once even if the flag is repeated.
            foreach (string s in Environment.GetCommandLineArgs())
            {
                if (s.ToLower().StartsWith("-tracemode"))
                {
                    createSimulatorMenuItem();
                    break;
                }
            }
        }
        
        private void createSimulatorMenuItem()
        {
            ToolStripMenuItem _menuSimulator = new ToolStripMenuItem("Trace");

            ToolStripMenuItem _menuChannelTrace = new ToolStripMenuItem("Events...");
            ToolStripMenuItem _menuProviderChannelTrace = new ToolStripMenuItem("Channels...");
            ToolStripMenuItem _menuProviderTrace = new ToolStripMenuItem("ChannelDataProvider...");
            ToolStripMenuItem _menuCacheExplorer = new ToolStripMenuItem("CacheExplorer...");
            ToolStripMenuItem _menuCommandsTrace = new ToolStripMenuItem("Commands...");

            _menuSimulator.ForeColor = System.Drawing.SystemColors.Desktop;

            _menuProviderChannelTrace.Click += OpenChannelTrace;
            _menuProviderTrace.Click += OpenProviderTrace;
            _menuCacheExplorer.Click += OpenCacheExplorer;
            _menuChannelTrace.Click += OpenEventTrace;
            _menuCommandsTrace.Click += OpenCommandsItem;

            // The drop-down follows this Add order, not creation order: Channels,
            // ChannelDataProvider, CacheExplorer, Events, Commands.
            _menuSimulator.DropDown.Items.Add(_menuProviderChannelTrace);
            _menuSimulator.DropDown.Items.Add(_menuProviderTrace);
            _menuSimulator.DropDown.Items.Add(_menuCacheExplorer);
            _menuSimulator.DropDown.Items.Add(_menuChannelTrace);
            _menuSimulator.DropDown.Items.Add(_menuCommandsTrace);

            // Attaches the Trace menu to the strip the shell registered under the MainMenu site
            // name.
            _rootWorkItem.UIExtensionSites[UIExtensionSiteNames.MainMenu].Add<ToolStripMenuItem>(_menuSimulator);
        }

        private void OpenChannelTrace(object sender, EventArgs e)
        {
            // Unlike the other handlers, this view is constructed directly with the two services
            // rather than through SmartParts.AddNew, so it is not added to the work item's
            // SmartParts collection.
            m_DataTrace = new ChannelDataTrace(_DPService, _ConfigService);
            _shellService.ShowInDockWorkspace(m_DataTrace);
        }

        private void OpenProviderTrace(object sender, EventArgs e)
        {
            // AddNew builds the view through the work item, so its dependencies are injected, and
            // registers it in SmartParts; every click creates another instance.
            ChannelDataProviderStatistics _dataTrace = _rootWorkItem.SmartParts.AddNew<ChannelDataProviderStatistics>();
            _shellService.ShowInDockWorkspace(_dataTrace);
        }

        private void OpenCacheExplorer(object sender, EventArgs e)
        {
            ChannelDataProviderCacheView _dataTrace = _rootWorkItem.SmartParts.AddNew<ChannelDataProviderCacheView>();
            _shellService.ShowInDockWorkspace(_dataTrace);
        }

        private void OpenEventTrace(object sender, EventArgs e)
        {
            EventDataTrace _dataTrace = _rootWorkItem.SmartParts.AddNew<EventDataTrace>();
            _shellService.ShowInDockWorkspace(_dataTrace);
        }

        private void OpenServerMessages(object sender, EventArgs e)
        {
        }

        private void OpenAllocationMessages(object sender, EventArgs e)
        {
        }

        private void OpenCommandsItem(object sender, EventArgs e)
        {
        }
    }
}
