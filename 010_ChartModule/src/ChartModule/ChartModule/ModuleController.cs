/*
 * Hooks the chart module into the shell. On Run it fetches the shell service, registers itself
 * with the favorite manager, and adds an Open chart area toolbar button. That button's command
 * creates numbered ChartView smart parts, each with its own detailed-chart and property child work
 * items. It also opens the axis and phasor trail dialogs when their events fire. As a favorite
 * serializer it writes the chart service's per-view settings to XML. On load it rebuilds those
 * settings, hands them to the chart service, then recreates one ChartView per stored id.
 * _viewCount is shared by the toolbar command and loading so that view names stay unique.
 */
using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Xml;

using Siemens.Energy.Siguard.UI.Domain.ChartModule.DetailedChartWI;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.PropertyWI;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.AxisDialogForm;
using Microsoft.Practices.CompositeUI.Commands;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.PhasorTrailDialogForm;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using IxFavSerializer = Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services.IxFavSerializer;
using System.Drawing;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Properties;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Column = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types.Column;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public class ModuleController : WorkItemController, IxFavSerializer
    {

        #region Fields

        /// <summary>
        /// Number appended to "ChartView" for the next view opened from the toolbar; starts at 0,
        /// rises by one per opened view and is reset by Deserialize to one past the highest loaded
        /// id.
        /// </summary>
        private int _viewCount;

        /// <summary>
        /// Taken from the root work item in AddServices, so it stays null until Run has executed;
        /// OnOpenChartArea and Serialize depend on that order.
        /// </summary>
        private IShellService m_ShellService = null;
        private IChartService m_ChartService = null;

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// Injected by CompositeUI through the attribute; write-only here, and read through
        /// m_ChartService by Serialize and Deserialize for the per-view settings.
        /// </summary>
        [ServiceDependency]
        public IChartService M_ChartService
        {
            set { m_ChartService = value; }
        }

        #endregion

        #region Methods
        /// <summary>
        /// AddServices must come first: it sets m_ShellService, which the toolbar command later
        /// uses to dock new views, and registers this controller for favorite saving and loading.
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
            m_ShellService = this.WorkItem.RootWorkItem.Services.Get<IShellService>();
            // Registering as IxFavSerializer is what lets the favorite manager call Serialize and
            // Deserialize on this controller.
            this.m_ShellService.FavoriteManager.RegisterFavSerializer(this);
        }

        private void ExtendMenu()
        {
        }

        private void ExtendToolStrip()
        {
            // Create the toolstrip item and add it to the main toolbar.
            ToolStripButton toolStripButton = new ToolStripButton("Open chart area");
            toolStripButton.Image = Resources.ToggleChart.ToBitmap();
            toolStripButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolStripButton.ToolTipText = "Open new chart area";
            // Clicking the button fires the OpenChartArea command, which CompositeUI routes to
            // OnOpenChartArea through its CommandHandler attribute.
            this.WorkItem.Commands["OpenChartArea"].AddInvoker(toolStripButton, "Click");
            // Placed on the root work item's MainToolbar site, so the button appears in the
            // shell's toolbar rather than only inside this module.
            this.WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"]
                .Add<ToolStripItem>(toolStripButton);
        }

        private void AddViews()
        {
        }

        /// <summary>
        /// Gives a ChartView its two child work items: the detailed chart runs in the view's
        /// DetailedChartWorkspace and the property list in its PropertyWorkspace. Each call adds
        /// fresh children under this work item, so every view gets its own pair; used by both
        /// OnOpenChartArea and Deserialize.
        /// </summary>
        private void CreateSubWI(ChartView view)
        {
            view.Dock = DockStyle.Fill;
            ControlledWorkItem<DetailedChartWIController> detailedWI = this.WorkItem.WorkItems.AddNew<ControlledWorkItem<DetailedChartWIController>>();
            if (detailedWI != null)
                detailedWI.Controller.RunWorkItem(view.DetailedChartWorkspace);

            ControlledWorkItem<PropertyWIController> propertyWI = this.WorkItem.WorkItems.AddNew<ControlledWorkItem<PropertyWIController>>();
            if (propertyWI != null)
                propertyWI.Controller.RunWorkItem(view.PropertyWorkspace);
        }

        #region EventHandling

        /// <summary>
        /// Runs on the UI thread because it opens a modal dialog; the event's list of id and
        /// signal-table pairs is handed to the dialog before it is shown.
        /// </summary>
        [EventSubscription("CallAxisDialogEvent", ThreadOption.UserInterface)]
        public void OnCallAxisDialogEvent(object sender, DataEventArgs<List<KeyValuePair<long, SignalTable>>> eventArgs)
        {
            // Created through the work item so CompositeUI builds it with its dependencies;
            // ShowDialog blocks until the user closes it.
            AxisDialogForm.AxisDialogForm axisDialog = this.WorkItem.Items.AddNew<AxisDialogForm.AxisDialogForm>();
            axisDialog.InitializeAxisData(eventArgs.Data);
            axisDialog.ShowDialog();
        }

        /// <summary>
        /// Same pattern as the axis dialog, for the phasor trail settings carried by the event.
        /// </summary>
        [EventSubscription("CallPhasorTrailDialogEvent", ThreadOption.UserInterface)]
        public void OnCallPhasorTrailDialogEvent(object sender, DataEventArgs<PhasorTrailData> eventArgs)
        {
            PhasorTrailDialogForm.PhasorTrailDialogForm phasorTrailDialog = this.WorkItem.Items.AddNew<PhasorTrailDialogForm.PhasorTrailDialogForm>();
            phasorTrailDialog.InitializeTrailData(eventArgs.Data);
            phasorTrailDialog.ShowDialog();
        }


        [CommandHandler("OpenChartArea")]
        public void OnOpenChartArea(object sender, EventArgs e)
        {
            // Example: with _viewCount at 2 the view is named ChartView2, the static
            // ChartView.WsCount is set to 2 before AddNew so it already holds this number while
            // the view is built, and _viewCount becomes 3 once the view is docked.
            string chartViewName = "ChartView" + _viewCount;

            // reinitializing WS Count
            ChartView.WsCount = _viewCount;

            // create new chart view
            ChartView cView = this.WorkItem.SmartParts.AddNew<ChartView>(chartViewName);

            // run detailedChartViewWorkItem
            CreateSubWI(cView);

            // set view name
            cView.Name = chartViewName;

            // add to shell
            m_ShellService.ShowInDockWorkspace(cView);

            // next viewcount
            _viewCount++;
        }

        #endregion

        #endregion

        #region IxFavSerializer Members

        /// <summary>
        /// Writes one ChartSmartParts element with a ChartView child per open view, each holding
        /// the favorite manager's id and type for that view plus its MeasurementList and
        /// DetailedChartView settings. Nothing is written when no ChartView is open, or when the
        /// chart service holds a different number of groups than there are open views.
        /// </summary>
        public void Serialize(XmlDocument xmlDoc)
        {
            // New list to save each SmartPartGroup
            ICollection<ChartView> smParts = this.WorkItem.SmartParts.FindByType<ChartView>();
            if (0 < smParts.Count)
            {
                int checkCount = 0;
                ChartFavData favData = m_ChartService.ChartSettings;
                // Views and groups are matched by position: checkCount starts at 0, rises by one
                // per view and is used to look up the group, so the two counts must agree.
                if (favData.SmartPartGroupList.Count == smParts.Count)
                {
                    XmlElement xmlElementChartSmartPart = xmlDoc.CreateElement("ChartSmartParts");
                    // Appended under the document element, so xmlDoc must already have a root
                    // element.
                    xmlDoc.DocumentElement.AppendChild(xmlElementChartSmartPart);

                    foreach (ChartView cView in smParts)
                    {
                        XmlElement xmlElementChartView = xmlDoc.CreateElement("ChartView");
                        // Deserialize reads this id back to rebuild the view name and to key the
                        // returned views.
                        long viewID = this.m_ShellService.FavoriteManager.GetIdOfSmartPart(cView);
                        xmlElementChartView.SetAttribute("id", viewID.ToString());

                        string viewType = this.m_ShellService.FavoriteManager.GetTypeOfSmartPart(cView);
                        xmlElementChartView.SetAttribute("type", viewType);

                        xmlElementChartSmartPart.AppendChild(xmlElementChartView);

                        SerializeMeasurementList(xmlDoc, xmlElementChartView, favData.SmartPartGroupList[checkCount]);

                        SerializeDetailedChartView(xmlDoc, xmlElementChartView, favData.SmartPartGroupList[checkCount]);

                        checkCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the list panel's width and collapsed state, then one ListView element per list
        /// view with its sort settings and a Column child per column, using the attribute names
        /// DeserializeMeasurementList reads.
        /// </summary>
        private void SerializeMeasurementList(XmlDocument xmlDoc, XmlElement xmlElementChartView, Services.Interfaces.Types.SmartPartGroup smGroup)
        {
            XmlElement xmlMeasurementList = xmlDoc.CreateElement("MeasurementList");
            xmlMeasurementList.SetAttribute("width", smGroup.MeasurementList.Width.ToString());
            xmlMeasurementList.SetAttribute("collapsed", smGroup.MeasurementList.Collapsed.ToString());
            xmlElementChartView.AppendChild(xmlMeasurementList);

            foreach (Services.Interfaces.Types.LView currentView in smGroup.MeasurementList.ListViews)
            {
                XmlElement xmlListView = xmlDoc.CreateElement("ListView");
                xmlListView.SetAttribute("name", currentView.ListViewName.ToString());
                xmlListView.SetAttribute("collapsed", currentView.ListViewCollapsed.ToString());
                // SortingOrder is written by its enum name, which DeserializeMeasurementList
                // compares against Ascending and Descending.
                xmlListView.SetAttribute("sortingOrder", currentView.SortingOrder.ToString());
                xmlListView.SetAttribute("sortColumn", currentView.SortColumn.ToString());

                foreach (Column currentColumn in currentView.Columns)
                {
                    XmlElement xmlColumnView = xmlDoc.CreateElement("Column");
                    xmlColumnView.SetAttribute("name", currentColumn.Name.ToString());
                    xmlColumnView.SetAttribute("index", currentColumn.Index.ToString());
                    xmlColumnView.SetAttribute("width", currentColumn.Width.ToString());
                    xmlListView.AppendChild(xmlColumnView);
                }
                xmlMeasurementList.AppendChild(xmlListView);
            }
        }

        /// <summary>
        /// Writes the chart panel's scroll position and height, one PhasorTrail element, then
        /// nested Chart, Diagram, Signal and YAxis elements mirroring the settings objects.
        /// ToString here and the Parse calls on load both use the current culture, so min and max
        /// read back as written only under the same number format.
        /// </summary>
        private void SerializeDetailedChartView(XmlDocument xmlDoc, XmlElement xmlElementChartView, Services.Interfaces.Types.SmartPartGroup smGroup)
        {
            XmlElement xmlDetailedChartView = xmlDoc.CreateElement("DetailedChartView");
            xmlDetailedChartView.SetAttribute("scrollBarYPos", smGroup.DetailedChartView.ScrollBarYPos.ToString());
            xmlDetailedChartView.SetAttribute("chartHeight", smGroup.DetailedChartView.ChartHeight.ToString());

            XmlElement xmlPhasorTrail = xmlDoc.CreateElement("PhasorTrail");
            xmlPhasorTrail.SetAttribute("enabled", smGroup.DetailedChartView.PhasorTrail.Enabled.ToString());
            xmlPhasorTrail.SetAttribute("seconds", smGroup.DetailedChartView.PhasorTrail.Seconds.ToString());
            xmlDetailedChartView.AppendChild(xmlPhasorTrail);

            xmlElementChartView.AppendChild(xmlDetailedChartView);
            foreach (Chart currentChart in smGroup.DetailedChartView.Charts)
            {
                XmlElement xmlChart = xmlDoc.CreateElement("Chart");
                xmlChart.SetAttribute("type", currentChart.ChartPanelType.ToString());

                foreach (Diagram currentDiagram in currentChart.Diagrams)
                {
                    XmlElement xmlDiagram = xmlDoc.CreateElement("Diagram");
                    xmlDiagram.SetAttribute("legendPos", currentDiagram.LegendPos.ToString());

                    foreach (Signal currentSignal in currentDiagram.Signals)
                    {
                        XmlElement xmlSignal = xmlDoc.CreateElement("Signal");
                        xmlSignal.SetAttribute("id", currentSignal.MeasId.ToString());

                        XmlElement xmlYAxis = xmlDoc.CreateElement("YAxis");
                        xmlYAxis.SetAttribute("mode", currentSignal.YAxis.AxisMode.ToString());
                        xmlYAxis.SetAttribute("min", currentSignal.YAxis.Min.ToString());
                        xmlYAxis.SetAttribute("max", currentSignal.YAxis.Max.ToString());

                        xmlSignal.AppendChild(xmlYAxis);
                        xmlDiagram.AppendChild(xmlSignal);
                    }

                    xmlChart.AppendChild(xmlDiagram);
                }
                xmlDetailedChartView.AppendChild(xmlChart);
            }
        }

        /// <summary>
        /// Rebuilds chart views from a favorite. It closes the current view through the chart
        /// service, resets _viewCount, and reads the reference phasor from DataProvider elements.
        /// It then makes two passes over ChartSmartParts: the first builds one SmartPartGroup per
        /// ChartView and installs the complete ChartFavData on the chart service, the second
        /// creates the views. That order puts the settings in place before any view or child work
        /// item exists. Returns the new views keyed by saved id for binding.
        /// </summary>
        public Dictionary<long, Control> Deserialize(XmlDocument xmlDoc)
        {
            m_ChartService.CloseView();

            _viewCount = 0;
            ChartFavData favData = new ChartFavData();

            // Dictionary to hand over the chartviews with new id to favoriteserice for controlbinding
            Dictionary<long, Control> sectionIDs = new Dictionary<long, Control>();

            //read global dataprovider settings
            XmlNodeList dataProviderList = xmlDoc.GetElementsByTagName("DataProvider");
            foreach (XmlNode providerNode in dataProviderList)
            {
                if (XmlNodeType.Element == providerNode.NodeType)
                {
                    // foreach casts each child to XmlElement, so a non-element child such as a
                    // comment throws InvalidCastException; the same holds for the loops over
                    // ChartSmartParts and ChartView children.
                    foreach (XmlElement prov in providerNode.ChildNodes)
                    {
                        if (prov.Name == "ReferencePhasor")
                        {
                            // With several ReferencePhasor entries the last one read wins;
                            // long.Parse throws FormatException on a non-numeric channelId, ending
                            // the whole load.
                            favData.RefPhasorData.ChannelId = long.Parse(prov.GetAttribute("channelId"));
                            favData.RefPhasorData.Active = bool.Parse(prov.GetAttribute("active").ToLower());
                        }
                    }
                }
            }

            // Read configuration of chartsmartparts
            XmlNodeList chartSmParts = xmlDoc.GetElementsByTagName("ChartSmartParts");

            foreach (XmlNode smPartsNode in chartSmParts)
            {
                if (XmlNodeType.Element == smPartsNode.NodeType)
                {
                    // Create new SmartPartGroup for each ChartView from file
                    foreach (XmlElement chartView in smPartsNode.ChildNodes)
                    {
                        if (chartView.Name == "ChartView")
                        {
                            string viewName;
                            // The saved id becomes both the group's key and the view name; id 3
                            // gives ChartView3.
                            int chartViewID = int.Parse(chartView.GetAttribute("id"));
                            viewName = "ChartView" + chartViewID.ToString();

                            SmartPartGroup smGroup = new SmartPartGroup();
                            smGroup.Id = chartViewID;
                            smGroup.Name = viewName;

                            // Iterate over every measurementList and detailedChart
                            foreach (XmlElement groupContent in chartView.ChildNodes)
                            {
                                if (groupContent.Name == "MeasurementList")
                                {
                                    DeserializeMeasurementList(groupContent, smGroup);
                                }

                                if (groupContent.Name == "DetailedChartView")
                                {
                                    DeserializeDetailedChartView(groupContent, smGroup);
                                }
                            }
                            favData.SmartPartGroupList.Add(chartViewID, smGroup);
                        }
                    }
                }
            }


            //init chartservice
            m_ChartService.ChartSettings = favData;

            //Create new ChartView Smartparts and set a new id to current chartview
            foreach (XmlNode smPartsNode in chartSmParts)
            {
                if (XmlNodeType.Element == smPartsNode.NodeType)
                {
                    // Create new SmartPartGroup for each ChartView from file
                    foreach (XmlElement chartView in smPartsNode.ChildNodes)
                    {
                        if (chartView.Name == "ChartView")
                        {
                            string viewName;
                            int chartViewID = int.Parse(chartView.GetAttribute("id"));
                            viewName = "ChartView" + chartViewID.ToString();

                            // A smart part already registered under this name is removed first, so
                            // the new view can take that name.
                            if (WorkItem.SmartParts.Contains(viewName))
                            {
                                WorkItem.SmartParts.Remove(WorkItem.SmartParts[viewName]);
                            }

                            // Set before AddNew, as in OnOpenChartArea, so the static holds this
                            // view's saved id while it is built.
                            ChartView.WsCount = chartViewID;

                            // Now create new chartview view and start service wi
                            ChartView chartviewPanel = this.WorkItem.SmartParts.AddNew<ChartView>(viewName);
                            chartviewPanel.Name = viewName;

                            CreateSubWI(chartviewPanel);

                            // Dictionary.Add throws ArgumentException if two ChartView elements
                            // share an id.
                            sectionIDs.Add(chartViewID, chartviewPanel);

                            // Set viewCount to the highest id for the next chartview
                            _viewCount = Math.Max(chartViewID, _viewCount);
                        }
                    }
                }
            }
            // Leaves _viewCount one past the highest loaded id, so the next toolbar view gets a
            // fresh name: ids 0 and 3 give 4. With no ChartView elements it ends at 1.
            _viewCount++;

            return sectionIDs;
        }

        /// <summary>
        /// Fills smGroup.MeasurementList from a saved element. GetElementsByTagName searches all
        /// descendants, so ListView and Column elements are found at any depth, and each Column
        /// goes to the ListView whose subtree contains it.
        /// </summary>
        private void DeserializeMeasurementList(XmlElement measList, SmartPartGroup smGroup)
        {
            smGroup.MeasurementList.Width = int.Parse(measList.GetAttribute("width"));
            smGroup.MeasurementList.Collapsed = bool.Parse(measList.GetAttribute("collapsed"));

            foreach (XmlNode lView in measList.GetElementsByTagName("ListView"))
            {
                LView view = new LView();
                XmlElement listView = (XmlElement)lView;
                view.ListViewCollapsed = bool.Parse(listView.GetAttribute("collapsed"));
                view.ListViewName = listView.GetAttribute("name");
                // Any sortingOrder other than exactly Ascending or Descending falls back to
                // SortOrder.None, and the comparison is case-sensitive.
                if ("Ascending" == listView.GetAttribute("sortingOrder"))
                {
                    view.SortingOrder = SortOrder.Ascending;
                }
                else if ("Descending" == listView.GetAttribute("sortingOrder"))
                {
                    view.SortingOrder = SortOrder.Descending;
                }
                else
                {
                    view.SortingOrder = SortOrder.None;
                }
                // Unlike sortingOrder, the numeric and boolean attributes have no fallback: a bad
                // or absent value makes Parse throw and ends the load.
                view.SortColumn = int.Parse(listView.GetAttribute("sortColumn"));

                foreach (XmlNode lViewColumn in listView.GetElementsByTagName("Column"))
                {
                    Column column = new Column();
                    XmlElement element = (XmlElement)lViewColumn;
                    column.Name = element.GetAttribute("name");
                    column.Index = int.Parse(element.GetAttribute("index"));
                    column.Width = int.Parse(element.GetAttribute("width"));
                    view.Columns.Add(column);
                }

                smGroup.MeasurementList.ListViews.Add(view);
            }
        }

        /// <summary>
        /// Fills smGroup.DetailedChartView from a saved element, adding Chart, Diagram and Signal
        /// objects in document order.
        /// </summary>
        private void DeserializeDetailedChartView(XmlElement detChartView, SmartPartGroup smGroup)
        {
            smGroup.DetailedChartView.ScrollBarYPos = int.Parse(detChartView.GetAttribute("scrollBarYPos"));
            smGroup.DetailedChartView.ChartHeight = int.Parse(detChartView.GetAttribute("chartHeight"));

            // With several PhasorTrail elements the last one's values remain; with none, the
            // existing PhasorTrail values are left as they were.
            foreach (XmlNode phasorTrail in detChartView.GetElementsByTagName("PhasorTrail"))
            {
                PhasorTrailData data = new PhasorTrailData();
                XmlElement pTrail = (XmlElement)phasorTrail;
                smGroup.DetailedChartView.PhasorTrail.Enabled = bool.Parse(pTrail.GetAttribute("enabled"));
                // Parsed as a short, so a value outside -32768 to 32767 throws OverflowException.
                smGroup.DetailedChartView.PhasorTrail.Seconds = short.Parse(pTrail.GetAttribute("seconds"));
            }

            foreach (XmlNode chartNode in detChartView.GetElementsByTagName("Chart"))
            {
                Chart chart = new Chart();

                XmlElement chElement = (XmlElement)chartNode;
                chart.ChartPanelType = chElement.GetAttribute("type");

                foreach (XmlNode diagramNode in chElement.GetElementsByTagName("Diagram"))
                {
                    Diagram diag = new Diagram();

                    XmlElement diagElement = (XmlElement)diagramNode;
                    diag.LegendPos = diagElement.GetAttribute("legendPos");

                    foreach (XmlNode signalNode in diagElement.GetElementsByTagName("Signal"))
                    {
                        Signal signal = new Signal();

                        XmlElement signalElement = (XmlElement)signalNode;
                        signal.MeasId = long.Parse(signalElement.GetAttribute("id"));

                        // Each YAxis replaces signal.YAxis, so the last one wins; a signal with no
                        // YAxis element keeps whatever YAxis the Signal constructor set.
                        foreach (XmlNode YAxis in signalElement.GetElementsByTagName("YAxis"))
                        {
                            XmlElement YAxisElement = (XmlElement)YAxis;

                            signal.YAxis = new YAxisData();
                            signal.YAxis.AxisMode = YAxisElement.GetAttribute("mode");
                            signal.YAxis.Min = double.Parse(YAxisElement.GetAttribute("min"));
                            signal.YAxis.Max = double.Parse(YAxisElement.GetAttribute("max"));
                        }
                        diag.Signals.Add(signal);
                    }
                    chart.Diagrams.Add(diag);
                }
                smGroup.DetailedChartView.Charts.Add(chart);
            }
        }

        /// <summary>
        /// Fixed identifier this controller reports to the favorite manager as an IxFavSerializer.
        /// </summary>
        public string FavId
        {
            get { return "Chartmodule"; }
        }

        #endregion

    }
}
