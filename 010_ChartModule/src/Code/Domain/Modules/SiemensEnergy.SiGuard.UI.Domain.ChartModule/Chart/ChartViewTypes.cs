namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Types {
    /// <summary>
    /// The chart type of an analog panel
    /// </summary>
    public enum ChartPanelTypeEnum { EMPTY, ANALOG, DIGITAL, PHASOR, ANALOG_FORMULA, DIGITAL_FORMULA, PHASOR_FORMULA, VOLTAGE_STABILITY }

    /// <summary>
    /// YAxis setting between chart and panel / view
    /// </summary>
    public enum YAxisSettingsEnum {
        /// <summary>
        /// Underlying values follow declaration order from zero, so inserting a member shifts every
        /// later value.
        /// </summary>
        MAXIMIZED,
        MAXIMIZED_ALIGNED,
        DYNAMIC,
        DYNAMIC_ALIGNED,
        MANUAL,
        NONE
    }
}
