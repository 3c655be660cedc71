using System;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.Domain.ChartModule.Types;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule {

    public delegate void RemoveCurveEventHandler(object sender, long id);
    public delegate void FormulaMeasurementEventHandler(FormulaSignalTable fs);

    /// <summary>
    /// Fuer Measurement Werte
    /// </summary>
    public delegate List<Services.Interfaces.IChartMeasurement> MeasCallback();
    /// <summary>
    /// Fuer Formeln
    /// </summary>
    /// <param name="funcId">Wert der von der FuntkionCallback-Methode uebergeben wird</param>
    public delegate IxFunctionData FormDataCallback(int funcId);
    /// <summary>
    /// Fuer die Messwerte der Formeln
    /// </summary>
    public delegate long FormMeasurementDataCallback(FormulaSignalTable fs);
    /// <summary>
    /// Fuer die Einheiten der Formeln
    /// </summary>
    public delegate string FormUnitCallback(int unitId);

    /// <summary>
    /// Each returns the data for a single long id. The view receives these delegates through the
    /// callback setters below.
    /// </summary>
    public delegate Services.Interfaces.INoseCurve NoseCurveDataCallback(long noseCurveId);
    public delegate LimitTable LimLinesCallback(long measId);

    /// <summary>
    /// Interface of the view as seen from the Presenter.
    /// </summary>
    public interface IDetailedChartView {
        event RemoveCurveEventHandler OnRemoveCurveEvent;
        event FormulaMeasurementEventHandler OnSaveFormulaMeasurementEvent;

        void ClearCurve(long measId);
        void UpdateCurve(long measId, List<IxChannelData> measValues, double realtime, double phasorrate);
        void UpdateNoseCurve(long measId, double[,] noseCurveValues, bool invalid);
        void UpdateOperationPoint(long id, double operationPower, double operationVoltage);
        void UpdateXAxis(double XBegin, double XEnd);

        /// <summary>
        /// Switching the marker on or off is separate from moving it. The second UpdateTimeMarker
        /// overload also carries one curve's id, values and phasor rate.
        /// </summary>
        void SetTimeMarker(bool timeMarkerVisible);
        void UpdateTimeMarker(double currentTime);
        void UpdateTimeMarker(double currentTime, long id, IList<IxChannelData> measValues, double phasorrate);

        void DrawLimitLine(NewLimitData limitData);

        /// <summary>
        /// These setters give the view its data sources as delegates. The view can then pull
        /// measurements, formula data, units, nose curves and limit lines when it needs them,
        /// instead of the presenter pushing them.
        /// </summary>
        void MeasurementsCallback(MeasCallback fn);
        void FormulaDataCallback(FormDataCallback fn);
        void FormulaMeasurementDataCallback(FormMeasurementDataCallback fn);
        void FormulaUnitCallback(FormUnitCallback fn);
        void NoseCurvesDataCallback(NoseCurveDataCallback fn);
        void LimitLinesCallback(LimLinesCallback fn);

        void SetPhasorTrailDots(Services.Interfaces.Types.PhasorTrailData trailData);
        void DeleteCurveLimitView(CloseLimitViewData clvData);

        void DeleteAllCharts();


        List<long> ChannelIds { get; }
        List<long> NoseCurveIds { get; }
        String WorkspaceName { get; }

        /// <summary>
        /// Edit Button des vorgeschalteten (Chart- bzw. DetailedView-)Menues. Nur Button "Diagrammbegrenzen berabeiten" betroffen.
        /// </summary>
        Boolean EditLimitButtonEnabled { set; }

        
        DetChartView FavoriteSettings { get; set; }     

        void RegisterView();

        /// <summary>
        /// Reset the phasor on the presenter-side, so that no dots are drawn on the phasor screen.
        /// </summary>
        void ResetPhasorTrail();
        /// <summary>
        /// Finish-Button in the detailed chart
        /// </summary>
        Boolean FinishLimitButtonEnabled {
            // Write-only, like EditLimitButtonEnabled: the presenter can set the button state but
            // cannot read it back.
            set;
        }
    }

}
