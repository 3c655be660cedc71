/*
 * Starts the UI on a simulated PDP through UiHarness and checks the domain services it registers.
 * The tests cover configuration reload, channel and event providers, formulas, request queues,
 * locator playback, the simulation toggle, nose curves, the reference phasor, limits, favourites
 * and the alarm list. Listener is added to the root work item so that its subscription methods
 * record the topics that get published. ChannelClient, EventClient and EventList play a chart, a
 * geo item and an event list and collect what the providers send them. Service calls run through
 * ui.OnUi, and the clients lock the collections that tests poll from their own thread. Some tests
 * build queues and containers directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Xunit;

namespace SiguardUI.Tests
{
    /// <summary>The UI's domain services (004 module, 023-030) as the UI start joins them, on the PDP simulator.</summary>
    public class ServicesTests
    {
        /// <summary>
        /// One minute is 600,000,000 ticks of 100 ns. All times below are in ticks.
        /// </summary>
        private static readonly long Minute = TimeSpan.TicksPerMinute;

        /// <summary>Hears the topics the services publish.</summary>
        public class Listener
        {
            public readonly List<LocatorInformation> Locators = new List<LocatorInformation>();
            public readonly List<int> Resolutions = new List<int>();
            public readonly List<bool> Contexts = new List<bool>();
            public readonly List<bool> Simulations = new List<bool>();
            public readonly List<bool> PdpStates = new List<bool>();
            public readonly List<int> MeasurementCounts = new List<int>();
            public int LicenseInvalid;
            public int AlarmNotifications;
            public int AlarmNotificationsStopped;

            [EventSubscription("LocatorChanged")]
            public void OnLocator(object sender, DataEventArgs<LocatorInformation> e) { Locators.Add(new LocatorInformation(e.Data)); }

            [EventSubscription("ResolutionChanged")]
            public void OnResolution(object sender, DataEventArgs<int> e) { Resolutions.Add(e.Data); }

            [EventSubscription("SiguardContextChanged")]
            public void OnContext(object sender, DataEventArgs<bool> e) { Contexts.Add(e.Data); }

            [EventSubscription("PssSimulation")]
            public void OnSimulation(object sender, DataEventArgs<bool> e) { Simulations.Add(e.Data); }

            [EventSubscription("EventPdpServerState")]
            public void OnPdpState(object sender, DataEventArgs<bool> e) { PdpStates.Add(e.Data); }

            [EventSubscription("SiguardLicenseInvalide")]
            public void OnLicenseInvalid(object sender, EventArgs e) { LicenseInvalid++; }

            [EventSubscription("AlarmEventNotification")]
            public void OnAlarmNotification(object sender, DataEventArgs<eEventSubscriptionType> e) { AlarmNotifications++; }

            [EventSubscription("AlarmEventNotificationStopped")]
            public void OnAlarmNotificationStopped(object sender, EventArgs e) { AlarmNotificationsStopped++; }

            /// <summary>
            /// Records only the size of each published measurement list. The reload test expects a
            /// single 8.
            /// </summary>
            [EventSubscription("UpdateAllMeasurements")]
            public void OnMeasurements(object sender, DataEventArgs<List<IChartMeasurement>> e) { MeasurementCounts.Add(e.Data.Count); }
        }

        /// <summary>A client of a channel data provider, as a chart is: keeps the values it is sent, by channel.</summary>
        public class ChannelClient : IxChannelDataCallback
        {
            private readonly List<KeyValuePair<long, IxChannelData>> _values = new List<KeyValuePair<long, IxChannelData>>();

            public void OnReceive(IxChannelDataContainer container)
            {
                // Each value of each channel in the container becomes one (channel, clone) pair.
                // The lock guards against Of being read from the test thread while values arrive.
                lock (_values)
                    foreach (long channel in container.ChannelIds())
                        _values.AddRange(container.TimeSlice(channel).Values.Select(v => new KeyValuePair<long, IxChannelData>(channel, (IxChannelData)v.Clone())));
            }

            public void OnRequestMessage(long messageType, long message)
            {
            }

            /// <summary>
            /// Returns a snapshot array taken under the lock, in arrival order, so callers can
            /// count and filter it without further locking.
            /// </summary>
            public IxChannelData[] Of(long channel)
            {
                lock (_values)
                    return _values.Where(v => v.Key == channel).Select(v => v.Value).ToArray();
            }
        }

        /// <summary>A raw event client, as the geo items are.</summary>
        public class EventClient : IxEventDataCallback
        {
            public readonly List<IxEventData> Events = new List<IxEventData>();

            public void OnReceiveEvent(IxEventDataContainer container)
            {
                // The container's events are grouped in collections, and SelectMany flattens them
                // all into the one list.
                lock (Events)
                    Events.AddRange(container.Events().SelectMany(e => e.Value));
            }
        }

        /// <summary>An event list: it shows the events of the selected range.</summary>
        public class EventList : IxEventPresentationCallback
        {
            public long Count;

            public void OnReceive(IxEventDataPresentationContainer container)
            {
                // Only the latest count is kept, and each call overwrites the previous one.
                Count = container.Count;
            }
        }

        private static T Get<T>(UiHarness ui)
        {
            return ui.App.RootWorkItem.Services.Get<T>();
        }

        internal static Listener Listen(UiHarness ui)
        {
            // The listener is created on the UI thread and returned, so tests can read its lists
            // later through OnUi.
            return ui.OnUi(() => ui.App.RootWorkItem.Items.AddNew<Listener>());
        }

        /// <summary>A locator wholly in the past: the range [from, from + length], the selection in its middle.</summary>
        private static LocatorInformation PastLocator(long from, long length)
        {
            // For example, from = 0 and length = 10 minutes give (0, 0, 5 min, 10 min, 10 min).
            // MouseUp is set on the locator that is passed on.
            return new LocatorInformation(from, from, from + length / 2, from + length, from + length) { MouseUp = true };
        }

        /// <summary>As a chart does: the client shows channels of the chart provider, online, the last minute selected.</summary>
        internal static void ChartOnline(UiHarness ui, ChannelClient client, long now, params long[] channels)
        {
            IxChannelDataProvider provider = Get<IDPService>(ui).GetChannelDataProvider("CtsChartProvider");
            // A pixel width of 1200 is set before subscribing the client to the given channels of
            // the chart provider.
            provider.SetPixelWidth(1200);
            provider.SubscribeCallBack(client, channels);
            IPSSService pss = Get<IPSSService>(ui);
            // One toggle turns the context online from the offline start, as the context test
            // shows with a single published true.
            pss.ToggleSiguardContext();
            // The locator covers the minute ending at now, with the current, right and last values
            // all at now.
            pss.LocatorChange(new LocatorInformation(now - Minute, now - Minute, now, now, now) { MouseUp = true });
        }

        [Fact]
        public void StartRegistersTheServicesOnTheSimulatedPdp()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    WorkItem root = ui.App.RootWorkItem;
                    Assert.IsType<TimeService>(root.Services.Get<ITimeService>());
                    Assert.IsType<ConfigurationService>(root.Services.Get<IConfigurationService>());
                    Assert.IsType<PSSService>(root.Services.Get<IPSSService>());
                    Assert.IsType<GeoService>(root.Services.Get<IGEService>());
                    Assert.IsType<ChartService>(root.Services.Get<IChartService>());
                    Assert.IsType<AlarmEventService>(root.Services.Get<IAlarmEventService>());
                    Assert.IsType<LimitService>(root.Services.Get<ILimitService>());
                    IDPService dp = root.Services.Get<IDPService>();
                    // The three channel providers are listed in this order.
                    Assert.Equal(new[] { "CtsChartProvider", "PSSProvider", "GeoChannelProvider" }, dp.ChannelDataProvider);
                    // the sample's 7 charted measurements and its 2 nose curves
                    Assert.Equal(9, dp.AllChannelIds.Count());
                });
                // the simulated PDP reports itself up once the UI runs
                UiHarness.WaitFor(() => Get<IDPService>(ui).IsPdpStateUp, 10000);
            }
        }

        [Fact]
        public void ConfigurationChangeEventReloadsTheConfiguration()
        {
            // A fresh directory per run, named with a Guid in "N" format, keeps runs from sharing
            // files.
            string dir = Path.Combine(Path.GetTempPath(), "siguard-config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "PDP_config.xml");
            // The sample configuration is copied so that the edit below changes only this copy.
            File.Copy(UiHarness.SampleConfig, config);
            try
            {
                using (UiHarness ui = UiHarness.Simulated(config))
                {
                    IConfigurationService cs = Get<IConfigurationService>(ui);
                    Assert.Equal(7, cs.ChartMeasurementList.Count);
                    // The geo configuration file is expected next to the PDP configuration, in the
                    // same directory.
                    Assert.Equal(new[] { Path.Combine(dir, "GraphicConfig.xml") }, cs.GetGeoConfigFiles());
                    Listener listener = Listen(ui);

                    // the engineer adds a measurement; the PDP announces the changed configuration with an event
                    File.WriteAllText(config, File.ReadAllText(config).Replace("<Digital id=\"50\"", "<Analog id=\"41\" name=\"B Frequency\" refUnitTypeID=\"7\" unitMultiplier=\"\" />\n    <Digital id=\"50\""));
                    // Writing the file alone does not reload anything; the count stays 7 until the
                    // event arrives.
                    Assert.Equal(7, cs.ChartMeasurementList.Count);
                    EventDataContainer events = new EventDataContainer();
                    events.AddEvent(new EventData { Time = DateTime.UtcNow.Ticks, ElementType = eEventElement.eConfig, Incidence = eEventIncidence.eConfigChanged, Transition = eEventTransition.Disappearing });
                    ((IxThickEventDataCallback)Get<IDPService>(ui).GetEventDataProvider("MainEventProvider")).OnReceiveEvent(0, events);

                    UiHarness.WaitFor(() => ui.OnUi(() => listener.MeasurementCounts.Count) > 0, 10000);
                    // The reload publishes the measurement list exactly once, with 8 entries, and
                    // the new channel 41 becomes known to the data provider.
                    Assert.Equal(new[] { 8 }, ui.OnUi(() => listener.MeasurementCounts.ToArray()));
                    Assert.Contains(41L, ui.OnUi(() => Get<IDPService>(ui).AllChannelIds.Select(c => c.Id).ToList()));
                }
            }
            finally
            {
                // The copied configuration directory is removed whether the test passes or fails.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AConfigurationWithTwoISDsStarts()
        {
            string dir = Path.Combine(Path.GetTempPath(), "siguard-config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = Path.Combine(dir, "PDP_config.xml");
            // The single unnamed ISD is replaced by two ISDs with isdID 1 and 2. Their names must
            // come back in that order.
            File.WriteAllText(config, File.ReadAllText(UiHarness.SampleConfig).Replace("<ISD name=\"Island detection\" />",
                "<ISD name=\"Island North\" isdID=\"1\" /><ISD name=\"Island South\" isdID=\"2\" />"));
            try
            {
                using (UiHarness ui = UiHarness.Simulated(config))
                    Assert.Equal(new[] { "Island North", "Island South" }, Get<IConfigurationService>(ui).IsdNames.Values);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void OnlineChartProviderStreamsLiveDataToItsClient()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChannelClient client = new ChannelClient();
                long start = DateTime.UtcNow.Ticks;
                ui.OnUi(() => ChartOnline(ui, client, start, 10L));
                // the minute before start is caught up well before 5 s: what follows comes live, a sample or two at a time
                long live = start + 5 * TimeSpan.TicksPerSecond;
                // At least 20 values later than start plus 5 s must arrive within 20 s.
                UiHarness.WaitFor(() => client.Of(10).Count(v => v.Time > live) >= 20, 20000);

                Assert.All(client.Of(10), v => Assert.Equal(eChannelDataType.Phasor, v.Type));
                IxChannelData[] values = client.Of(10).Where(v => v.Time > live).ToArray();
                // More than half of the live values must have both a nonzero value and a nonzero
                // angle.
                Assert.True(values.Count(v => v.Value != 0.0 && v.Angle != 0.0) > values.Length / 2);
            }
        }

        [Fact]
        public void FormulasAreComputedOnChannelsOfTheirOwn()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                // "Sum of two values" (a+b) as the chart's formula editor asks for it: the measurements, then the factor
                List<ParamData> sum = new List<ParamData>
                {
                    new ParamData { ParamType = ParamTypeEnum.MEASUREMENT_ID, ParamMeasID = 40 },
                    new ParamData { ParamType = ParamTypeEnum.MEASUREMENT_ID, ParamMeasID = 101 },
                    new ParamData { ParamType = ParamTypeEnum.FACTOR, ParamFactor = 2 }
                };
                IChartService charts = Get<IChartService>(ui);
                // The expected result is 2 × (a + b). For example, a = 3 and b = 4 give 14.
                long id = ui.OnUi(() => charts.GetFormulaMeasurementId("SumF", 9, 1, sum));
                // Asking for the same formula under another name yields a different channel id.
                Assert.NotEqual(id, ui.OnUi(() => charts.GetFormulaMeasurementId("SumF2", 9, 1, sum)));
                ChannelClient client = new ChannelClient();
                // The operand channels 40 and 101 are subscribed together with the formula
                // channel, so each formula value can be checked against operands with the same
                // timestamp.
                ui.OnUi(() => ChartOnline(ui, client, DateTime.UtcNow.Ticks, id, 40, 101));

                UiHarness.WaitFor(() => client.Of(id).Length > 10, 20000);
                IxChannelData[] values = client.Of(id);
                IxChannelData[] a = client.Of(40), b = client.Of(101);
                // Each formula value is matched with the operand values of exactly the same time
                // and compared to 6 decimals.
                Assert.All(values, v => Assert.Equal(2 * (a.First(x => x.Time == v.Time).Value + b.First(x => x.Time == v.Time).Value), v.Value, 6));
                Assert.Contains(values, v => v.Value != 0);
            }
        }

        [Fact]
        public void ArchiveRequestFinishesSoTheNextRangeIsFetched()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                IPSSService pss = Get<IPSSService>(ui);
                // The first range starts 30 minutes ago, and the second starts 10 minutes later.
                // Both lie entirely in the past.
                long first = DateTime.UtcNow.Ticks - 30 * Minute;
                long second = first + 10 * Minute;

                // offline, as the PSS view starts: its resolution, then the PSS curve of a bounded range in
                // the archive, then of a later one
                ui.OnUi(() => pss.SetResolutionIndex(1000, 3));
                ui.OnUi(() => pss.LocatorChange(PastLocator(first, Minute)));
                // The wait ends once a value at or after the end of the first range has arrived.
                // Only then is the second range requested, which must also be fetched.
                UiHarness.WaitFor(() => ui.OnUi(() => pss.PSSChartValues.Values.Any(v => v.Time >= first + Minute)), 20000);
                ui.OnUi(() => pss.LocatorChange(PastLocator(second, Minute)));
                UiHarness.WaitFor(() => ui.OnUi(() => pss.PSSChartValues.Values.Any(v => v.Time >= second + Minute)), 20000);
                // Every value gathered across both ranges carries id 100.
                Assert.All(ui.OnUi(() => pss.PSSChartValues.Values.ToList()), v => Assert.Equal(100L, v.Id));
            }
        }

        [Fact]
        public void EventsOfTheSelectedRangeReachTheAlarmIndicatorAnEventListAndAnEventClient()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                Listener listener = Listen(ui);
                // the event list the UI shows at start keeps the alarm indicator silent until it is closed
                ui.OnUi(() => ((System.Windows.Forms.Form)ui.App.Shell.DockWorkspace.SmartParts.OfType<Siemens.Energy.Siguard.UI.Domain.AlarmEventModule.EventListView>().Single().Parent).Close());
                EventClient client = new EventClient();
                EventList list = new EventList();
                // The range starts 30 minutes ago and lasts 10 minutes. The events checked below
                // must fall inside it.
                long from = DateTime.UtcNow.Ticks - 30 * Minute;
                // the event provider starts online (alarms are announced live) while the PSS view starts offline: online and
                // back offline as with the view's button, then the range in the past
                ui.OnUi(() => Get<IPSSService>(ui).ToggleSiguardContext());
                ui.OnUi(() => Get<IPSSService>(ui).ToggleSiguardContext());
                ui.OnUi(() => Get<IPSSService>(ui).LocatorChange(PastLocator(from, 10 * Minute)));

                // while no list shows all events, the alarm indicator the service module started announces new ones
                UiHarness.WaitFor(() => ui.OnUi(() => listener.AlarmNotifications) > 0, 20000);
                ui.OnUi(delegate
                {
                    // Adding a client for eEvents publishes the stop notification exactly once.
                    Get<IAlarmEventService>(ui).AddClient(list, eEventSubscriptionType.eEvents);
                    Assert.Equal(1, listener.AlarmNotificationsStopped);
                    Get<IDPService>(ui).GetEventDataProvider("MainEventProvider").Subscribe(client, eEventSubscriptionType.eEvents);
                });
                UiHarness.WaitFor(() => ui.OnUi(() => list.Count) > 0, 20000);
                // Events arrive on the provider's callback, so the count is read under the same
                // lock that OnReceiveEvent takes.
                UiHarness.WaitFor(() => { lock (client.Events) return client.Events.Count > 0; }, 20000);
                lock (client.Events)
                    Assert.All(client.Events, e => Assert.InRange(e.Time, from, from + 10 * Minute));
            }
        }

        [Fact]
        public void RequestQueuesAskForWhatIsNeitherLoadedNorRunning()
        {
            // a range around a loaded one: the parts on both sides are asked for, also when one of them already is
            EventDataReqeustQueue events = new EventDataReqeustQueue();
            // [1 min, 2 min] is taken and finished up to 2 min, which marks it as loaded. [2 min,
            // 3 min] is then queued. [0.5 min, 3 min] adds the part left of the loaded range, [0.5
            // min, 1 min], even though its right part is already queued.
            events.AddRequest(new TimeRange(Minute, 2 * Minute));
            events.FinishRequest(events.GetNextRequest().Handle, 2 * Minute);
            events.AddRequest(new TimeRange(2 * Minute, 3 * Minute));
            events.AddRequest(new TimeRange(Minute / 2, 3 * Minute));
            Assert.Contains(events.DebugOpenRequests(), r => r.From == Minute / 2 && r.To == Minute);

            // ranges reaching into the running request from the left and from the right: the parts outside it
            events = new EventDataReqeustQueue();
            events.AddRequest(new TimeRange(Minute, 2 * Minute));
            // The request [1 min, 2 min] is taken and left running.
            events.GetNextRequest();
            events.AddRequest(new TimeRange(Minute / 2, 3 * Minute / 2));
            events.AddRequest(new TimeRange(3 * Minute / 2, 3 * Minute));
            // The expected open ranges are [1 min, 2 min] (the running one, which still appears
            // first), [0.5 min, 1 min] and [2 min, 3 min]. Each new range is cut back to the part
            // outside the running one.
            Assert.Equal(new[] { Minute, Minute / 2, 2 * Minute }, events.DebugOpenRequests().Select(r => r.From));
            Assert.Equal(new[] { 2 * Minute, Minute, 3 * Minute }, events.DebugOpenRequests().Select(r => r.To));

            // a chart's open-ended range that starts in the running request: the rest up to the future
            ChannelDataRequestQueue channels = new ChannelDataRequestQueue();
            channels.AddMainRequest(Minute, 2 * Minute, 1, new long[] { 10 }, 0);
            channels.GetNextMainJob();
            // The main job [1 min, 2 min] is running, so an open-ended request from 1.5 min is cut
            // to start at 2 min.
            Assert.Equal(2 * Minute, channels.AddMainRequest(3 * Minute / 2, SsiTimeDefinition.eFuture, 1, new long[] { 10 }, 0).From);
        }

        [Fact]
        public void LocatorResolutionAndContextChangesReachTheServices()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                Listener listener = Listen(ui);
                IPSSService pss = Get<IPSSService>(ui);
                LocatorInformation locator = PastLocator(DateTime.UtcNow.Ticks - 30 * Minute, 10 * Minute);
                ui.OnUi(delegate
                {
                    // The locator, the resolution and the context change are all made in one UI
                    // call. The published results are read in the next call.
                    pss.LocatorChange(locator);
                    pss.SetResolution(5000);
                    pss.ToggleSiguardContext();
                });
                ui.OnUi(delegate
                {
                    // The listener received exactly one locator. The data provider and the PSS
                    // service both hold the same bounds.
                    Assert.Equal(locator.CurrentLocator, listener.Locators.Single().CurrentLocator);
                    Assert.Equal(locator.RightLocator, Get<IDPService>(ui).CurrentLocator.RightLocator);
                    Assert.Equal(locator.LeftLocator, pss.LocatorInfo.LeftLocator);
                    // Exactly one resolution (5000) and one context value (true, online) were
                    // published, and both the PSS and chart services are online.
                    Assert.Equal(new[] { 5000 }, listener.Resolutions);
                    Assert.Equal(new[] { true }, listener.Contexts);
                    Assert.True(pss.IsOnline);
                    Assert.True(Get<IChartService>(ui).Online);
                });
            }
        }

        [Fact]
        public void PlayMovesTheLocatorOnTimeServiceTicksUntilTheSelectionEndsAndRewindReturns()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                Listener listener = Listen(ui);
                IPSSService pss = Get<IPSSService>(ui);
                long t0 = DateTime.UtcNow.Ticks - 30 * Minute;
                long second = TimeSpan.TicksPerSecond;
                // The current locator starts at t0, and the fourth value, RightLocator, is t0 +
                // 2.5 s.
                LocatorInformation locator = new LocatorInformation(t0, t0, t0, t0 + 2 * second + second / 2, t0 + Minute) { MouseUp = true };
                ui.OnUi(() => pss.LocatorChange(locator));
                Assert.True(ui.OnUi(() => pss.PlayPressed()));

                // IsPlaying is read through the PSSService class. The wait ends when playback
                // stops by itself.
                UiHarness.WaitFor(() => !ui.OnUi(() => ((PSSService)pss).IsPlaying), 10000);
                // Playback steps one second at a time, t0, t0 + 1 s, t0 + 2 s, and then stops on
                // RightLocator (t0 + 2.5 s) rather than on t0 + 3 s.
                Assert.Equal(new[] { t0, t0 + second, t0 + 2 * second, locator.RightLocator },
                    ui.OnUi(() => listener.Locators.Select(l => l.CurrentLocator).ToArray()));

                ui.OnUi(() => pss.RewindPressed());
                // Rewind puts the current locator back at t0.
                Assert.Equal(t0, ui.OnUi(() => pss.LocatorInfo.CurrentLocator));
            }
        }

        [Fact]
        public void PssSimulationToggleIsPublishedAndRecoloursTheSignal()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                Listener listener = Listen(ui);
                IPSSService pss = Get<IPSSService>(ui);
                // The colours for the state before the toggle are kept for comparison.
                SignalColor live = ui.OnUi(() => pss.SignalColors(pss.IsSimulation));
                ui.OnUi(() => pss.TogglePSSSimulation());
                ui.OnUi(delegate
                {
                    Assert.True(pss.IsSimulation);
                    Assert.Equal(new[] { true }, listener.Simulations);
                    // The toggle is published once as true, and the Normal colour changes with the
                    // simulation state.
                    Assert.NotEqual(live.Normal, pss.SignalColors(pss.IsSimulation).Normal);
                });
            }
        }

        [Fact]
        public void NoseCurvesOfTheConfigurationAreCalculatedFromTheirPhasors()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                IChartService chart = Get<IChartService>(ui);
                ui.OnUi(delegate
                {
                    List<INoseCurve> curves = chart.GetAllNoseCurve();
                    // The configuration holds one curve of each type: NC_1PMU first, then NC_2PMU.
                    Assert.Equal(new[] { eNoseCurveType.NC_1PMU, eNoseCurveType.NC_2PMU }, curves.Select(c => c.NoseCurveType).ToArray());
                    // Curve 201 uses four channels and curve 200 uses two. The order of each list
                    // is part of the check.
                    Assert.Equal(new[] { 10L, 31L, 20L, 35L }, chart.GetNoseCurveChannelIdList(201));
                    Assert.Equal(new[] { 10L, 20L }, chart.GetNoseCurveChannelIdList(200));
                    Assert.Equal(new[] { 2.5, 25, 0, 150 }, chart.GetNoseCurveParamList(200));

                    // two PMUs: the operating point is the receiving end's power and voltage
                    long t = DateTime.UtcNow.Ticks;
                    NoseCurveData twoPmu = chart.GetNoseCurveResult(new List<IxChannelData>
                    {
                        new PhasorChannelData(10, t, 410000, 0, 0), new PhasorChannelData(31, t, 400000, -5, 0),
                        new PhasorChannelData(20, t, 500, -10, 0), new PhasorChannelData(35, t, 500, -15, 0)
                    });
                    // Receiving-end voltage 400000 at -5° and current 500 at -15° differ by 10°.
                    // The three-phase power √3·U·I·cos φ is then about 3.41e8.
                    Assert.Equal(Math.Sqrt(3) * 400000 * 500 * Math.Cos(10 * Math.PI / 180), twoPmu.OperationalPower.Value, 3);
                    Assert.Equal(400000, twoPmu.OperationalVoltage.Value, 6);
                    // The first curve point starts at 0 with a positive second value.
                    Assert.Equal(0, twoPmu.CurveValuePairs[0, 0]);
                    Assert.True(twoPmu.CurveValuePairs[0, 1] > 0);

                    // one PMU and the line's data
                    NoseCurveData onePmu = chart.GetNoseCurveResult(
                        new List<IxChannelData> { new PhasorChannelData(10, t, 410000, 0, 0), new PhasorChannelData(20, t, 500, -10, 0) },
                        chart.GetNoseCurveParamList(200));
                    Assert.InRange(onePmu.OperationalVoltage.Value, 390000, 410000);
                    Assert.Equal(0, onePmu.CurveValuePairs[0, 0]);
                    // With one PMU the operating voltage stays within 390000 to 410000, and the
                    // curve's first point lies above that voltage.
                    Assert.True(onePmu.CurveValuePairs[0, 1] > onePmu.OperationalVoltage.Value);
                });
            }
        }

        [Fact]
        public void ReferencePhasorMakesTheChartsPhasorAnglesRelative()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ChannelClient client = new ChannelClient();
                ui.OnUi(delegate
                {
                    // The reference phasor is set before ChartOnline subscribes, so all values
                    // sent are already relative to channel 20.
                    Get<IChartService>(ui).ReferencePhasor = 20;
                    ChartOnline(ui, client, DateTime.UtcNow.Ticks, 10L, 20L);
                });
                UiHarness.WaitFor(() => client.Of(10).Length > 0 && client.Of(20).Length > 0, 20000);
                // the simulator gives all phasors one angle at a time (see the live data test): relative to channel 20 it is 0
                Assert.All(client.Of(10).Concat(client.Of(20)), v => Assert.Equal(0.0, v.Angle));
                // Streaming data does not change the chosen reference phasor.
                Assert.Equal(20L, ui.OnUi(() => Get<IChartService>(ui).ReferencePhasor));
            }
        }

        [Fact]
        public void LimitsComeFromTheConfigurationAndEditedLimitsBecomeDynamicLimits()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    List<LimitData> limits = Get<IConfigurationService>(ui).GetLimit(10).Limits;
                    // Measurement 10 has two configured limits, HIGH_1 at 250 and LOW_1 at 200, in
                    // that order. Measurement 31 has none.
                    Assert.Equal(new[] { eLimitType.HIGH_1, eLimitType.LOW_1 }, limits.Select(l => l.Type).ToArray());
                    Assert.Equal(new[] { 250.0, 200.0 }, limits.Select(l => l.Value));
                    Assert.Empty(Get<IConfigurationService>(ui).GetLimit(31).Limits);

                    Get<ILimitService>(ui).SetLimitChangedCallback(delegate { }); // as the limit views do before they pass an edited limit
                    // An edited HIGH_2 limit of 300 on measurement 10 must show up as that
                    // channel's only dynamic limit in the chart provider's processor.
                    Get<ILimitService>(ui).SetNewTableLimit(new NewLimitData { MeasurementID = 10, LimitType = eLimitType.HIGH_2, NewValue = 300, NewState = true });
                    IxChannelDataProvider provider = Get<IDPService>(ui).GetChannelDataProvider("CtsChartProvider");
                    // The provider is cast to ChannelDataProvider to reach its Processor.
                    ILimitData dynamic = ((ChannelDataProvider)provider).Processor.DynamicLimits(10).Single();
                    Assert.Equal(eLimitType.HIGH_2, dynamic.Type);
                    Assert.Equal(300, dynamic.Value);
                });
            }
        }

        [Fact]
        public void DataProviderFavouritesKeepTheReferencePhasorAndDynamicLimits()
        {
            using (UiHarness ui = UiHarness.Simulated())
            {
                ui.OnUi(delegate
                {
                    DPService dp = (DPService)Get<IDPService>(ui);
                    dp.SetReferencePhasor(20, true);
                    dp.UpdateDynamicLimit(10, new LimitData(eLimitType.LOW_2) { Value = 150, Enabled = true });
                    XmlDocument favourite = new XmlDocument();
                    favourite.LoadXml("<Favorite/>");
                    // The reference phasor and one LOW_2 dynamic limit of 150 on channel 10 are
                    // written into an empty <Favorite/> document.
                    dp.Serialize(favourite);
                    Assert.Equal("DataProvider", dp.FavId);

                    dp.Deserialize(favourite);
                    XmlDocument again = new XmlDocument();
                    again.LoadXml("<Favorite/>");
                    dp.Serialize(again);
                    // Deserializing and serializing again must give identical XML, so the round
                    // trip loses nothing.
                    Assert.Equal(favourite.OuterXml, again.OuterXml);
                    XmlElement limit = (XmlElement)again.SelectSingleNode("//DynamicLimits/DynamicLimit");
                    Assert.Equal("10", limit.GetAttribute("channelId"));
                    Assert.Equal("LOW_2", limit.GetAttribute("type"));
                    Assert.Equal("20", ((XmlElement)again.SelectSingleNode("//ReferencePhasor")).GetAttribute("channelId"));
                });
            }
        }

        [Fact]
        public void AlarmsStillRaisedStayInTheAlarmListWhenOthersAtTheirTimeDisappear()
        {
            // two channels' alarms raised together 2001 times; channel 10's disappear, channel 20's stay
            EventDataContainer raised = new EventDataContainer();
            // Two channels each raise 2001 appearing events at times 1 to 2001, 4002 events in
            // all.
            for (long t = 1; t <= 2001; t++)
                foreach (long channel in new long[] { 10, 20 })
                    raised.AddEvent(new EventData { Time = t, ElementId = channel, ElementType = eEventElement.eChannel, Incidence = eEventIncidence.eNormal, Transition = eEventTransition.Appearing });
            EventDataContainer cleared = new EventDataContainer();
            // A single disappearing event at time 2002 clears channel 10.
            cleared.AddEvent(new EventData { Time = 2002, ElementId = 10, ElementType = eEventElement.eChannel, Incidence = eEventIncidence.eNormal, Transition = eEventTransition.Disappearing });

            EventDataContainer alarms = new EventDataContainer();
            alarms.AddEventsToAlarmList(raised);
            alarms.AddEventsToAlarmList(cleared);

            // All 2001 of channel 20's events remain in the alarm list after channel 10 is
            // cleared.
            Assert.Equal(2001, alarms.EventsBackwards().Count(e => e.ElementId == 20));
        }

    }
}
