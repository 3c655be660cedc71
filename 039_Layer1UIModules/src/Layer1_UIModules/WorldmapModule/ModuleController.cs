/*
 * Adds a toolbar button that invokes the "OpenWorldmap" command. Its handler creates or recreates
 * the GeographicalView smart part and shows it in the dock workspace. The button stays disabled
 * while a view is shown and is re-enabled by the view's Disposed event. Through IxFavSerializer
 * the controller also saves and restores the open map with the favourites, and it treats a
 * disabled button as meaning the view is shown. Run must execute before any command or favourite
 * call, since those use the button it creates.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI;
using System.Drawing;
using System.Windows.Forms;

using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.WorldmapModule.Constants;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    public class ModuleController : WorkItemController, IxFavSerializer
    {
        private GeographicalView m_GeographicalView;
        private IGEService m_GEService = null;
        private ToolStripButton OpenWorldMapButton;
        private IShellService _shellService = null;


        [ServiceDependency]
        public IGEService M_GEService
        {
            set
            {
                this.m_GEService = value;
            }
        }

        [ServiceDependency]
        public IShellService ShellService
        {
            set
            {
                _shellService = value;
                // Registering in the setter means the favourite manager knows this controller as
                // soon as the shell service is injected.
                _shellService.FavoriteManager.RegisterFavSerializer(this);
            }
        }

        /// <summary>
        /// Only ExtendToolStrip does any work; the other three steps are empty.
        /// </summary>
        public override void Run()
        {
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            AddViews();
        }

        private void AddServices()
        {
        }

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
            OpenWorldMapButton = new ToolStripButton("OpenWorldMap");
            OpenWorldMapButton.Image = Domain.WorldmapModule.Properties.Resources.Worldmap;
            OpenWorldMapButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            OpenWorldMapButton.ToolTipText = "Open Map";
            // The button's Click raises the "OpenWorldmap" command handled by
            // OnOpenWorldmapModule, and the button is then placed on the "MainToolbar" extension
            // site.
            WorkItem.Commands["OpenWorldmap"].AddInvoker(OpenWorldMapButton, "Click");
            WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"].Add<ToolStripItem>(OpenWorldMapButton);
        }

        private void AddViews()
        {
        }

        [CommandHandler("OpenWorldmap")]
        public void OnOpenWorldmapModule(object sender, EventArgs e)
        {
      
            // The first open creates the view and hooks Disposed, so closing the view re-enables
            // the button.
            if (m_GeographicalView == null)
            {
                m_GeographicalView = WorkItem.SmartParts.AddNew<GeographicalView>("GeographicalView");
                m_GeographicalView.Disposed += new EventHandler(OnCloseWorldmapModule);
            }
            // when the window ist closed, it is "just" disposed, so it seems to be closed for the user, but this disposed object still exists (nevertheless a new one is created since the disposed one is useless)
            if (m_GeographicalView.IsDisposed == true)
            {
                if (m_GeographicalView != null)
                {
                    // better to remove it from the MSGs smartpartlist - maybe the MSG holds it though it is disposed
                    WorkItem.SmartParts.Remove(m_GeographicalView);
                }
                m_GeographicalView = WorkItem.SmartParts.AddNew<GeographicalView>("GeographicalView");
                m_GeographicalView.Disposed += new EventHandler(OnCloseWorldmapModule);
            }
           
            // The button stays disabled while the view is shown, which blocks a second open until
            // the view is disposed.
            OpenWorldMapButton.Enabled = false;
            this._shellService.ShowInDockWorkspace(m_GeographicalView);
        }

        /// <summary>
        /// Disposed handler for each view created in this class; its only effect is to re-enable
        /// the open button.
        /// </summary>
        public void OnCloseWorldmapModule(object sender, EventArgs e)
        {
            this.OpenWorldMapButton.Enabled = true;
        }

      

      

        #region IxFavSerializer Members

        public string FavId
        {
            get { return "WorldMapModule"; }
        }

        /// <summary>
        /// Writes the widget state only when a widget exists and the button is disabled, meaning
        /// the view is shown. The smart part id from the favourite manager ties the saved state to
        /// that view.
        /// </summary>
        public void Serialize(XmlDocument xmlDoc)
        {
            if (m_GEService.GeWidget != null && OpenWorldMapButton.Enabled == false)
            {
                long Id = _shellService.FavoriteManager.GetIdOfSmartPart(m_GeographicalView);
                m_GEService.GeWidget.Serialize(xmlDoc, Id);
            }
        }

        /// <summary>
        /// Restores the map from a favourites document. If a "WorldmapModule" element exists, the
        /// id attribute of the first one is read, any previous view is removed, a new view is
        /// created and returned under that id, and the button is disabled. Otherwise a live view is
        /// closed, the button is re-enabled and the returned dictionary is empty. In both cases the
        /// widget then reads its own state from the document.
        /// </summary>
        public Dictionary<long, System.Windows.Forms.Control> Deserialize(System.Xml.XmlDocument xmlDoc)
        {
            Dictionary<long, System.Windows.Forms.Control> SmartParts = new Dictionary<long, Control>();
            long Id = -1;
            XmlNodeList nodes = xmlDoc.GetElementsByTagName("WorldmapModule");
            if (nodes.Count > 0)
            {
                foreach (XmlNode node in nodes)
                {
                    if (node.NodeType == XmlNodeType.Element)
                    {
                        XmlElement elem = (XmlElement)node;
                        // GetAttribute returns an empty string for a missing id, and
                        // Convert.ToInt64 rejects that with a FormatException.
                        Id = Convert.ToInt64(elem.GetAttribute("id"));
                        break;
                    }
                }
                if (m_GeographicalView != null)
                {
                    // better to remove it from the MSGs smartpartlist - maybe the MSG holds it though it is disposed
                    WorkItem.SmartParts.Remove(m_GeographicalView);
                }
                GeographicalView view = WorkItem.SmartParts.AddNew<GeographicalView>("GeographicalView");
                // Hooks the same Disposed handler as OnOpenWorldmapModule, so closing a restored
                // view re-enables the button.
                view.Disposed += new EventHandler(OnCloseWorldmapModule);
                m_GeographicalView = view;
                SmartParts.Add(Id, view);
                OpenWorldMapButton.Enabled = false;
            }
            else
            { 
                if (m_GeographicalView != null && m_GeographicalView.IsDisposed == false)
                {
                    m_GeographicalView.Close();
                }
                OpenWorldMapButton.Enabled = true;
            }
            if (m_GEService.GeWidget != null)
            {
                m_GEService.GeWidget.Deserialize(xmlDoc);
            }
            return SmartParts;
        }
        #endregion
    }
}
