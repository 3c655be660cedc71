/*
 * Presenter for a detailed chart view: it feeds curves, nose curves, phasor trails, time markers
 * and limit lines from chart, data-point and limit services into the view. When the chart service
 * is injected, it registers this presenter's private update methods as callbacks. Later, the
 * service pushes measurement containers, time ranges, marker moves, limit changes and data-rate
 * changes through those callbacks. The view in turn pulls measurements, formulas, units, nose
 * curves and limit lines through delegates set in OnViewSet. The last received data container is
 * kept in containerBuffer, so marker moves can be redrawn without waiting for new data.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Siemens.Energy.Siguard.UI.Domain.ChartModule;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    public class DetailedChartViewPresenter : Presenter<IDetailedChartView>, IxDetailedChartViewCallback
    {
        IChartService m_ChartService = null;
        IDPService m_DPService = null;
        ILimitService m_LimitService = null;

        /// <summary>
        /// Setting the chart service also subscribes six presenter methods as its callbacks. From
        /// then on, the service can drive curve, time range, time marker, limit and data-rate
        /// updates directly, with no call from the view.
        /// </summary>
        [ServiceDependency]
        public IChartService M_ChartService
        {
            set
            {
                m_ChartService = value;
                m_ChartService.RegisterMeasurementCallback(UpdateCurveValues);
                m_ChartService.UpdateTimeRangeCallback(UpdateTimeRange);
                m_ChartService.SetCurrentTimeCallback(SetCurrentTime);
                m_ChartService.UpdateCurrentTimeCallback(UpdateCurrentTime);
                m_ChartService.UpdateChartLimitCallback(UpdateChartLimit);
                m_ChartService.UpdateUIDataRateCallback(UpdateUIDataRate);
            }
        }

        [ServiceDependency]
        public IDPService M_DPService
        {
            set
            {
                m_DPService = value;
            }
        }

        [ServiceDependency]
        public ILimitService M_LimitService
        {
            set
            {
                m_LimitService = value;
            }
        }

        /// <summary>
        /// Holds the last container passed to UpdateCurveValues, which UpdateCurrentTime reads when
        /// the marker moves. It starts as an empty container, so that lock has an object before any
        /// data arrives.
        /// </summary>
        IxChannelDataContainer containerBuffer = new SSIManagedLibrary.ChannelDataContainer();
        SortedDictionary<long, SortedDictionary<double, IxChannelData>> ncParMeasList = new SortedDictionary<long, SortedDictionary<double, IxChannelData>>();
        /// <summary>
        /// Unit table loaded by ViewInitializer and searched by GetUnitName. It stays empty when no
        /// chart service was injected.
        /// </summary>
        List<IUnitType> unitList = new List<IUnitType>();
        #region Public methods
        public DetailedChartViewPresenter()
        {
        }

        /// <summary>
        /// ViewInitializer runs before the event handlers and data delegates are wired, so the axis
        /// and marker are set before the view can ask for data.
        /// </summary>
        protected override void OnViewSet()
        {
            base.OnViewSet();
            ViewInitializer();

            base.View.OnRemoveCurveEvent += DetailedChartView_RemoveCurveEvent;
            base.View.OnSaveFormulaMeasurementEvent += DetailedChartView_SaveFormulaMeasurementEvent;

            //WPF Callback Functions
            base.View.MeasurementsCallback(GetMeasurements);
            base.View.FormulaDataCallback(GetFormula);
            base.View.FormulaMeasurementDataCallback(SetFormulaMeasurementData);
            base.View.NoseCurvesDataCallback(GetNoseCurve);
            base.View.FormulaUnitCallback(GetUnitName);
            base.View.LimitLinesCallback(GetLimitLines);

            //Enabling of the View EditLimitButton 
            if (m_LimitService != null)
            {
                // The limit edit button is enabled only when neither the curve limit view nor the
                // limit editor is open. If no limit service is injected, the button keeps the
                // view's own default.
                base.View.EditLimitButtonEnabled = !m_LimitService.CurveLimitViewEnabled && !m_LimitService.LimitEditorEnabled;
            }
        }

        /// <summary>
        /// Hands this presenter to the chart service, then loads the saved favorites for the view's
        /// workspace. UpdateDetailedChartViewSettings dereferences m_ChartService without a null
        /// check, so the service must already be injected when this runs.
        /// </summary>
        public void Register()
        {
            //register view with services
            if (m_ChartService != null)
            {
                m_ChartService.RegisterDetailedChartView(this);
               
            }
            UpdateDetailedChartViewSettings(base.View.WorkspaceName);
        }

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public override void OnCloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Initialize the chartview
        /// </summary>
        private void ViewInitializer()
        {
            if (m_ChartService != null)
            {
                double xMin = 0.0,
                       xMax = 0.0;
                // TimeRange is a pair whose Key is the left edge and Value the right edge of the x
                // axis.
                xMin = m_ChartService.TimeRange.Key;
                xMax = m_ChartService.TimeRange.Value;

                /* For initializaion the xAxis has to be set */
                base.View.UpdateXAxis(xMin, xMax);
                // The marker flag is the inverse of Online, matching ContextChanged, which passes
                // the inverse of realtime.
                base.View.SetTimeMarker(!m_ChartService.Online);
                base.View.UpdateTimeMarker(m_ChartService.TimemarkerPosition);
                // The second marker call uses channel id 0 and an empty value list, so no channel
                // values are attached to the new marker position.
                base.View.UpdateTimeMarker(m_ChartService.TimemarkerPosition, (long)0, new List<IxChannelData>(), m_ChartService.UIDataRate);

                m_phasorTrailData = new PhasorTrailData();
                // The trail length in dots is seconds times the UI data rate, rounded to the
                // nearest whole value by adding 0.5 before the cast to short. For example, 2
                // seconds at a rate of 25 gives 50.5, which becomes 50.
                m_phasorTrailData.NumberOfTrailDots = (short)((m_phasorTrailData.Seconds * m_ChartService.UIDataRate) + 0.5);
                base.View.SetPhasorTrailDots(m_phasorTrailData);
                unitList = m_ChartService.GetAllUnit();
            }
        }
        #endregion

        #region Subscribers

        /// <summary>
        /// Select the time range of the chart controller
        /// </summary>
        /// <param name="timerange">KeyValuePair of time range from the controller</param>
        public void SelectionMoved(KeyValuePair<double, double> timerange)
        {
            // Public entry points in this region forward to the same private methods the chart
            // service calls, so both paths draw in the same way.
            UpdateTimeRange(timerange);
        }

        public string DetailedWorkspaceName
        {
            get { return (base.View.WorkspaceName); }
        }
        /// <summary>
        /// We receive the channel data from the channel manager here 
        /// </summary>
        /// <param name="container">channel data</param>
        public void ReceiveChannelData(IxChannelDataContainer container)
        {
            // Update Curve
            UpdateCurveValues(container);

        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Switch the state of the detailedchart view between real-time or playback
        /// </summary>
        /// <param name="realtime">RealTime is a boolean flag with "true" saying that we have to switch to the real-time mode</param>
        public void ContextChanged(bool realtime)
        {
            // Real-time mode hides the movable time marker, and playback shows it. For example,
            // realtime true gives SetTimeMarker(false).
            bool currentTimeFlag = !realtime;
            SetCurrentTime(currentTimeFlag);
        }

        /// <summary>
        /// Update the currenttimemarker for all chartviews
        /// </summary>
        /// <param name="timestamp">Current Timestamp</param>
        public void CurrentLocatorMoved(double timestamp)
        {
            UpdateCurrentTime(timestamp);
        }

        /// <summary>
        /// Update the limitlines made by the limiteditor
        /// </summary>
        /// <param name="limitDataList">List of changed limit data</param>
        public void UpdateChartLimits(List<NewLimitData> limitDataList)
        {
            UpdateChartLimit(limitDataList);
        }

        public void ResolutionChanged()
        {
            UpdateUIDataRate();

        }
        #endregion

        /// <summary>
        /// Clear all data inside the em_curves
        /// </summary>
        public void ReleaseCharts()
        {
            base.View.DeleteAllCharts();
        }
        #region Properties
        public DetChartView DetailedChartViewFavorites
        {
            get { return (base.View.FavoriteSettings); }
        }
        #endregion
        public void RefPhasorChanged()
        {
            base.View.ResetPhasorTrail();
        }

        public void DisableSaveLimits(bool state)
        {
            base.View.FinishLimitButtonEnabled = !state;
        }

        #region IxDetailedChartViewCallback Members

        /// <summary>
        /// Builds a list item from a dragged grid row. Column 2 must hold the measurement ID as a
        /// string. The method returns null when the drag carries no cell collection, and also when
        /// no chart measurement has that ID. SingleOrDefault throws if two measurements share the
        /// ID.
        /// </summary>
        public ListViewItem DetermineAlarmEventListItem(DragEventArgs e)
        {
            ListViewItem item = null;
            if (e.Data.GetDataPresent(typeof(DataGridViewCellCollection)))
            {
                var dataGridViewCellCollection = (DataGridViewCellCollection)e.Data.GetData(typeof(DataGridViewCellCollection));
                item = new ListViewItem();
                // long.Parse throws on a non-numeric cell. The ID is later narrowed to int for the
                // comparison.
                long measurementId = long.Parse((string)dataGridViewCellCollection[2].Value);
                List<IChartMeasurement> measurements = m_ChartService.GetAllMeasurement();
                IChartMeasurement det = measurements.SingleOrDefault(m => m.ID == (int)measurementId);
                if (det == null)
                {
                    return null;
                }
                // The tag keeps the measurement ID and the unit type ID for use after the drop.
                Siemens.Energy.Siguard.UI.Domain.ChartModule.Types.ListViewItemTagData lvitd = new ListViewItemTagData(measurementId, det.UType.Id);
                item.Name = det.Class.ToString();
                item.Tag = lvitd;
                item.Text = det.Name;
                item.SubItems.Add(det.CType.ToString());
                item.SubItems.Add(det.UType.Unit.ToString());
            }
            return item;
        }

        #endregion

        /// <summary>
        /// Helper method which is updating all the value on one
        /// </summary>
        /// <param name="container">channel data</param>
        private void UpdateCurveValues(IxChannelDataContainer container)
        {
            // Stored before drawing so a later UpdateCurrentTime can look up values at the marker
            // position in this same container.
            containerBuffer = container;
            /*The Curves are going to be updated here at this point!*/
            IDictionary<double, IxChannelData> channelData;
            foreach (long id in base.View.ChannelIds)
            {
                    // Channels the container reports as unchanged are skipped, leaving their
                    // current curve as drawn.
                    if (container.ChannelChanged(id))
                {
                    //// If the time slice container is empty for a particular channel(id), then no new data will be received for that channel from ssi data manager ( as ssi datamgr sends cyclic values). We will hence get a situation where the overall container is not empty, but we do not have data to display for this particular channel. Hence verify the Time slice container for data, Only else will update the chart
                    channelData = null;
                    // An incremental update takes only the newest slice from LastUpdate and
                    // appends it. Otherwise the full slice is read and the curve is cleared first,
                    // so it is redrawn from scratch.
                    if (container.ChannelUpdateRight(id))
                    {
                        channelData = container.LastUpdate().dTimeSlice(id);
                    }
                    else
                    {
                        channelData = container.dTimeSlice(id);
                        base.View.ClearCurve(id);
                    }
                    // A changed channel can still have an empty slice, because data arrives
                    // cyclically. An empty or null slice leaves the curve untouched, except for
                    // the clear done in the full-redraw branch.
                    if (channelData != null && channelData.Count > 0)
                    {
                        base.View.UpdateCurve(id, channelData.Values.ToList(), m_ChartService.RealTime, m_ChartService.UIDataRate);
                    }
                }
            }

            foreach (long ncid in base.View.NoseCurveIds)
            {
                // Nose curves are recomputed on every update, using the chart service's RealTime
                // value as the time to look up in the container.
                noseCurveValuesCalculator(ncid, noseCurveMeasurementValues(ncid, container, m_ChartService.RealTime));
            }
        }

        private void UpdateTimeRange(KeyValuePair<double, double> RangeValues)
        {
            double xMin = RangeValues.Key,
                   xMax = RangeValues.Value;
            base.View.UpdateXAxis(xMin, xMax);

        }

        private void SetCurrentTime(bool currentTimeFlag)
        {
            base.View.SetTimeMarker(currentTimeFlag);
        }

        private void UpdateCurrentTime(double currentTime)
        {
            // Marker moves reuse containerBuffer instead of new data, drawing the values at the
            // new time for each shown channel and nose curve.
            lock (containerBuffer)
            {
                if (containerBuffer != null)
                {
                    base.View.UpdateTimeMarker(currentTime);
                    IDictionary<double, IxChannelData> channelData;
                    foreach (long id in base.View.ChannelIds)
                    {
                        channelData = containerBuffer.dTimeSlice(id);

                        if (channelData != null && channelData.Count > 0)
                        {
                            // Channels with no values in the buffered container keep only the
                            // plain marker drawn above.
                            base.View.UpdateTimeMarker(currentTime, id, channelData.Values.ToList(), m_ChartService.UIDataRate);
                        }
                    }

                    foreach (long ncid in base.View.NoseCurveIds)
                    {
                        noseCurveValuesCalculator(ncid, noseCurveMeasurementValues(ncid, containerBuffer, currentTime));
                    }
                }
            }
        }

        private void UpdateChartLimit(List<NewLimitData> limitDataList)
        {
            foreach (NewLimitData limitData in limitDataList)
            {
                // Because & binds tighter than |, this reads as StateChanged or (ValueChanged and
                // NewState). A state change always redraws, while a value change redraws only when
                // the new state is set.
                if (limitData.StateChanged | limitData.ValueChanged & limitData.NewState)
                {
                    base.View.DrawLimitLine(limitData);
                }
            }

        }

        /// <summary>
        /// Created in ViewInitializer; until then UpdateUIDataRate does nothing.
        /// </summary>
        PhasorTrailData m_phasorTrailData = null;
        /// <summary>
        /// A new data rate changes how many dots cover the same span of seconds, using the same
        /// rounding as ViewInitializer. For example, 2 seconds at a rate of 10 gives 20 dots.
        /// </summary>
        private void UpdateUIDataRate()
        {
            /* Change the displaytime of the phasor trail */
            /*  The chosen UIDataRate for the detailedChart should affect the displaytime of the phasor trail.
             *  The displayed phasortrail should still be able to represent a two second span.
             */
            if (m_phasorTrailData != null)
            {
                m_phasorTrailData.NumberOfTrailDots = (short)((m_phasorTrailData.Seconds * m_ChartService.UIDataRate) + 0.5);
                base.View.SetPhasorTrailDots(m_phasorTrailData);
            }
        }

        List<IChartMeasurement> GetMeasurements()
        {
            return m_ChartService.GetAllMeasurement();
        }
        IxFunctionData GetFormula(int funcId)
        {
            return m_ChartService.GetFormulaData(funcId);
        }
        /// <summary>
        /// Returns the ID the chart service gives for the formula's name, unit, function and
        /// parameters.
        /// </summary>
        long SetFormulaMeasurementData(FormulaSignalTable fs)
        {
            return m_ChartService.GetFormulaMeasurementId(fs.MeasurementName, fs.UnitId, fs.FuncId, fs.ParameterList);
        }
        INoseCurve GetNoseCurve(long noseCurveId)
        {
            return m_ChartService.GetNoseCurveData(noseCurveId);
        }
        /// <summary>
        /// Linear search for the first limit table whose MeasId matches. An empty LimitTable is
        /// returned when there is no match or no limit service, so the view never receives null.
        /// </summary>
        LimitTable GetLimitLines(long measId)
        {

            if (m_LimitService != null)
            {
                List<LimitTable> limitList = m_LimitService.CurveLimitList;
                foreach (LimitTable limit in limitList)
                {
                    if (measId == limit.MeasId)
                    {
                        return limit;
                    }

                }
            }
            return new LimitTable();
        }
        #region EventSubscriber
        /// <summary>
        /// Runs on the UI thread. Nose curve IDs are expanded to their component channel IDs; any
        /// other ID resets the axis and marker to the service's current values, then is added on
        /// its own.
        /// </summary>
        [EventSubscription("AddCurveEvent", ThreadOption.UserInterface)]
        public void OnAddCurveEvent(object sender, DataEventArgs<long> eventArgs)
        {
            if ((m_ChartService != null) && (m_DPService != null))
            {
                long id = eventArgs.Data;
                List<long> channelIds = new List<long>();
                ChannelInfo dpn;
                dpn = m_DPService.GetChannelInfo(id);

                // GetChannelInfo is used without a null check, so the ID must be known to the
                // data-point service.
                if ((eChannelDataType.Nose != dpn.DataType))
                {
                    double xMin, xMax;
                    xMin = m_ChartService.TimeRange.Key;
                    xMax = m_ChartService.TimeRange.Value;

                    /* For initializaion the xAxis has to be set */
                    base.View.UpdateXAxis(xMin, xMax);
                    base.View.UpdateTimeMarker(m_ChartService.TimemarkerPosition);
                    base.View.UpdateTimeMarker(m_ChartService.TimemarkerPosition, (long)0, new List<IxChannelData>(), m_ChartService.UIDataRate);

                    channelIds.Add(id);
                }
                else
                {
                    channelIds = m_ChartService.GetNoseCurveChannelIdList(id);
                }

                m_ChartService.AddChannelIds(channelIds);
            }

        }
        [EventSubscription("PhasorTrailSettingEvent", ThreadOption.UserInterface)]
        public void OnPhasorTrailSettingEvent(object sender, DataEventArgs<PhasorTrailData> eventArgs)
        {
            PhasorTrailData phasorTrailData = eventArgs.Data;
            /* Calulcate the data on the UI dataRate of the detailedChart! */
            phasorTrailData.NumberOfTrailDots = (short)((phasorTrailData.Seconds * m_ChartService.UIDataRate) + 0.5);
            if (phasorTrailData.WorkspaceName == base.View.WorkspaceName)
            {
                base.View.SetPhasorTrailDots(phasorTrailData);
            }
        }
        /// <summary>
        /// Removal mirrors OnAddCurveEvent: a nose curve stops each of its component channels, and
        /// any other channel stops just itself.
        /// </summary>
        void DetailedChartView_RemoveCurveEvent(object sender,long id)
        {
            if ((m_ChartService != null) && (m_DPService != null))
            {
                ChannelInfo dpn;
                dpn = m_DPService.GetChannelInfo(id);

                if ((eChannelDataType.Nose != dpn.DataType))
                {
                    m_ChartService.StopChannelId(id);
                }
                else
                {

                    List<long> idList = m_ChartService.GetNoseCurveChannelIdList(id);

                    foreach (long lid in idList)
                    {
                        m_ChartService.StopChannelId(lid);
                    }
                }
            }
        }
        /// <summary>
        /// Requires both services: the formula measurement is saved first, then its class C limit
        /// values are finalized under the same ID.
        /// </summary>
        void DetailedChartView_SaveFormulaMeasurementEvent(FormulaSignalTable fs)
        {
            if ((null != m_ChartService) & (null != m_LimitService))
            {
                m_ChartService.SaveFormulaMeasurement(fs.FormulaMeasurementId);
                m_LimitService.FinishLimitValuesForClassC(fs.FormulaMeasurementId);
            }

        }

        [EventSubscription("CloseLimitViewEvent", ThreadOption.UserInterface)]
        public void OnCloseLimitViewEvent(object sender, DataEventArgs<CloseLimitViewData> eventArgs)
        {
            base.View.DeleteCurveLimitView(eventArgs.Data);
        }
        #endregion
        /// <summary>
        /// Maps the computed result onto the view. A null result or DATA_INVALID_ERROR quality on
        /// the operational power clears the curve. NO_ERROR draws the curve with a true flag. Any
        /// other quality draws it with false and still places the operation point.
        /// </summary>
        private void noseCurveValuesCalculator(long ncid, NoseCurveData noseCurveValues)
        {
            if (noseCurveValues != null)
            {
                double[,] curPoints = noseCurveValues.CurveValuePairs;
                // Power and voltage values are read before the quality checks, so OperationalPower
                // and OperationalVoltage must be non-null whenever the result is non-null.
                double operationalPower = noseCurveValues.OperationalPower.Value;
                double operationalVoltage = noseCurveValues.OperationalVoltage.Value;
                if (eChannelDataQualityEnum.DATA_INVALID_ERROR == noseCurveValues.OperationalPower.Quality)//timestamps are not matched between two datapoints
                {
                    base.View.ClearCurve(ncid);
                    return;
                }
                else if (eChannelDataQualityEnum.NO_ERROR == noseCurveValues.OperationalPower.Quality)//this is the standard state, updateing the view
                {
                    base.View.UpdateNoseCurve(ncid, curPoints, true);
                    base.View.UpdateOperationPoint(ncid, operationalPower, operationalVoltage);
                    return;
                }
                else
                {
                    base.View.UpdateNoseCurve(ncid, curPoints, false);
                    base.View.UpdateOperationPoint(ncid, operationalPower, operationalVoltage);
                    return;
                }
            }
            base.View.ClearCurve(ncid);
        }

        /// <summary>
        /// Finds the container timestamp nearest the requested time and collects each component
        /// channel's value at it. The result is computed only when the value count matches the nose
        /// curve type; otherwise the method returns null.
        /// </summary>
        private NoseCurveData noseCurveMeasurementValues(long ncid, IxChannelDataContainer container, double currentTime)
        {

            List<IxChannelData> measurementList = new List<IxChannelData>();

            // The time is converted from a double to UTC ticks, because NextBestTime takes ticks
            // and returns 0 when it finds nothing.
            long utcTime = SiguardTimeConverter.UtcTickFromUtcDouble(currentTime);
            long bestTimestamp = container.NextBestTime(utcTime);

            if (0 == bestTimestamp)// for new clients the current timemarker isnt set right, it may be a little bit offsets and stuff
            {
                // On a miss, the time is moved forward by one UI interval and the lookup is
                // retried once. For example, at a rate of 50 the shift is 0.02.
                currentTime += (1.0 / m_ChartService.UIDataRate);
                utcTime = SiguardTimeConverter.UtcTickFromUtcDouble(currentTime);
                bestTimestamp = container.NextBestTime(utcTime);
            }

            if (0 != bestTimestamp)
            {
                double timestampRet = SiguardTimeConverter.UtcDoubleFromUtcTicks(bestTimestamp);
                // A found timestamp is accepted only within two UI intervals of the requested
                // time, after any shift. For example, at a rate of 50 the allowed gap is 0.04, so
                // a gap of 0.05 returns null.
                if (Math.Abs(timestampRet - currentTime) <= (2.0 / m_ChartService.UIDataRate))
                {
                    foreach(long id in m_ChartService.GetNoseCurveChannelIdList(ncid))
                    {
                        if (container!=null)
                        {
                            measurementList.Add(container.Value(id,bestTimestamp));
                        }
                    }
                    // A two-PMU nose curve needs four channel values, and a one-PMU curve needs
                    // two values plus its parameter list. Any other count or type combination
                    // returns null, which makes the calculator clear the curve.
                    if(4 == measurementList.Count & eNoseCurveType.NC_2PMU == m_ChartService.GetNoseCurveData(ncid).NoseCurveType)
                    {
                        return m_ChartService.GetNoseCurveResult(measurementList);
                    }
                    else if(2 == measurementList.Count & eNoseCurveType.NC_1PMU == m_ChartService.GetNoseCurveData(ncid).NoseCurveType)
                    {
                        List<double> paramList = m_ChartService.GetNoseCurveParamList(ncid);
                        return m_ChartService.GetNoseCurveResult(measurementList, paramList);
                    }
                    return null;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Turns (position, parameter) pairs into a list ordered by position. Keys are 1-based and
        /// must lie between 1 and the pair count. For example, key 1 fills index 0.
        /// </summary>
        private List<ParamData> GetParameterMeasurementList(List<KeyValuePair<int, ParamData>> parList)
        {
            List<ParamData> parMeasList = new List<ParamData>();

            for (int i = 0; i < parList.Count; i++)
            {
                parMeasList.Add(new ParamData());
            }
            foreach (KeyValuePair<int, ParamData> par in parList)
            {
                // Factor parameters keep only their factor and set the measurement ID to 0.
                // Measurement parameters keep only their ID and set the factor to 0.0.
                if (ParamTypeEnum.FACTOR == par.Value.ParamType)
                {
                    parMeasList[par.Key - 1].ParamType = ParamTypeEnum.FACTOR;
                    parMeasList[par.Key - 1].ParamMeasID = 0;
                    parMeasList[par.Key - 1].ParamFactor = par.Value.ParamFactor;
                }
                else
                {
                    parMeasList[par.Key - 1].ParamType = ParamTypeEnum.MEASUREMENT_ID;
                    parMeasList[par.Key - 1].ParamMeasID = par.Value.ParamMeasID;
                    parMeasList[par.Key - 1].ParamFactor = 0.0;
                }
            }
            return parMeasList;
        }
        /// <summary>
        /// Linear search of unitList by unit ID. It falls back to String.Empty when the ID is not
        /// found or the list was never loaded.
        /// </summary>
        private string GetUnitName(int id)
        {

            foreach (IUnitType unit in unitList)
            {
                if (id == unit.Id)
                {
                    return unit.Unit;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// The favorites are looked up by workspace name. Their phasor trail is applied to the view
        /// before the whole favorite set is stored on it.
        /// </summary>
        private void UpdateDetailedChartViewSettings(string id)
        {
            DetChartView detChartView = m_ChartService.GetDetailedChartViewFavorites(id);
            base.View.SetPhasorTrailDots(detChartView.PhasorTrail);
            base.View.FavoriteSettings = detChartView;
        }
    }
}
