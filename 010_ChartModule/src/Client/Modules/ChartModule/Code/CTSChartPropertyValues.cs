namespace Siemens.Energy.Siguard.UI.Domain.ChartModule
{
    /// <summary>
    /// Values of the CTSChart properties the detailed charts set (cell backgrounds and context menu
    /// items as numbered by the chart control, diagram and signal settings).
    /// </summary>
    public static class CTSChartPropertyValues
    {
        public const short CELL_BACKGROUND_THEMA = 0;
        public const short CELL_BACKGROUND_SIEMENS_ORANGE = 1;
        public const short CELL_BACKGROUND_SIEMENS_GRAY = 3;

        public const short LEGEND_POSITION_BOTTOM = 2;
        public const short CTSCHT_LANGUAGE_ENGLISH = 1;

        public const short CONTEXTMENU_ZOOM = 0;
        public const short CONTEXTMENU_SCROLL = 1;
        public const short CONTEXTMENU_LANGUAGE = 2;
        public const short CONTEXTMENU_PROPERTIES = 3;
        public const short CONTEXTMENU_SCALABLE = 4;
        public const short CONTEXTMENU_SIGNALTOOL = 5;
        public const short CONTEXTMENU_CURSORS = 6;
        public const short CONTEXTMENU_INFORMATION = 7;
        public const short CONTEXTMENU_DISABLE = 8;
        public const short CONTEXTMENU_SIGNALNAME = 9;
        public const short CONTEXTMENU_GRID = 10;
        public const short CONTEXTMENU_PRINT = 11;
        public const short CONTEXTMENU_COPY = 12;
        public const short CONTEXTMENU_UNITSELECTOR = 13;

        public const short FIRST_DIAGRAM = 0;
        public const short MIN_DIAGRAM_HEIGHT = 0;
        public const short AXIS_TYPE_NUMERIC = 1028;

        public const short FIRST_SIGNAL = 0;
        public const short SECOND_SIGNAL = 1;
        public const short SIGNAL_TYPE_POINTS = 4;
        public const short LINE_WIDTH_DEFAULT = 1;
        public const short SIGNAL_LINE_STYLE_DEFAULT = 0;
        public const bool SIGNAL_MULTI_COLOR_DISABLED = false;
        public const bool SIGNAL_SILHOUETTE_OFF = false;
        public const bool SIGNAL_INTERACTIVE_ENABLED = true;
    }

    /// <summary>Cell background of a chart by skin.</summary>
    public enum CtsChartRegionColorEnum { BLUE = 1, GREY = 3 }

    /// <summary>Cell background (grid) colours of a phasor chart.</summary>
    public enum Color_Indices { WHITE_GRID = 0, LIGHT_GREY_GRID = 3, DARK_GREY_GRID = 4 }

    public enum LanguageType { English = 1 }

    public enum LegendPos { Right = 1 }

    public enum SignalTypeEnum { LINE = 1 }

    public enum LineStyle { CT_SOLID_LINE = 0 }

    public enum eLineStyle { LS_Normal = 0, LS_DashSpace_ = 1 }

    /// <summary>Signal types: a phasor is drawn as a pointer from the origin to its x/y point.</summary>
    public enum eCTSSignalType { CTS_SIGNAL_X_Y = 9 }

    public static class SSIChartConstants
    {
        public enum DiagramType { XY = 5 }

        public enum AxisType { LINEAR = 1028 }
    }
}
