/*
 * Contract between chart views and the chart backend. Views query measurements, formulas, nose
 * curves and units, register callbacks for measurement data, time range, current time, selection,
 * limits and data rate, and read the matching state back through properties. Saved view layouts
 * come back per string id as MeasList, LView lists or DetChartView, and ChartSettings exposes the
 * whole ChartFavData tree.
 */
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
	public delegate void ChartTimeRangeCallback(KeyValuePair<double, double> RangeValues);
	public delegate void ChartMeasurementCallback(IxChannelDataContainer measurementContainer);

	public interface IChartService
	{
		List<IChartMeasurement> GetAllMeasurement();
		List<IChartMeasurement> GetMeasurement(int selectedMeasurements);
		List<IxFunctionData> GetAllFormula();
		IxFunctionData GetFormulaData(int funcID);
		/// <summary>
		/// Returns a long measurement id for the formula built from a name, unit code, function id
		/// and parameter list.
		/// </summary>
		long GetFormulaMeasurementId(string formulaMeasName, int formulaMeasUnit, int funcID, List<ParamData> parList);
		List<INoseCurve> GetAllNoseCurve();
		List<long> GetNoseCurveChannelIdList(long noseCurveID);
		List<double> GetNoseCurveParamList(long noseCurveID);
		INoseCurve GetNoseCurveData(long noseCurveID);
		/// <summary>
		/// The two overloads differ only in whether an explicit parameter list is passed with the
		/// channel values.
		/// </summary>
		NoseCurveData GetNoseCurveResult(List<IxChannelData> channelValueList);
		NoseCurveData GetNoseCurveResult(List<IxChannelData> channelValueList, List<double> paramList);
		List<IUnitType> GetAllUnit();

		void SetPixelWidth(int pixel, string workspaceName);

    void AddChannelIds(List<long> ChannelIDs);
    void StopChannelId(long ChannelID);

		void SaveFormulaMeasurement(long ChannelId);

		/// <summary>
		/// Same KeyValuePair&lt;double, double&gt; shape that ChartTimeRangeCallback delivers to
		/// registered callbacks.
		/// </summary>
		KeyValuePair<double, double> TimeRange { get; }
		void RegisterMeasurementCallback(ChartMeasurementCallback fn);
		void UpdateTimeRangeCallback(ChartTimeRangeCallback fn);
		void SetCurrentTimeCallback(SetCurTimeCallback fn);
		void UpdateCurrentTimeCallback(UpdCurTimeCallback fn);
		void GetSelectedMeasurementCallback(GetSelMeasCallback fn);
		double TimemarkerPosition { get; }
		void UpdateChartLimitCallback(ChartLimCallback fn);
		double RealTime { get; }
		void UpdateUIDataRateCallback(UpdUIDataRateCallback fn);
		double UIDataRate { get; }

		/// <summary>
		/// The only settable scalar property here; ReferencePhasorChanged is a separate call.
		/// </summary>
		long ReferencePhasor { get; set; }
		bool Online { get; }

		ChartFavData ChartSettings { get; set; }
		void RegisterChartView(IxChartViewCallback callback);
		void RegisterListView(IxListViewCallback callback);
		void RegisterDetailedChartView(IxDetailedChartViewCallback callback);
		MeasList GetChartViewFavorites(string id);
    List<LView> GetPropertyListViewFavorites(string id);
		DetChartView GetDetailedChartViewFavorites(string id);
		void ReferencePhasorChanged();
		void CellEditActive(bool state);
		/// <summary>
		/// One overload closes a view by name, the other takes no argument.
		/// </summary>
		void CloseView(string chartViewName);
		void CloseView();
	}
}
