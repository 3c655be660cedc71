/*
 * Owns the named geo controls built from the GE service data and connects each opened control to a
 * channel data provider. Setup comes through separate setters: setGeService builds the controls,
 * setConfigService loads chart measurements, setParent supplies the panel and setDpService fetches
 * the provider. start, stop, openControl and closeControl do nothing until the GE service, the
 * panel and the configuration service are all set. Opening a control moves it, subscribes it for
 * its channel ids, shows it and starts it; closing it unsubscribes and hides it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    public class GeoControlManager
    {

        private IGEService m_service = null;
        private IConfigurationService m_configService = null;
        private List<IChartMeasurement> m_MeasurementData = new List<IChartMeasurement>();
        /// <summary>
        /// Controls keyed by their configured name; only the first entry for each name is kept.
        /// </summary>
        private Dictionary<String, IxGeoControl> m_Controls = new Dictionary<string, IxGeoControl>();
        private IxChannelDataProvider _channelDataProvider = null;
        private Panel m_Parent;

        public GeoControlManager() { }

        public void setDpService(IDPService dpservice)
        {
            // The provider is requested under the name "GeoControl". checkReferences does not test
            // it, so this must run before openControl or closeControl reach a subscription call.
            _channelDataProvider = dpservice.GetChannelDataProvider("GeoControl");
        }
       
        public void setGeService(IGEService service)
        {
            m_service = service;
            // A control is constructed for every entry, but one whose name is already present is
            // dropped. Calling this again adds only new names and keeps the existing controls.
            // Every control starts at (0,0).
            foreach (GeoControlData data in service.GeoControlData)
            {
                GeoControl c = new GeoControl(data.Name, data.Partner, data.MeasurementId, new System.Drawing.Point(0,0)); 
                if (!m_Controls.ContainsKey(data.Name))
                {
                    m_Controls.Add(data.Name, c);
                }
            }
        }

        public void setConfigService(IConfigurationService service)
        {
            m_configService = service;
            loadConfig();
        }

        private void loadConfig()
        {
            if (m_configService != null)
            {
                this.m_MeasurementData = m_configService.ChartMeasurementList;
            }
        }

        public void setParent(Panel parent)
        {
            this.m_Parent = parent;
        }

        /// <summary>
        /// Starts each open control that is not yet running; stop below mirrors this and stops each
        /// open control that is running.
        /// </summary>
        public void start()
        {
            if (!checkReferences())
            {
                return;
            }
            foreach (IxGeoControl c in m_Controls.Values)
            {
                if (c.IsOpen() && !c.IsRunning())
                {
                    c.Start();
                }
            }
        }
        
        public void stop()
        {
            if (!checkReferences())
            {
                return;
            }

            foreach (IxGeoControl c in m_Controls.Values)
            {
                if (c.IsOpen() && c.IsRunning())
                {
                    c.Stop();
                }
            }
        }

        /// <summary>
        /// Acts only on a known, non-null control for which IsOpen reports false. A point with X or
        /// Y equal to -1 means no position: (-1, 200) moves the control to its StartPos, while
        /// (300, 200) moves it to that point. The control is subscribed before it is shown and
        /// started.
        /// </summary>
        public void openControl(String ControlName, Point Point)
        {
            if (!checkReferences()) return;
            // Only openControl and closeControl take this lock, so those two do not interleave;
            // start and stop iterate without it.
            lock (m_Controls)
            {
                if (this.m_Controls.ContainsKey(ControlName))
                {
                    IxGeoControl c = m_Controls[ControlName];
                    if (c != null)
                    {
                        if (!c.IsOpen())
                        {
                            if (Point.X != -1 && Point.Y != -1)
                            {
                                c.MoveTo(Point);
                            }
                            else
                            {
                                c.MoveTo(c.StartPos);
                            }
                            subscripeControl(c);
                            c.Show();
                            c.Start();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes and hides a known, non-null control, again only when IsOpen reports false.
        /// </summary>
        public void closeControl(String ControlName)
        {
            if (!checkReferences()) 
                return;

            lock (m_Controls)
            {
                if (this.m_Controls.ContainsKey(ControlName))
                {
                    IxGeoControl c = m_Controls[ControlName];
                    if (c != null)
                    {
                        if (!c.IsOpen())
                        {
                            unsubscripeControl(c);
                            c.Hide();
                        }
                    }
                }
            }
        }

        public void LoadSettings(String Setting)
        {
            if (!checkReferences())
            {
                return;
            }
            m_MeasurementData.AddRange(m_configService.ChartMeasurementList);
            List <GeoControlData> GeoControlDatas = m_service.GeoControlData;
        }

        public void clearControls()
        {
            this.checkReferences();
        }

        public String SaveSetting()
        {
            return "";
        }

        /// <summary>
        /// Requires the GE service, the parent panel and the configuration service; the channel
        /// data provider is not checked.
        /// </summary>
        private bool checkReferences()
        {
            if (this.m_service == null)
            {
                return false;
            }
            if (m_Parent == null)
            {
                return false;
            }
            if (m_configService == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Registers the control as a callback first, then its channel ids, then sets the
        /// provider's pixel width to 500.
        /// </summary>
        private void subscripeControl(IxGeoControl control)
        {
            _channelDataProvider.SubscribeCallBack(control);
            _channelDataProvider.AddChannelIds(control, control.ChannelIds);
            _channelDataProvider.SetPixelWidth(500);

        }

        /// <summary>
        /// Reverses subscripeControl by removing the ids before unsubscribing the callback.
        /// </summary>
        private void unsubscripeControl(IxGeoControl control)
        {
            _channelDataProvider.RemoveChannelIds(control, control.ChannelIds);
            _channelDataProvider.UnsubscribeCallBack(control);
        }
}
}
