using System.Drawing; // Color

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{
	/// <summary>
	///   Common BackGround Colors
	/// </summary>
	public class EColors
	{
		public EColors()
		{
		}

        /// <summary>
        /// Opaque light red background for fields in error; FromArgb with three values sets alpha
        /// to 255.
        /// </summary>
        public static Color error = Color.FromArgb(255, 193, 207);
	}
}
