/*
 * Read-only record of one island-detection zone: its index, quality and channel ids.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class IsdZoneData : IxIsdZoneData
	{
		private Int64 _ZoneId;
		private eIsdQuality _Quality;
		private List<Int64> _ChannelIds = new List<Int64>();

		public IsdZoneData(Int64 ZoneId, eIsdQuality quality, List<Int64> ChannelIds)
		{
			_ZoneId = ZoneId;
			_Quality = quality;
			// Copies the ids into its own list, so later changes to the caller's list do not
			// affect the zone.
			_ChannelIds.AddRange(ChannelIds);
		}

		public Int64 ZoneId
		{
			get { return _ZoneId; }
		}
		public eIsdQuality Quality
		{
			get { return _Quality; }
		}
		public IEnumerable<Int64> Channels
		{
			get { return _ChannelIds; }
		}
	}
}
