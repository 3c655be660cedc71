/*
 * Holds the event texts of a project: a fixed table of cMaxIncidence (1000) SIncidence entries,
 * each with key, element type, text and addition, plus the strings used for appearing and
 * disappearing transitions. The constructor fills every slot and sets NoIncidenceKeys to -1 before
 * any key is stored. Clone copies the scalar fields into a new Events.
 */
using System;

namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
	public class Events : ICloneable
	{
		#region constructor

		public Events ()
		{
			// Initialize all values
			NoIncidenceKeys = -1;

			Incidence = new SIncidence[ cMaxIncidence];

			for( short i = 0; i < cMaxIncidence; i++)
			{
				Incidence[ i] = new SIncidence();
			}

			TransitionAppearing  ="appearing";
			TransitionDisappearing = "disappearing";

		}
		#endregion

		#region public member data

		public string TransitionAppearing = "";

		public string TransitionDisappearing = "";

		public short NoIncidenceKeys = -1;

		public struct SIncidence
		{
			public string Key;
			public string ElementType;
			public string Text;
			public string Addition;
		}

		public SIncidence[] Incidence = new SIncidence[ cMaxIncidence];

		#endregion

		#region const, available for several objects
		public const short cMaxIncidence = 1000;
		#endregion

		#region public methodes
		/// <summary>
		/// Produces a clone of this Events object. Will not produce a deep
		/// clone; the Incidence array is shared.
		/// </summary>
		/// <returns>a clone</returns>
		public Object Clone()
		{

			Events    u = new Events();
			
			u.NoIncidenceKeys =                       NoIncidenceKeys;
			u.TransitionAppearing=                    TransitionAppearing;
			u.TransitionDisappearing=                 TransitionDisappearing;
			// The array allocated by new Events() above is dropped here, so an edit to an entry
			// through either object shows in both.
			u.Incidence=                              Incidence;

			return u;
		}
		#endregion

	}
}
