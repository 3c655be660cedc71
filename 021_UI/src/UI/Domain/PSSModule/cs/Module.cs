/*
 * Starts the power system status module and saves and restores its settings as favorites. The
 * loader builds Module with the root work item. Load adds a child work item whose ModuleController
 * runs first and creates the status view, and then that view is shown in the deck workspace. Run
 * has to come first, because the view is created only in Run. When the shell service is injected,
 * the controller registers itself with the favorite manager. From then on, Serialize and
 * Deserialize copy the PSS service settings to and from a "PSSSettings" XML element.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Constants;

namespace Siemens.Energy.Siguard.UI.Domain.PSSModule
{
    using Microsoft.Practices.CompositeUI.Collections;
    using Microsoft.Practices.ObjectBuilder;
    using System.Xml;
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
    using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
    using Siemens.Energy.Siguard.UI.Domain.PSSModule.Properties;
    using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

    public class Module : ModuleInit
    {

        /// <summary>
        /// The root work item, kept so that Load can add the module's child work item to it.
        /// </summary>
        private WorkItem _rootWorkItem = null;

        private Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services.IShellService m_ShellService;
        
        /// <summary>
        /// The constructor will be called by the catalog service
        /// </summary>
        [InjectionConstructor]
        public Module([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
            // This lookup can return null, which is why Load checks the shell service before
            // showing the view.
            m_ShellService = _rootWorkItem.Services.Get<Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services.IShellService>();
        }

        #region ModuleInit Members

       

        public override void Load()
        {
            // Call base class implementation
            base.Load();

            ControlledWorkItem<ModuleController> pPSSModuleWorkItem = _rootWorkItem.WorkItems.AddNew<ControlledWorkItem<ModuleController>>();
            // Run creates the view in AddViews, so it must come before ShowPowerSystemStatusView.
            // Reversing the order would pass a null view to the workspace.
            pPSSModuleWorkItem.Controller.Run();

            if (m_ShellService != null)
                pPSSModuleWorkItem.Controller.ShowPowerSystemStatusView(m_ShellService);
        }

        #endregion
    }

    public class ModuleController : WorkItemController, IxFavSerializer
    {

        /// <summary>
        /// A setter-only injection point that stores the service Serialize and Deserialize read
        /// from and write to.
        /// </summary>
        [ServiceDependency]
        public IPSSService M_PSSService
        {
            set
            {
                m_PSSService = value;
            }
        }

        /// <summary>
        /// Every assignment here registers this controller with the favorite manager, so saving and
        /// loading favorites call back into Serialize and Deserialize.
        /// </summary>
        [ServiceDependency]
        public IShellService M_ShellService
        {
            set
            {
                m_ShellService = value;

                // reg fav serializer:
                m_ShellService.FavoriteManager.RegisterFavSerializer(this);
            }
        }

        #region View fields

        /// <summary>
        /// Created once by AddViews and stored in the work item's items under the key
        /// "PowerSystemStatusView".
        /// </summary>
        private PowerSystemStatusView m_PowerSystemStatusView;
        
        #endregion

        #region Service fields

        private IPSSService m_PSSService;

        private IShellService m_ShellService;
        
        #endregion

        #region Methods


        /// <summary>
        /// This method is called by the module's Load()
        /// before it passes back control to the CAB
        /// framework.
        /// </summary>

        public override void Run()
        {
            // In this section, the controller:
            // Add services
            // Extend the menu
            // Extend the toolstrip
            // Add views and adorners
            // Create sub work items
            AddServices();
            ExtendMenu();
            ExtendToolStrip();
            // AddViews is the only step that does anything; the other calls here are empty.
            AddViews();
            CreateSubWI();
        }

        #endregion Methods

        #region Services

        private void AddServices()
        {
        }

        #endregion

        #region Extensions

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
        }

        #endregion Extensions

        #region Views

        private void AddViews()
        {
            // The null check keeps a single view instance if Run is called again.
            if (m_PowerSystemStatusView == null)
                m_PowerSystemStatusView = WorkItem.Items.AddNew<PowerSystemStatusView>("PowerSystemStatusView");
        }

        public void ShowPowerSystemStatusView(IShellService ShellService)
        {
            // Uses the shell service passed in, not the injected field, and needs the view
            // AddViews created.
            ShellService.ShowInDeckWorkspace(m_PowerSystemStatusView);
        }

        #endregion

        #region WorkItems

        private void CreateSubWI()
        {
        }
        #endregion Controllers

        #region Fav serializer

        public string FavId
        {
            get
            {
                // A fixed identifier that this controller hands to the favorite manager.
                return "PSSModule";
            }
        }

        public void Serialize(XmlDocument xmlDoc)
        {

            // The cast throws if the service's settings object is not a PSSFavData.
            PSSFavData pPSSData = (PSSFavData)m_PSSService.PSSSettings;

            XmlElement pPSSSettings = xmlDoc.CreateElement("PSSSettings");           
            // The document needs a root element already, or DocumentElement is null and this line
            // throws.
            xmlDoc.DocumentElement.AppendChild(pPSSSettings);


            XmlElement pPSSCurve = xmlDoc.CreateElement("PSSCurve");
            // ToLower turns "True" into "true", the exact text Deserialize compares against. For
            // example, Online true gives online="true", Resolution 5 gives resolution="5", and
            // DeltaLeft 120 gives left="120".
            pPSSCurve.SetAttribute("online", pPSSData.Online.ToString().ToLower());
            pPSSCurve.SetAttribute("resolution", pPSSData.Resolution.ToString());
            pPSSCurve.SetAttribute("rangeSelection", pPSSData.RangeSelection.ToString());
            pPSSSettings.AppendChild(pPSSCurve);


            XmlElement pPSSSliderPosition = xmlDoc.CreateElement("SliderPosition");
            pPSSSliderPosition.SetAttribute("left", pPSSData.DeltaLeft.ToString());
            pPSSSliderPosition.SetAttribute("middle", pPSSData.DeltaMiddle.ToString());
            pPSSSliderPosition.SetAttribute("right", pPSSData.DeltaRight.ToString());
            pPSSSettings.AppendChild(pPSSSliderPosition); 

        }

        public Dictionary<long, Control> Deserialize(XmlDocument xmlDoc)
        {
            // Stays empty and is returned that way, since these settings carry no controls.
            Dictionary<long, Control> dicControl = new Dictionary<long, Control>();
            PSSFavData pPSSData = new PSSFavData();


            XmlNodeList pPSSSettingsList = xmlDoc.GetElementsByTagName("PSSSettings");
            // Reads every PSSSettings element in the document. If there are several, later values
            // overwrite earlier ones, and attributes that are missing keep their PSSFavData
            // defaults.
            foreach (XmlElement pPSSSettings in pPSSSettingsList)
            {
                foreach (XmlNode pNode in pPSSSettings.ChildNodes)
                {

                    if ("PSSCurve" == pNode.LocalName)
                    {
                        foreach (XmlAttribute item in pNode.Attributes)
                        {
                            if ("online" == item.LocalName)
                                pPSSData.Online = (item.Value == "true" ? 1 : 0) == 1 ? true : false;
                            if ("resolution" == item.LocalName)
                                pPSSData.Resolution = Convert.ToInt32(item.Value);
                            if ("rangeSelection" == item.LocalName)
                                pPSSData.RangeSelection = Convert.ToInt32(item.Value);                            
                        }
                    }
                    if ("SliderPosition" == pNode.LocalName)
                    {
                        foreach (XmlAttribute item in pNode.Attributes)
                        {
                            if ("left" == item.LocalName)
                                pPSSData.DeltaLeft = Convert.ToInt64(item.Value);
                            if ("middle" == item.LocalName)
                                pPSSData.DeltaMiddle = Convert.ToInt64(item.Value);
                            if ("right" == item.LocalName)
                                pPSSData.DeltaRight = Convert.ToInt64(item.Value);
                        }
                    }
                }
            }

            // The settings are replaced even when no PSSSettings element was found, leaving a
            // fresh PSSFavData with its defaults.
            m_PSSService.PSSSettings = pPSSData;
            return dicControl;

        }



        #endregion
    }


}
