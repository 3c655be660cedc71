/*
 * Connects the chart views to the data and configuration services. Injected services supply a
 * channel data provider and configuration lists. Views register callbacks, which are wrapped in
 * three presenter lists: chart, detailed chart and property list. Incoming channel data and broker
 * events are passed on to those callbacks, and the last locator, time, resolution and online state
 * are cached for the read-only properties. Views form groups by name: "ChartView…" maps to
 * "DetailedChartWorkspace…" and "PropertyListWorkspace…" by string replacement, which drives
 * pixel-width tracking, favorites lookup and closing. Formula and nose curve lookups by id search
 * caches that only the matching Get-All methods fill, so those must run first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using ChartTimeRangeCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.ChartTimeRangeCallback;
using GetSelMeasCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.GetSelMeasCallback;
using IChartService = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IChartService;
using IFunction = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.IFunction;
using ChartMeasurementCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.ChartMeasurementCallback;
using ChartLimCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.ChartLimCallback;
using System.Diagnostics;
using UpdUIDataRateCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.UpdUIDataRateCallback;
using UpdCurTimeCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.UpdCurTimeCallback;
using SetCurTimeCallback = Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.SetCurTimeCallback;
using Siemens.Energy.Siguard.UI.Domain.Services.NoseCurve;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Implements IxChannelDataCallback so the service can subscribe itself to the channel data
    /// provider and receive its data through OnReceive.
    /// </summary>
    public class ChartService : IChartService, IxChannelDataCallback
    {
        /// <summary>
        /// Used for the channel data provider lookup, adding and persisting formulas, and setting
        /// the reference phasor; most of those calls are skipped while it is null.
        /// </summary>
        private IDPService m_DPService;
        private IConfigurationService m_ConfigService;
        private IPSSService m_PSSService;
        private IGEService m_GEService;

        #region Member
        
        /// <summary>
        /// Raw tick value from the last PDPTime event; RealTime converts it only when read.
        /// </summary>
        private long _realTime;
        /// <summary>
        /// Starts with every locator at zero, so TimeRange and TimemarkerPosition return converted
        /// zero ticks until the first LocatorChanged event arrives.
        /// </summary>
        private LocatorInformation _locatorInfo = new LocatorInformation(0, 0, 0, 0, 0);
        private bool _online;

        /// <summary>
        /// Largest detailed-view resolution last computed by SetPixelWidth; a new value is pushed
        /// to the provider only when it differs from this one.
        /// </summary>
        private int _maxResolutionOfAllViews;
        /// <summary>
        /// Replaced by each ResolutionChanged event and read by UIDataRate.
        /// </summary>
        private int _receivedRepetitionPeriod = 100; // from CTS in ms eg 100ms = 10 PPS

        private IxChannelDataProvider _ChannelDataProvider;
        /// <summary>
        /// The three presenter lists are kept in registration order; ChartSettings pairs them by
        /// index, and CloseView pairs them by view name.
        /// </summary>
        private List<ChartPresenter> _chartPresenters = new List<ChartPresenter>();
        private List<DetailedChartPresenter> _detailedChartPresenters = new List<DetailedChartPresenter>();
        private List<ListPresenter> _listPresenters = new List<ListPresenter>();
        /// <summary>
        /// Replaced wholesale by UpdateAllMeasurements events or by GetAllMeasurement;
        /// SelectedMeasurements is rebuilt from it by id.
        /// </summary>
        private List<IChartMeasurement> AllMeasurements = new List<IChartMeasurement>();
        private List<IChartMeasurement> SelectedMeasurements = new List<IChartMeasurement>();
        private List<IxFunctionData> AllFunctions = new List<IxFunctionData>();
        private List<INoseCurve> AllNoseCurves = new List<INoseCurve>();
        private List<IUnitType> AllUnits = new List<IUnitType>();

        #endregion
        #region Callback functions
        /// <summary>
        /// Each of these fields holds the last delegate passed to its matching setter method; a
        /// later call replaces the earlier delegate.
        /// </summary>
        private ChartMeasurementCallback _fn1;
        private ChartTimeRangeCallback _fn2;
        private SetCurTimeCallback _fn3;
        private UpdCurTimeCallback _fn4;
        private GetSelMeasCallback _fn5;
        private ChartLimCallback _fn6;
        private UpdUIDataRateCallback _fn7;
        #endregion
        #region IChartService Members

        /// <summary>
        /// Setter injection by the CompositeUI ServiceDependency attribute; setting the service
        /// also fetches and subscribes the chart data provider.
        /// </summary>
        [ServiceDependency]
        public IDPService M_DPService
        {
            set
            {
                m_DPService = value;
                // If the provider cannot be found, the field stays null and the channel
                // registration, pixel-width and removal methods do nothing.
                _ChannelDataProvider = m_DPService.GetChannelDataProvider("CtsChartProvider");
                if (_ChannelDataProvider != null)
                {
                    // Subscribing registers this object, so the provider delivers its data through
                    // OnReceive.
                    _ChannelDataProvider.SubscribeCallBack(this);
                }
            }
        }

        #region IxChannelDataCallback Members
        /// <summary>
        /// Request messages from the provider are accepted and ignored.
        /// </summary>
        public void OnRequestMessage(long messagetype, long message)
        {
        }
        
        /// <summary>
        /// The same container goes to every detailed chart view; chart and list presenters do not
        /// receive channel data.
        /// </summary>
        public void OnReceive(IxChannelDataContainer measurementSet)
        {
            foreach (DetailedChartPresenter item in _detailedChartPresenters)
                item.Callback.ReceiveChannelData(measurementSet);
        }
        #endregion

        /// <summary>
        /// Stored only; the measurement, formula, nose curve and unit lists are read from it on
        /// demand.
        /// </summary>
        [ServiceDependency]
        public IConfigurationService M_ConfigService
        {
            set
            {
                m_ConfigService = value;
            }
        }

        [ServiceDependency]
        public IPSSService M_PSSService
        {
            set
            {
                m_PSSService = value;
            }

        }

        [ServiceDependency]
        public IGEService M_GEService
        {
            set
            {
                m_GEService = value;
            }

        }

        /// <summary>
        /// ThreadOption.UserInterface makes the broker run this handler on the UI thread. The flag
        /// is stored before views are notified, so Online already returns the new state when they
        /// react.
        /// </summary>
        [EventSubscription("SiguardContextChanged", ThreadOption.UserInterface)]
        public void OnSiguardContextChange(object sender, DataEventArgs<bool> eventArgs)
        {
            _online = eventArgs.Data;

            foreach (DetailedChartPresenter item in _detailedChartPresenters)
                item.Callback.ContextChanged(_online);
        }

        /// <summary>
        /// Each check compares the incoming locator data with the previous snapshot in
        /// _locatorInfo, so views are told only about the parts that actually changed.
        /// </summary>
        [EventSubscription("LocatorChanged", ThreadOption.UserInterface)]
        public void OnLocatorChange(object sender, DataEventArgs<LocatorInformation> eventArgs)
        {
            LocatorInformation data = eventArgs.Data;

            // current locator
            if (data.CurrentLocationMoved(_locatorInfo))
            {
                // Locator values arrive as UTC ticks and are converted to the double time format
                // the chart callbacks expect.
                double temp = SiguardTimeConverter.UtcDoubleFromUtcTicks(data.CurrentLocator);

                foreach (DetailedChartPresenter item in _detailedChartPresenters)
                    item.Callback.CurrentLocatorMoved(temp);
            }

            // selection
            if (data.SelectionMoved(_locatorInfo) || data.SelectionDeltaChanged(_locatorInfo))
            {
                double l_temp = SiguardTimeConverter.UtcDoubleFromUtcTicks(data.LeftLocator);
                double r_temp = SiguardTimeConverter.UtcDoubleFromUtcTicks(data.RightLocator);

                // The pair carries the left locator as Key and the right locator as Value.
                KeyValuePair<double, double> tempKeyValue = new KeyValuePair<double, double>(l_temp, r_temp);

                foreach (DetailedChartPresenter item in _detailedChartPresenters)
                    item.Callback.SelectionMoved(tempKeyValue);
            }

            // The snapshot is replaced only after both comparisons run; storing it earlier would
            // make every change look like no change.
            _locatorInfo = data;
        }

        [EventSubscription("ResolutionChanged", ThreadOption.UserInterface)]
        public void OnResolutionChange(object sender, DataEventArgs<int> eventArgs)
        {
            // The period is in milliseconds. Views receive only a signal and read the resulting
            // rate from UIDataRate.
            _receivedRepetitionPeriod = eventArgs.Data;

            foreach (DetailedChartPresenter item in _detailedChartPresenters)
                item.Callback.ResolutionChanged();
        }
        
        [EventSubscription("PDPTime", ThreadOption.UserInterface)]
        public void OnPdpTime(object sender, DataEventArgs<long> eventArgs)
        {
            // Stored as raw ticks; conversion happens in RealTime.
            _realTime = eventArgs.Data;
        }

        [EventSubscription("GeoSelectedMeasurements", ThreadOption.UserInterface)]
        public void OnGeoSelectedMeasurements(object sender, DataEventArgs<IEnumerable<long>> eventArgs)
        {
            // Rebuilt on each event in the order of the incoming ids. Ids with no match in
            // AllMeasurements are dropped, and a repeated id adds its measurement twice. Example:
            // ids {7, 3, 99} with measurements 3 and 7 known gives [7, 3].
            SelectedMeasurements.Clear();
            foreach (long selectedChannels in eventArgs.Data)
            {
                foreach (IChartMeasurement chart in AllMeasurements)
                {
                    if (selectedChannels == chart.ID)
                    {
                        SelectedMeasurements.Add(chart);
                    }
                }
            }
            
            foreach (ListPresenter item in _listPresenters)
            {
                // Every list view receives the same list instance, which is cleared and refilled
                // in place by the next event.
                item.Callback.UpdateSelectedChannels(SelectedMeasurements);
            }

        }

        [EventSubscription("UpdateChartLimitEvent", ThreadOption.UserInterface)]
        public void OnUpdateChartLimitEvent(object sender, DataEventArgs<List<NewLimitData>> eventArgs)
        {
            // The same list is handed to each detailed chart view unchanged.
            List<NewLimitData> newChartLimitData = eventArgs.Data;

            foreach (DetailedChartPresenter item in _detailedChartPresenters)
            {
                item.Callback.UpdateChartLimits(newChartLimitData);
            }
        }

        [EventSubscription("UpdateAllMeasurements", ThreadOption.UserInterface)]
        public void OnUpdateAllMeasurements(object sender, DataEventArgs<List<IChartMeasurement>> eventArgs)
        {
            // Takes the event's list as the new cache. A later GetAllMeasurement call overwrites
            // it with the configuration service's list when that service is set.
            AllMeasurements = eventArgs.Data;

            foreach (ListPresenter item in _listPresenters)
            {
                item.Callback.UpdateAllChannels(AllMeasurements);
            }
        }

        [EventSubscription("OnSmartPartClosing", ThreadOption.UserInterface)]
        public void OnSmartPartClosing(object sender, EventArgs<string> eventArgs)
        {
            string viewName = eventArgs.Data;
            // Only names that start with "ChartView" close anything; other names pass through
            // CloseView without effect.
            CloseView(viewName);
        }

        public void RegisterChartView(IxChartViewCallback callback)
        {
            // Each register method locks its list while appending. Presenters therefore stay in
            // registration order, which ChartSettings relies on to pair them by index.
            lock (_chartPresenters)
            {
                ChartPresenter chartPresenter = new ChartPresenter(callback);
                _chartPresenters.Add(chartPresenter);
            }
        }

        public void RegisterDetailedChartView(IxDetailedChartViewCallback callback)
        {
            lock (_detailedChartPresenters)
            {
                DetailedChartPresenter detailedChartPresenter = new DetailedChartPresenter(callback);
                _detailedChartPresenters.Add(detailedChartPresenter);
            }
        }

        public void RegisterListView(IxListViewCallback callback)
        {
            lock (_listPresenters)
            {
                ListPresenter listPresenter = new ListPresenter(callback);
                _listPresenters.Add(listPresenter);
            }
        }
        
        /// <summary>
        /// Reloads from the configuration service on every call when it is available; otherwise it
        /// returns the last cached list, which may have come from an UpdateAllMeasurements event.
        /// </summary>
        public List<IChartMeasurement> GetAllMeasurement()
        {
            if (m_ConfigService != null)
                AllMeasurements = m_ConfigService.ChartMeasurementList;
            return AllMeasurements;
        }

        /// <summary>
        /// A value of 0 returns the live selected list. Any other value, such as 1 or -1, returns
        /// the full list.
        /// </summary>
        public List<IChartMeasurement> GetMeasurement(int selMeas) // MeasurementType
        {
            if (selMeas == 0)
            {
                return SelectedMeasurements;
            }
            return GetAllMeasurement();
        }

        /// <summary>
        /// Clears and rebuilds the formula cache on each call, so GetFormulaData only sees
        /// functions from the latest call.
        /// </summary>
        public List<IxFunctionData> GetAllFormula()
        {
            AllFunctions.Clear();
            List<IFunction> temp = m_ConfigService.FunctionList;

            foreach (IFunction item in temp)
            {
                // Entry 0 of TypeInfos describes the function's result. Analog, CPhasor and
                // VPhasor results all become Analog. A channel type that matches none of the
                // branches leaves the entry's Type at its default.
                FunctionData tempFormulaData = new FunctionData();
                tempFormulaData.TypeInfos.Add(new FunctionTypeInfo());
                tempFormulaData.FunctionId = item.FunctionId;
                tempFormulaData.Description = item.Description;
                tempFormulaData.Formula = item.Formula;

                // res
                if (item.ChannelType == eFunctionChannelDataType.Any)
                    tempFormulaData.TypeInfos[0].Type = FormulaTypeEnum.Any;
                // int
                else if (item.ChannelType == eFunctionChannelDataType.Digital)
                    tempFormulaData.TypeInfos[0].Type = FormulaTypeEnum.Digital;
                //rea
                else if (item.ChannelType == eFunctionChannelDataType.Analog ||
                         item.ChannelType == eFunctionChannelDataType.CPhasor ||
                         item.ChannelType == eFunctionChannelDataType.VPhasor)
                    tempFormulaData.TypeInfos[0].Type = FormulaTypeEnum.Analog;
                // none
                else if (item.ChannelType == eFunctionChannelDataType.Phasor)
                    tempFormulaData.TypeInfos[0].Type = FormulaTypeEnum.Phasor;

                // The result's unit comes from the function's own UnitType, and UnitName is a
                // plain cast of its Id, so the configured unit ids are read directly as UnitEnum
                // values.
                tempFormulaData.TypeInfos[0].Unit = item.UnitType.Unit;
                tempFormulaData.TypeInfos[0].UnitId = item.UnitType.Id;
                tempFormulaData.TypeInfos[0].UnitName = (UnitEnum)item.UnitType.Id;
                // inputs
                if (0 < item.InputCount)
                {
                    // One entry is appended per input, so input i sits at index i + 1 after the
                    // result entry. FunctionChannelTypes is indexed up to InputCount - 1.
                    for (int i = 0; i < item.InputCount; i++)
                    {
                        tempFormulaData.TypeInfos.Add(new FunctionTypeInfo());
                        // res
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.Any)
                        {
                            // Inputs of type Any, Digital, Analog or Phasor get the unknown unit
                            // "?", id 0 and UnitEnum.Any; only phasor inputs receive a fixed unit.
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Any;
                            tempFormulaData.TypeInfos[i + 1].Unit = "?";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 0;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Any;
                            continue;
                        }
                        // int
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.Digital)
                        {
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Digital;
                            tempFormulaData.TypeInfos[i + 1].Unit = "?";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 0;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Any;
                            continue;
                        }
                        //rea
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.Analog)
                        {
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Analog;
                            tempFormulaData.TypeInfos[i + 1].Unit = "?";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 0;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Any;
                            continue;
                        }
                        // I A
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.CPhasor)
                        {
                            // Phasor inputs are reported as Analog with a fixed unit. Example: a
                            // CPhasor input gets "A", id 1 and Current, while a VPhasor input gets
                            // "V", id 2 and Voltage.
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Analog;
                            tempFormulaData.TypeInfos[i + 1].Unit = "A";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 1;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Current;
                            continue;
                        }
                        // U V
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.VPhasor)
                        {
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Analog;
                            tempFormulaData.TypeInfos[i + 1].Unit = "V";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 2;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Voltage;
                            continue;
                        }
                        // none
                        if (item.FunctionChannelTypes[i] == eFunctionChannelDataType.Phasor)
                        {
                            tempFormulaData.TypeInfos[i + 1].Type = FormulaTypeEnum.Phasor;
                            tempFormulaData.TypeInfos[i + 1].Unit = "?";
                            tempFormulaData.TypeInfos[i + 1].UnitId = 0;
                            tempFormulaData.TypeInfos[i + 1].UnitName = UnitEnum.Any;
                            continue;
                        }
                    }
                }

                // The entry is added even when an input type matched no branch; that input's entry
                // keeps its default values.
                AllFunctions.Add(tempFormulaData);
            }

            return AllFunctions;

        }

        /// <summary>
        /// Searches the cache built by the last GetAllFormula call and returns null if that call
        /// has not run or the id is not present.
        /// </summary>
        public IxFunctionData GetFormulaData(int funcId) {
            foreach (IxFunctionData data in AllFunctions) {
                if (data.FunctionId == funcId) {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns 0 when no data service is set; otherwise it returns the id that AddFormula gives
        /// back.
        /// </summary>
        public long GetFormulaMeasurementId(string name, int unitId, int funcId, List<ParamData> parList)
        {
            long id=0;
            if (m_DPService != null)
                id = m_DPService.AddFormula(name,unitId,funcId,parList);
            return id;
        }

        /// <summary>
        /// Refreshes the nose curve cache, which the nose curve lookup methods below search.
        /// </summary>
        public List<INoseCurve> GetAllNoseCurve()
        {
            if (m_ConfigService != null)
                AllNoseCurves = m_ConfigService.NoseCurveList;
            return AllNoseCurves;
        }

        /// <summary>
        /// Example: an NC_1PMU curve yields [VoltageID, CurrentID] and an NC_2PMU curve yields
        /// [Voltage1ID, Voltage2ID, Current1ID, Current2ID]. An unknown id, or a curve of another
        /// type, yields an empty list.
        /// </summary>
        public List<long> GetNoseCurveChannelIdList(long noseCurveId)
        {
            List<long> channelIdList = new List<long>();
            foreach (INoseCurve item in AllNoseCurves)
            {
                if (item.NoseCurveID == noseCurveId)
                {
                    if (item.NoseCurveType == Services.Interfaces.Types.eNoseCurveType.NC_1PMU)
                    {
                        channelIdList.Add(item.VoltageID);
                        channelIdList.Add(item.CurrentID);
                        return channelIdList;
                    }

                    if (Services.Interfaces.Types.eNoseCurveType.NC_2PMU == item.NoseCurveType)
                    {
                        channelIdList.Add(item.Voltage1ID);
                        channelIdList.Add(item.Voltage2ID);
                        channelIdList.Add(item.Current1ID);
                        channelIdList.Add(item.Current2ID);
                        return channelIdList;
                    }

                }
            }
            return channelIdList;
        }

        /// <summary>
        /// Only NC_1PMU curves produce parameters, in the order R, X, G, B. Other types or unknown
        /// ids give an empty list.
        /// </summary>
        public List<double> GetNoseCurveParamList(long noseCurveId)
        {
            List<double> paramList = new List<double>();
            foreach (INoseCurve item in AllNoseCurves)
            {
                if (item.NoseCurveID == noseCurveId && item.NoseCurveType == Services.Interfaces.Types.eNoseCurveType.NC_1PMU)
                {
                    paramList.Add(item.OhmR);
                    paramList.Add(item.OhmX);
                    paramList.Add(item.MicroSiemensG);
                    paramList.Add(item.MicroSiemensB);
                    return paramList;
                }
            }
            return paramList;
        }

        /// <summary>
        /// Returns the first cached curve with this id, or null when none matches or
        /// GetAllNoseCurve has not run.
        /// </summary>
        public INoseCurve GetNoseCurveData(long noseCurveId)
        {
            foreach (INoseCurve item in AllNoseCurves)
            {
                if (item.NoseCurveID == noseCurveId)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Passes the first four channel values in list order, which is the NC_2PMU order that
        /// GetNoseCurveChannelIdList builds. A return of 0 gives null. If any exception is thrown,
        /// including a list with fewer than four entries, only its stack trace is written and the
        /// freshly created result object is returned.
        /// </summary>
        public Services.Interfaces.Types.NoseCurveData GetNoseCurveResult(List<IxChannelData> channelValueList) {
            Services.Interfaces.Types.NoseCurveData result = new Services.Interfaces.Types.NoseCurveData();
            try {
                // ATTENTION: Only impedance nosecurves supported
                int res = NoseCurve.NoseCurve.Calc(channelValueList[0], channelValueList[1], channelValueList[2], channelValueList[3], ref result);
                if (res == 0) {
                    return null;
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("NoseCurveCalculator throws an Error: " + ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Takes two channel values plus four parameters, matching the NC_1PMU channel order and
        /// the R, X, G, B order of GetNoseCurveParamList. Failure handling is the same as in the
        /// four-channel overload.
        /// </summary>
        public Services.Interfaces.Types.NoseCurveData GetNoseCurveResult(List<IxChannelData> channelValueList, List<double> paramList) {
            Services.Interfaces.Types.NoseCurveData result = new Services.Interfaces.Types.NoseCurveData();
            try {
                // ATTENTION: Only admittance nosecurves supported
                int res = NoseCurve.NoseCurve.Calc(channelValueList[0], channelValueList[1], paramList[0], paramList[1], paramList[2], paramList[3], ref result);
                if (res == 0) {
                    return null;
                }
            }
            catch (Exception ex) {
                Trace.WriteLine("NoseCurveCalculator throws an Error: " + ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Reloads from the configuration service when it is set; otherwise it returns the last
        /// cached unit list.
        /// </summary>
        public List<IUnitType> GetAllUnit()
        {
            if (m_ConfigService != null)
                AllUnits = m_ConfigService.UnitList;
            return AllUnits;

        }

        /// <summary>
        /// Example: "ChartView2" becomes "DetailedChartWorkspace2", and only that detailed view's
        /// Resolution is set. Calling with "" sets nothing and just recomputes the maximum.
        /// </summary>
        public void SetPixelWidth(int pixel, string viewName)
        {
            if (viewName.StartsWith("ChartView"))
            {
                string detailedViewName = viewName.Replace("ChartView", "DetailedChartWorkspace");
                foreach (DetailedChartPresenter item in _detailedChartPresenters)
                {
                    if (detailedViewName == item.Callback.DetailedWorkspaceName)
                    {
                        item.Resolution = pixel;
                    }
                }
            }
            // The maximum covers every detailed view, including ones not updated by this call;
            // views never sized keep Resolution 0.
            int maxResolution = 0;

            foreach (DetailedChartPresenter item in _detailedChartPresenters)
            {
                if (maxResolution < item.Resolution)
                {
                    maxResolution = item.Resolution;
                }
            }
            // The provider is called only when the maximum changes. Example: with views at 800 and
            // 1200, resizing the first to 900 keeps 1200 and sends nothing, while closing the 1200
            // view drops the maximum to 900 and pushes 900.
            if (maxResolution != _maxResolutionOfAllViews)
            {
                _maxResolutionOfAllViews = maxResolution;
                // Without a provider the field is still updated, so the new maximum is never sent
                // unless it changes again later.
                if (_ChannelDataProvider != null)
                {
                    _ChannelDataProvider.SetPixelWidth(_maxResolutionOfAllViews);
                    Trace.WriteLine("New pixel in Charts: " + _maxResolutionOfAllViews);
                }
            }
        }

        /// <summary>
        /// Add an entry to the measurement lists which will automatically wand observed by the DataFactory for new values
        /// </summary>
        /// <param name="ChannelIds"></param>
        public void AddChannelIds(List<long> ChannelIds)
        {
            // Each id is traced, then the whole list is registered in a single call with this
            // service as the receiver. Nothing happens when no provider exists.
            if (_ChannelDataProvider != null)
            {
                foreach (long id in ChannelIds)
                {
                    Trace.WriteLine("RegisterMeasurementSet : " + id);
                }

                _ChannelDataProvider.AddChannelIds(this, ChannelIds);
            }
        }

        /// <summary>
        /// Any exception from the provider is caught and its message written to the console, so the
        /// caller continues.
        /// </summary>
        public void StopChannelId(long ChannelId)
        {
            if (_ChannelDataProvider != null)
            {
                try
                {
                    _ChannelDataProvider.RemoveChannelId(this, ChannelId);
                    Trace.WriteLine("UnRegisterMeasurementSet : " + ChannelId);
                }
                catch (Exception ex)
                {
                    Trace.Assert(true);
                    Console.WriteLine(ex.Message);
                }
            }
        }

        /// <summary>
        /// Persisting is skipped when no data service is set.
        /// </summary>
        public void SaveFormulaMeasurement(long ChannelId)
        {
            if(m_DPService != null)
            m_DPService.PersistFormula(ChannelId);
        }

        /// <summary>
        /// Registering a new delegate replaces the earlier one; only one delegate per kind is kept.
        /// </summary>
        public void RegisterMeasurementCallback(ChartMeasurementCallback fn)
        {
            _fn1 = fn;
        }

        public void UpdateTimeRangeCallback(ChartTimeRangeCallback fn)
        {
            _fn2 = fn;
        }

        public void SetCurrentTimeCallback(SetCurTimeCallback fn)
        {
            _fn3 = fn;
        }

        public void UpdateCurrentTimeCallback(UpdCurTimeCallback fn)
        {
            _fn4 = fn;
        }

        public void GetSelectedMeasurementCallback(GetSelMeasCallback fn)
        {
            _fn5 = fn;
        }

        public void UpdateChartLimitCallback(ChartLimCallback fn)
        {
            _fn6 = fn;
        }

        public void UpdateUIDataRateCallback(UpdUIDataRateCallback fn)
        {
            _fn7 = fn;
        }

        /// <summary>
        /// Converts the current selection, with the left locator as Key and the right locator as
        /// Value, from the last locator snapshot.
        /// </summary>
        public KeyValuePair<double, double> TimeRange
        {
            get
            {
                double temp1 = SiguardTimeConverter.UtcDoubleFromUtcTicks(_locatorInfo.LeftLocator);
                double temp2 = SiguardTimeConverter.UtcDoubleFromUtcTicks(_locatorInfo.RightLocator);
                KeyValuePair<double, double> temp = new KeyValuePair<double, double>(temp1, temp2);

                return temp;
                                    
            }
        }

        /// <summary>
        /// Converts the current locator from the last snapshot received.
        /// </summary>
        public double TimemarkerPosition
        {
            get
            {
                return SiguardTimeConverter.UtcDoubleFromUtcTicks(_locatorInfo.CurrentLocator);
            }
        }

        /// <summary>
        /// Converts the tick value from the most recent PDPTime event; it is zero ticks until one
        /// arrives.
        /// </summary>
        public double RealTime
        {
            get
            {
                return SiguardTimeConverter.UtcDoubleFromUtcTicks(_realTime);
            }
        }


        /// <summary>
        /// Example: a period of 100 gives 10 per second, 250 gives 4, and 50 is raised to 100 so
        /// the result still gives 10.
        /// </summary>
        public double UIDataRate
        {
            get{
                return 1000.0/Math.Max(100, _receivedRepetitionPeriod);   // times per Sec from CTS (max 100 ms)
            }

        }


        /// <summary>
        /// -1 means that no reference phasor is set.
        /// </summary>
        private long _refPhasorID = -1;

        public long ReferencePhasor
        {
            get { return _refPhasorID; }
            // The order matters. When clearing, the old id is deactivated before being
            // overwritten; when setting, the new id is stored first and then activated. Setting
            // the value again also resends the activation.
            set { 
                if (value == -1)
                {
                   if (m_DPService != null)
                       m_DPService.SetReferencePhasor(_refPhasorID, false);
                   _refPhasorID = value;  
                }
                else
                {
                    _refPhasorID = value;

                    if (m_DPService != null)
                       m_DPService.SetReferencePhasor(_refPhasorID, true);

                }
            }
        }

        /// <summary>
        /// Both detailed chart views and list views are told to refresh; plain chart views are not.
        /// </summary>
        public void ReferencePhasorChanged()
        {

            foreach (DetailedChartPresenter item in _detailedChartPresenters)
                item.Callback.RefPhasorChanged();

            foreach (ListPresenter item in _listPresenters)
                item.Callback.RefPhasorChanged();
        }

        /// <summary>
        /// Passes the edit state to every detailed chart view as the flag for disabling limit
        /// saving.
        /// </summary>
        public void CellEditActive(bool state)
        {
            foreach (DetailedChartPresenter item in _detailedChartPresenters)
            {
                item.Callback.DisableSaveLimits(state);
            }

        }

        /// <summary>
        /// Holds the value from the last SiguardContextChanged event and is false until one
        /// arrives.
        /// </summary>
        public bool Online
        {
            get
            {
                return _online;
            }
        }

        /// <summary>
        /// Last favorites snapshot. The lookup methods below read it, so they see either what the
        /// ChartSettings setter loaded or what the getter last built.
        /// </summary>
        private ChartFavData _favData = new ChartFavData();
        
        public ChartFavData ChartSettings {
            get {
                // Builds one group per chart presenter, keyed by its index, and attaches the i-th
                // list and detailed presenters' favorites to it. The other two lists must
                // therefore have at least as many entries, in the same order.
                _favData = new ChartFavData();
                for (int i = 0; i < _chartPresenters.Count; i++) {
                    SmartPartGroup temp1 = new SmartPartGroup();
                    temp1.Id = -1;
                    temp1.Name = _chartPresenters[i].Callback.ChartViewName;
                    temp1.MeasurementList = _chartPresenters[i].Callback.ChartViewFavorites;
                    // The property list favorites are written into the MeasList object returned by
                    // the chart view's callback.
                    temp1.MeasurementList.ListViews = _listPresenters[i].Callback.PropertyListFavorites;
                    temp1.DetailedChartView = _detailedChartPresenters[i].Callback.DetailedChartViewFavorites;
                    _favData.SmartPartGroupList.Add(i, temp1);
                }
                return _favData;
            }
            set {
                // The reference phasor comes from the loaded favorites. An inactive entry yields
                // -1, which is then passed to the data service together with false.
                _favData = value;
                if (_favData.RefPhasorData.Active == true)
                    _refPhasorID = _favData.RefPhasorData.ChannelId;
                else
                    _refPhasorID = -1;
                if (-1 == _refPhasorID)
                {
                    if (m_DPService != null)
                        m_DPService.SetReferencePhasor(_refPhasorID, false);
                }
                else
                {
                    if (m_DPService != null)
                        m_DPService.SetReferencePhasor(_refPhasorID, true);
                }
            }
        }

        /// <summary>
        /// Matches the exact group name and returns a new empty MeasList when nothing matches.
        /// </summary>
        public MeasList GetChartViewFavorites(string workSpaceName) {
            foreach (KeyValuePair<int, SmartPartGroup> favPair in _favData.SmartPartGroupList)
            {
                if (favPair.Value.Name == workSpaceName)
                    return favPair.Value.MeasurementList;
            }
            return new MeasList();
        }

        public List<LView> GetPropertyListViewFavorites(string workSpaceName) {

            // Example: "PropertyListWorkspace2" is looked up as group "ChartView2"; names with any
            // other prefix return an empty list.
            if (workSpaceName.StartsWith("PropertyListWorkspace"))
            {
                string chartviewname = workSpaceName.Replace("PropertyListWorkspace", "ChartView");
                foreach (KeyValuePair<int, SmartPartGroup> favPair in _favData.SmartPartGroupList)
                {
                    if (favPair.Value.Name == chartviewname)
                        return favPair.Value.MeasurementList.ListViews;
                }
            }
            return new List<LView>();
        }

        public DetChartView GetDetailedChartViewFavorites(string workSpaceName) {

            // Example: "DetailedChartWorkspace2" maps to group "ChartView2"; a name with no match
            // returns an empty DetChartView.
            if (workSpaceName.StartsWith("DetailedChartWorkspace"))
            {
                string chartviewname = workSpaceName.Replace("DetailedChartWorkspace", "ChartView");
                foreach (KeyValuePair<int, SmartPartGroup> favPair in _favData.SmartPartGroupList)
                {
                    if (favPair.Value.Name == chartviewname)
                        return favPair.Value.DetailedChartView;
                }
            }
            return new DetChartView();
        }

        /// <summary>
        /// Releases the charts of every detailed view, then empties all three presenter lists.
        /// </summary>
        public void CloseView()
        {
            foreach (DetailedChartPresenter item in _detailedChartPresenters)
            {
                item.Callback.ReleaseCharts();
                SetPixelWidth(0, "");
            }
            _chartPresenters.Clear();
            _detailedChartPresenters.Clear();
            _listPresenters.Clear();
        }

        /// <summary>
        /// Closes one view group. For "ChartView3", it removes the chart presenter named
        /// "ChartView3", releases and removes "DetailedChartWorkspace3", and removes
        /// "PropertyListWorkspace3".
        /// </summary>
        public void CloseView(string chartViewName)
        {
            if (chartViewName.StartsWith("ChartView"))
            {
                foreach (ChartPresenter item in _chartPresenters)
                {
                    if (chartViewName == item.Callback.ChartViewName)
                    {
                        // The break is required because removing from the list being enumerated
                        // would make the next foreach step throw.
                        _chartPresenters.Remove(item);
                        SetPixelWidth(0, "");
                        break;
                    }
                }

                // String.Replace changes every occurrence of "ChartView" in the name, not only the
                // prefix.
                string detailedViewName = chartViewName.Replace("ChartView", "DetailedChartWorkspace");
                foreach (DetailedChartPresenter item in _detailedChartPresenters)
                {
                    if (detailedViewName == item.Callback.DetailedWorkspaceName)
                    {
                        item.Callback.ReleaseCharts();
                        _detailedChartPresenters.Remove(item);
                        break;
                    }
                }

                string propertyListView = chartViewName.Replace("ChartView", "PropertyListWorkspace");
                foreach (ListPresenter item in _listPresenters)
                {
                    if (propertyListView == item.Callback.PropertyListWorkspaceName)
                    {
                        _listPresenters.Remove(item);
                        break;
                    }
                }
            }

        }

        #endregion

        #region presenter
        /// <summary>
        /// Wraps a chart view callback so it can be matched by ChartViewName when closing or
        /// building favorites.
        /// </summary>
        public class ChartPresenter
        {
            private IxChartViewCallback _callback;
            public ChartPresenter(IxChartViewCallback callback)
            {
                _callback = callback;
            }

            public IxChartViewCallback Callback
            {
                get
                {
                    return _callback;
                }
            }
        }

        /// <summary>
        /// Wraps a detailed chart callback together with its pixel width. The width starts at 0 and
        /// is set by SetPixelWidth.
        /// </summary>
        public class DetailedChartPresenter
        {
            private IxDetailedChartViewCallback _callback;
            private int _resolution;
            public DetailedChartPresenter(IxDetailedChartViewCallback callback)
            {
                _callback = callback;
            }

            public IxDetailedChartViewCallback Callback
            {
                get
                {
                    return _callback;
                }
            }

            public int Resolution
            {
                get
                {
                    return _resolution;
                }
                set
                {
                    _resolution = value;
                }
            }
        }

        /// <summary>
        /// Wraps a list view callback that receives measurement updates and is matched by
        /// PropertyListWorkspaceName when closing.
        /// </summary>
        public class ListPresenter
        {
            private IxListViewCallback _callback;
            public ListPresenter(IxListViewCallback callback)
            {
                _callback = callback;
            }

            public IxListViewCallback Callback
            {
                get
                {
                    return _callback;
                }
            }
        }


        #endregion
        /// <summary>
        /// Walks backwards because each CloseView call can remove an entry from _chartPresenters;
        /// walking forwards would skip elements. The provider subscription is dropped afterwards.
        /// </summary>
        public void Dispose()
        {
            for (int i = _chartPresenters.Count - 1; i >= 0; i--)
            {
                    ChartPresenter temp = _chartPresenters[i];
                    CloseView(temp.Callback.ChartViewName);

            }
            _ChannelDataProvider.UnsubscribeCallBack(this);
        }

        /// <summary>
        /// Starts true and is switched off by a command-line option in the constructor.
        /// </summary>
        private bool __qualityEvaluation = true;

        /// <summary>
        /// Arguments are compared in lower case, so "QOFF" and "-Qoff" also match, and the scan
        /// stops at the first match.
        /// </summary>
        public ChartService()
        {
            string[] args = System.Environment.GetCommandLineArgs();
            foreach (string arg in args)
            {
                if (arg.ToLower() == "qoff" || arg.ToLower() == "-qoff")
                {
                    __qualityEvaluation = false;
                    break;
                }
            }

        }
    }
}
