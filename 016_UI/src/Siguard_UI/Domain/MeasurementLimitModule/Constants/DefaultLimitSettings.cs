/*
 * Holds fixed default values for the measurement limit view: a palette of signal colors and two
 * layout sizes, shared as static members without needing an instance.
 */
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.MeasurementLimitModule.Constants
{
    class DefaultLimitSettings
    {
        /// <summary>
        /// Sixteen opaque colors, since FromArgb with three arguments sets alpha to 255; the array
        /// is shared by every reader.
        /// </summary>
        public static Color[] SignalColors = new Color[]{ Color.FromArgb(255,  129, 0),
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
            Color.FromArgb(0, 0, 0)};


        /// <summary>
        /// As a const, this value is copied into calling code when it is compiled.
        /// </summary>
        public const int DetailedChartTableLayoutPanelHeight = 300;
        public const int DetailedChartSplitContainerPanel2DefaultSize = 160;
        
    }
}
