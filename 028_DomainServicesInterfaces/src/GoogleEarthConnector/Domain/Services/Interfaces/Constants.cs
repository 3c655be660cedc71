using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants
{
    #region enum CTSBOOL
    /// <summary>
    /// Without an access modifier this enum is internal to its assembly. HI, LOW and DONTCARE share
    /// 1, 0 and -1 with the first three CTSBinaryTypes members.
    /// </summary>
    enum CTSBOOL { HI = 1, LOW = 0, DONTCARE = -1 };
    #endregion

    #region enum CTSBartype
    public enum CTSBartype
    {
        DIAGRAM_DEFAULT_BAR = 0,
        DIAGRAM_STACK_BAR = 1
    };
    #endregion

    #region enum CTSBinaryTypes
    /// <summary>
    /// A cast from CTSBOOL maps HI, LOW and DONTCARE onto BIN_HI, BIN_LO and BIN_DONTCARE. The
    /// values -2 and -3 have no CTSBOOL counterpart.
    /// </summary>
    public enum CTSBinaryTypes
    {
        BIN_HI = 1,
        BIN_LO = 0,
        BIN_DONTCARE = -1,
        BIN_INVISIBLE = -2,
        BIN_EVENT = -3
    };
    #endregion

    #region enum CTSBrushType
    public enum CTSBrushType
    {
        KS_BRUSH_SOLID = 0,
        KS_BRUSH_BDIAGONAL = 1,
        KS_BRUSH_CROSS = 2,
        KS_BRUSH_DIAGCROSS = 3,
        KS_BRUSH_FDIAGONAL = 4,
        KS_BRUSH_HORIZONTAL = 5,
        KS_BRUSH_VERTICAL = 6
    };
    #endregion

    #region enum CTSCellBackGroundColor
    public enum CTSCellBackGroundColor
    {
        DIAGRAM_DEFAULT_COLOR = 0,
        DIAGRAM_LIGHT_COLOR = 1,
        DIAGRAM_DARK_COLOR = 2,
        DIAGRAM_LIGHT_COLOR_GREY = 3,
        DIAGRAM_DARK_COLOR_GREY = 4
    };
    #endregion

    #region enum CTSCommentStyle
    /// <summary>
    /// These are single bits meant for combining, but the enum has no [Flags]. DT_BOX | DT_LINE
    /// gives 0x30, and ToString prints that as 48 rather than as names.
    /// </summary>
    public enum CTSCommentStyle
    {
        DT_BOX = 0x00000010,  // Wird ein Rechteck gezeichnet.
        DT_LINE = 0x00000020,     // Wird eine Linie gezeichnet.
        DT_FAR = 0x00000040,      // zeigt auf den Zeitpunkt, falls das Datum gleich wie das vorhergehende ist.
        DT_MARKER = 0x00000080,   // Wird ein Marker an der Zeichnung angehaengt.
        DT_AUTOALIGN = 0x00000100
    };
    #endregion

    #region enum CTSContextComtrade
    /// <summary>
    /// Also internal, like CTSBOOL and CTSSignalLogicTypes.
    /// </summary>
    enum CTSContextComtrade { NOCOMTRADE = 0, COMTRADEREAD = 1, COMTRADEWRITE = 2 };
    #endregion

    #region enum CTSContextItems
    /// <summary>
    /// Values run from 0 to 13 without gaps, in declaration order.
    /// </summary>
    public enum CTSContextItems { ContextZoom = 0, ContextRezoom = 1, ContextRezoomAll = 2, ContextRezoomX = 3, ContextRezoomY = 4, ContextView = 5, ContextDiagrams = 6, ContextSignals = 7, ContextProperties = 8, ContextComtradeOpen = 9, ContextComtradeSave = 10, ContextClipboardCopy = 11, ContextReScaleYAxis = 12, ContextPan = 13 };
    #endregion

    #region enum CTSCursorHandleDirection
    /// <summary>
    /// HANDLE_NONE = 0, so an unassigned field reads as no handle.
    /// </summary>
    public enum CTSCursorHandleDirection { HANDLE_NONE = 0, HANDLE_LEFT = 1, HANDLE_RIGHT = 2, HANDLE_MIDDLE = 3 };
    #endregion

    #region enum CTSDiagramAxisStyle
    /// <summary>
    /// Single bits without [Flags]; test a bit with (style &amp; KS_ACHSE_LOG) != 0. For example,
    /// KS_ACHSE_MAX | KS_ACHSE_MIN is 0x0005.
    /// </summary>
    public enum CTSDiagramAxisStyle
    {
        KS_ACHSE_MAX = 0x0001,  //Das Max soll in der Achse angezeigt werden
        KS_ACHSE_NULL = 0x0002,  //Die Achse soll auf dem Nullpunkt liegen (bei ISOTROPIC gewichtet)
        KS_ACHSE_MIN = 0x0004,   //Das Min soll in der Achse angezeigt werden
        KS_ACHSE_ISOTROPIC = 0x0008,  //Alle Zoomfunktionen (ausser Diagrammverschiebung) werden prozentual auf die Mitte gezoomt
        KS_ACHSE_LARGELABEL = 0x0010,  //Achsen mit grossen Zahlen auf den Labels, die mehrere Dekaden depandieren können
        KS_ACHSE_LOG = 0x0020,  //Die Achse ist logarithmisch
        KS_ACHSE_ISOKEEPMIN = 0x0040,  //Alle Zoomfunktionen lassen das MIN stehen
        KS_ACHSE_ISOKEEPMAX = 0x0080,  //Alle Zoomfunktionen lassen das MAX stehen
        KS_ACHSE_DATETIME = 0x0100,  //Die Knoten des valinks werden wie Datum/Zeit formatiert
        KS_ACHSE_NODST = 0x0200,  //Keine Dst Korrektur auf dieser Achse
        KS_ACHSE_NOALIGNMENT = 0x0400  // No default alignment if new range is set
    };

    #endregion

    #region enum CTSDiagramStyles
    /// <summary>
    /// KS_STIL_KEINSTIL is 0, so Enum.HasFlag(KS_STIL_KEINSTIL) is true for every value. Test for
    /// it with equality instead.
    /// </summary>
    public enum CTSDiagramStyles
    {
        KS_STIL_KEINSTIL = 0x00000000,     // Kein Stil
        KS_STIL_GITTER = 0x00000002,       // Horizontale- und vertikale Gitterlinien im Chartdiagramm werden gezeichnet.
        KS_STIL_RAHMEN = 0x00000004,       // Variable partRect wird gezeichnet (Rahmen um das Chartdiagramm).
        KS_STIL_SWMODUS = 0x00000008,      // Invertiertes Color-Schema. Nur bei Bedarf bei schwarz/weiss Ausdrucken verwenden.
        KS_STIL_LEGENDE = 0x00000010,      // Rechts neben dem Chartdiagramm wird eine Legende eingeblendet.
        KS_STIL_FLAECHEN = 0x00000020,     // Fuer manche Diagramme (AC,DC,WATT,VAR,VA) werden die Kurven eingekuert.
        KS_STIL_FLAECHEN_ART = 0x00000040, // Welche Kurven gefuellt werden wird vom Typ des Anwenderprogramms bestimmt.
        KS_STIL_SCHATTEN = 0x00000080,     // Die Kurven im Chartdiagramm werden vergroesssert dargestellt.
        KS_STIL_DISKRETMESSEN = 0x00000100, // Digitale Signale also Diskrettgroessen.
        KS_STIL_GITTER_X = 0x00000200,     // Nur vertikale Gitterlinien im Chartdiagramm werden gezeichnet.
        KS_STIL_GITTER_Y = 0x00000400,     // Nur horizontale Gitterlinien im Chartdiagramm werden gezeichnet.
        KS_STIL_KREISGITTER = 0x00000800    // Polar Diagram wird gezeichnet.
    };
    #endregion

    #region enum CTSDiagramTypes
    /// <summary>
    /// Numbering starts at 1, so default(CTSDiagramTypes) is 0 and names no member.
    /// </summary>
    public enum CTSDiagramTypes
    {
        KS_TYP_SIGNAL = 1, // Alle Art von Signalen
        KS_TYP_BITSPUR = 2, // Binaer-/Digitalspuren
        KS_TYP_STATE = 3, // Statische Binaerdaten mit fester Hoehe
        KS_TYP_ACHSE = 4, // Chart Achsendiagramm
        KS_TYP_LOCUS = 5, // Locusdiagramm
        KS_TYP_BAR = 6, // Barchart
        KS_TYP_PHASOR = 7 // Phasordiagramm
    };
    #endregion

    #region enum CTSFontSize
    /// <summary>
    /// The numbers are the sizes themselves, 11 and 14. The default value 0 matches neither.
    /// </summary>
    public enum CTSFontSize
    {
        DIAGRAM_STANDARD_FONTSIZE = 11,
        DIAGRAM_STANDARD_LARGE_FONTSIZE = 14
    };
    #endregion

    #region enum Operator
    /// <summary>
    /// The short name Operator can clash with other types of that name when this namespace is
    /// imported.
    /// </summary>
    public enum Operator { Plus = 0, Minus = 1, Invers = 2 };
    #endregion

    #region enum CTSFormulaType
    public enum CTSFormulaType { FORMULA_Value = 0, FORMULA_SINUS = 1, FORMULA_EXPONENTIAL = 2 };
    #endregion

    #region enum CTSHorizontalLineZOrder
    public enum CTSHorizontalLineZOrder { ZORDER_FRONT = 0, ZORDER_BACK = 1 };
    #endregion

    #region enum CTSLanguage
    public enum CTSLanguage { LANGUAGE_GERMAN = 0, LANGUAGE_ENGLISH = 1 };
    #endregion

    #region enum CTSLegendPosition
    public enum CTSLegendPosition { DIAGRAM_LEGEND_TOP = 0, DIAGRAM_LEGEND_RIGHT = 1 };
    #endregion

    #region enum CTSLineStyle
    public enum CTSLineStyle { SOLID_LINE = 0, DASH_LINE = 1, DOT_LINE = 2, DASHDOT_LINE = 3, DASHDOTDOT_LINE = 4 };
    #endregion

    #region enum CTSPropPages
    public enum CTSPropPages { PropGeneral = 0, PropDiagram = 1, PropSignal = 2, PropFont = 3, PropCursor = 4, PropColor = 5 };
    #endregion

    #region enum CTSSignalFillMode
    public enum CTSSignalFillMode { FILL_ALL = 0, FILL_POS = 1, FILL_NEG = 2 };
    #endregion

    #region enum CTSSignalLogicTypes
    enum CTSSignalLogicTypes { SIG_AND = 0, SIG_OR = 1, SIG_NOT = 2 };
    #endregion

    #region enum CTSSignalMarker
    /// <summary>
    /// SIG_DM_NOMARKER is -1 and SIG_DM_DREIECK is 0, so an unassigned field of this type holds
    /// SIG_DM_DREIECK, not SIG_DM_NOMARKER.
    /// </summary>
    public enum CTSSignalMarker
    {
        SIG_DM_NOMARKER = -1,
        SIG_DM_DREIECK = 0,
        SIG_DM_KREIS = 1,
        SIG_DM_PLUS = 2,
        SIG_DM_QUADRAT = 3,
        SIG_DM_FEHLER = 4,
        SIG_DM_FEHLER_WEG = 5,
        SIG_DM_SCHALTER_AUF = 6,
        SIG_DM_SCHALTER_ZU = 7,
        SIG_DM_KREUZ = 8,
        SIG_DM_RAUTE = 9,
        SIG_DM_DREIECK90 = 10,
        SIG_DM_DREIECK180 = 11,
        SIG_DM_DREIECK270 = 12,
        SIG_DM_STARTAREA = 13,
        SIG_DM_ENDAREA = 14,
        SIG_DM_ANNOUNCIATION = 15
    };
    #endregion

    #region enum CTSSignalPartTypes
    public enum CTSSignalPartTypes { TSIG_BINAER = 0, TSIG_DIGITAL = 1, TSIG_SAMPLES = 2, TSIG_ANALYTISCH = 3, TSIG_STATE = 4, TSIG_BAR = 5 };
    #endregion

    #region enum CTSSignalTypes
    public enum CTSSignalTypes { SIG_BINAER = 0, SIG_DIGITAL = 1, SIG_ANALOG = 2, SIG_STATE = 3, SIG_LOCUS = 4, SIG_POLAR = 5, SIG_EXTERN = 6, SIG_BAR = 7, SIG_FILL = 8, SIG_PHASOR = 9 };
    #endregion

    #region enum CTSSignalViolationDirection
    public enum CTSSignalViolationDirection { REPRESENT_HORIZONTAL = 0, REPRESENT_VERTICAL = 1 }
    #endregion

    #region enum CTSTitlePosition
    public enum CTSTitlePosition { DIAGRAM_TITLE_TOP = 0, DIAGRAM_TITLE_LEFT = 1, DIAGRAM_TITLE_RIGHT = 2 };
    #endregion


    #region enum SignalLengthSplitter
    public enum SignalLengthSplitter { NEW_LINE_CHARACTER = 0, STR_LENGTH = 1 };
    #endregion


    #region enum SliderHandleDirection
    public enum SliderHandleDirection
    {
        HANDLE_POINTER_OUT = 0,
        HANDLE_POINTER_IN = 1
    };
    #endregion

    #region enum SiguardContext
    /// <summary>
    /// Undefined = 0, so a field not yet assigned reads as Undefined.
    /// </summary>
    public enum SiguardContext { Undefined = 0, Offline = 1, Online = 2 }
    #endregion
}
