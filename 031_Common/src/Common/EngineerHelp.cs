using System;
using System.Globalization; // CultureInfo

namespace Siemens.Energy.Siguard.Engineer.Common.Library
{
	public class EngineerHelp
	{
		public static string HelpFileName 
		{
			get 
			{
				// For example Siguard_de.chm under a German culture, otherwise Siguard_en.chm.
				return "Siguard_" + language() + ".chm";
			}
		}
		
		public static string HelpChapter 
		{
			get 
			{
				return "1080";
			}
		}

		public static string DefaultHelpFileName 
		{
			get 
			{
				return "Siguard_en.chm";
			}
		}


		/// <summary>
		/// fetch current String and return current langueage support by help files
		/// </summary>
		/// <returns>language string of 2 in length</returns>
		private static string language()
		{
			// Only the two-letter prefix counts, so de-DE and de-AT both map to de; every other
			// language falls back to English.
			switch ( CultureInfo.CurrentCulture.ToString().Substring (0, 2) )
			{
				case "de":
					return "de";
				case "en":
					return "en";
				default:
					return "en";
			}
		}
	}
}
