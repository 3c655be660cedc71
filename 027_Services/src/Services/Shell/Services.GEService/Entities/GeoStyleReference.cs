/*
 * Holds channel, event, value type and style fields as public data, with a helper that parses a
 * value type name.
 */
using System;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class GeoStyleReference
    {
		public long ChannelId;
		public long EventId;
		public eChannelSubValueType ValueType;
		public string StyleName;
		public string StyleId;
		public IxGeoItemStyle Style;
		public eChannelSubValueType ConvertToValueType(string ValueTypeString)
		{
			eChannelSubValueType retval = eChannelSubValueType.Value;
			// The input is lower-cased, so "Quality" gives Quality; any other text falls back to
			// Value.
			switch(ValueTypeString.ToLower())
			{
				case("quality"):
					retval = eChannelSubValueType.Quality;
					break;
				case("value"):
					retval = eChannelSubValueType.Value;
					break;
				default:
					break;
			}
			return retval;
		}
    }
}
