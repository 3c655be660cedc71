/*
 * Holds the chart module's fixed settings as public constants and static fields. They cover
 * minimum sizes for the split container panels, default, drop, zoom and bound values for the
 * detailed chart table layout height, two signal colour palettes, the operational point line
 * colours, the per-chart signal limit and two skin colour names.
 */
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.ChartModule.Constants
{
     public class DefaultChartSettings
    {
        public const int ChartSplitContainerPanel1MinSize = 100;
        public const int ChartSplitContainerPanel2MinSize = 150;

        /// <summary>
        /// Each palette has 16 entries, the same as MaxNumberOfSignalsInChart, so a signal index
        /// from 0 to 15 finds a colour here and in SignalColorsLight, and an index of 16 or more is
        /// out of range. Because the field is static and not readonly, a change to an entry is seen
        /// by every user of the palette.
        /// </summary>
        public static Color[] SignalColors = new Color[]{
        Color.FromArgb(255, 129, 0), 
        Color.FromArgb(0, 0, 255), 
        Color.FromArgb(0, 150, 120),
        Color.FromArgb(255, 194, 15),
        Color.FromArgb(255, 0, 255),
        Color.FromArgb(166, 82, 30),
        Color.FromArgb(0, 255, 180),
        Color.FromArgb(164, 164, 164),
        Color.FromArgb(170, 0, 240),
        Color.FromArgb(1, 210, 210),
        Color.FromArgb(243, 150, 150),
        Color.FromArgb(160, 215, 45),
        Color.FromArgb(0, 150, 195),
        Color.FromArgb(247, 90, 85),
        Color.FromArgb(190, 167, 120),
        Color.FromArgb(0,0,0)};

        public static Color[] SignalColorsLight = new Color[]{
        Color.FromArgb(250, 202, 153), 
        Color.FromArgb(140, 140, 255), 
        Color.FromArgb(86, 213, 136),
        Color.FromArgb(253, 223, 136),
        Color.FromArgb(252, 167, 242),
        Color.FromArgb(204, 161, 134),
        Color.FromArgb(160, 250, 223),
        Color.FromArgb(207, 207, 207),
        Color.FromArgb(220, 151, 250),
        Color.FromArgb(153, 244, 244),
        Color.FromArgb(245, 207, 207),
        Color.FromArgb(208, 227, 167),
        Color.FromArgb(136, 198, 217),
        Color.FromArgb(252, 192, 190),
        Color.FromArgb(237, 221, 188),
        Color.FromArgb(123,123,123)};

        public static readonly Color OperationalPointVerticalLineColor = Color.FromArgb(200, 0, 0);
        public static readonly Color OperationalPointHorizontalLineColor = Color.FromArgb(200, 0, 0);

        /// <summary>
        /// The default of 300 lies between the 150 minimum and the 2000 maximum defined below.
        /// </summary>
        public const int DetailedChartTableLayoutPanelDefaultHeight = 300;
        public const int DetailedChartTableLayoutPanelDropHeight = 30;
        public const int DetailedChartTableLayoutPanelHeightZoomFactor = 50;
        public const int DetailedChartTableLayoutPanelMinHeight = 150;
        public const int DetailedChartTableLayoutPanelMaxHeight = 2000;

        public const int DetailedChartSplitContainerPanel2DefaultSize = 160;

        public const int MaxNumberOfSignalsInChart = 16;

        // Names of the skins' normal button colours (ISkinObject.GetNormalButtonBackgoundSkinColor)
        public const string DarkSkinButtonPickUp_Color = "ffb2b2b2";
        public const string LightSkinButtonPickUp_Color = "ffc0c0ff";


    }
}
