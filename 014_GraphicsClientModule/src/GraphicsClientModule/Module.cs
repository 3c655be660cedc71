/*
 * Starts the graphics module. When the module is loaded, Load creates a child work item run by
 * ModuleController. Run adds the element, element type, properties and geo smart parts under the
 * names the GraphicsView placeholders expect, reuses one smart part from the root work item, and
 * then shows GraphicsView in the main tab workspace. Two command handlers open one KML view in a
 * window workspace and remove it again, keeping it in m_KmlView between calls.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.Engineer.GraphicsModule.Constants;
using Siemens.Energy.Siguard.Engineer.Common.Helper;
using Siemens.Energy.Siguard.Engineer.Domain.Services;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    public class Module : ModuleInit
    {
        WorkItem _rootWorkItem;

        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();
            ControlledWorkItem<ModuleController> module =
                _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            module.Controller.Run();
        }
    }

    public class ModuleController : WorkItemController
    {
        IShellService _shellService;

        [ServiceDependency]
        public IShellService shellService
        {
            set { _shellService = value; }
        }

        public override void Run()
        {
            modulHelper = new UIExtensionHelper(WorkItem);
            AddServices();      //Service-Objekte initialisieren
            ExtendMenu();       //Menüeinträge erweitern
            ExtendToolStrip();  //ToolStripElemente hinzufügen
            AddViews();         //Views hinzufügen
        }

        void AddServices()
        {
        }

        void ExtendMenu()
        {
        }

        void ExtendToolStrip()
        {
        }

        private UIExtensionHelper modulHelper;

        void AddViews()
        {
            WorkItem.SmartParts.AddNew<GeoItemTreeView>("Elements");
            WorkItem.SmartParts.AddNew<GeoItemTypeView>("ElementTypes");
            WorkItem.SmartParts.AddNew<GeoItemPropertiesView>("ElementProps");

            WorkItem.SmartParts.AddNew<GeoEditView>("GeoGraphis");
            // Reuses the measurement smart part already held by the root work item, under the same
            // name, so GraphicsView's fifth placeholder can show it.
            WorkItem.SmartParts.Add(WorkItem.RootWorkItem.SmartParts["SmartPart_AvailiableMeasurementsForGraph"], "SmartPart_AvailiableMeasurementsForGraph");

            // Comes after the smart parts are added, so the placeholders in GraphicsView have them
            // to show under their names.
            ShowViewInWorkspace<GraphicsView>("MainTabWorkspace");
        }

        [CommandHandler(Constants.CommandNames.KML_OpenFile)]
        public void OnOpenKmlView(object sender, EventArgs e)
        {
            // A new KML view is made only if none exists or the last one was disposed, so repeated
            // commands keep to one instance.
            if (m_KmlView == null || m_KmlView.IsDisposed)
            {
                m_KmlView = WorkItem.SmartParts.AddNew<GeoKmlView>("GeoKmlView");
            }
            _shellService.ShowInWindowWorkspace(m_KmlView);
        }


        [CommandHandler(Constants.CommandNames.KML_CloseFile)]
        public void OnCloseKmlView(object sender, EventArgs e)
        {
            // Removes the view from the work item and clears the field, so the next open command
            // builds a fresh one.
            if (m_KmlView != null)
            {
                WorkItem.SmartParts.Remove(m_KmlView);
                m_KmlView = null;
            }
        }

        private GeoKmlView m_KmlView;
    }
}
