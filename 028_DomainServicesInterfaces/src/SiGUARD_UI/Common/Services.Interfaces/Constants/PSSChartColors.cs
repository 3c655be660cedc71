/*
 * Fixed chart colors. Color is a struct, so they are static readonly fields rather than const.
 * Signals have normal and critical colors for real and for simulated data; the other fields color
 * limit lines, critical backgrounds and three cursors.
 */
using System.Drawing;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants
{
	public class PSSChartColors
	{
		public static readonly Color SignalColorNormalReal = Color.Black;
		public static readonly Color SignalColorCriticalReal = Color.Red;
		/// <summary>
		/// Simulation variants are muted: normal is mid grey (150,150,150), and critical is a
		/// darker red (150,0,0) than Color.Red.
		/// </summary>
		public static readonly Color SignalColorNormalSimulation = Color.FromArgb(150, 150, 150);
		public static readonly Color SignalColorCriticalSimulation = Color.FromArgb(150, 0, 0);
		public static readonly Color LimitLineColor = Color.Black;
		/// <summary>
		/// Fully opaque (alpha 255) pale red background.
		/// </summary>
		public static readonly Color BackgroundColorCritical = Color.FromArgb(255, 0xff, 0xdd, 0xdd);
		public static readonly Color Cursor1Color = Color.BlueViolet;
		/// <summary>
		/// Cursor1Color and Cursor2Color are the same color.
		/// </summary>
		public static readonly Color Cursor2Color = Color.BlueViolet;
		public static readonly Color Cursor3Color = Color.Black;
	}
}
