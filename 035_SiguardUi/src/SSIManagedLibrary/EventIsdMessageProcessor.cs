/*
 * Extracts island-detection zones from an event container. Each ISD event with one of the four
 * split or transition incidences has its message parsed into zones, tagged with the quality that
 * matches the incidence, and all zones go into one flat list. Other events are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.SSIManagedLibrary
{
	public class EventIsdMessageProcessor
	{
		public List<IsdZoneData> ProcessEvents(IxEventDataContainer container)
		{
			List<IsdZoneData> returnValue = new List<IsdZoneData>();
			// A null container gives an empty list rather than an exception.
			if (container != null)
			{
				foreach (KeyValuePair<Int64, List<IxEventData>> keyValuePair in container.Events())
				{
					foreach (IxEventData eventData in keyValuePair.Value)
					{
						if (eventData.ElementType == eEventElement.eISD)
						{
							if (eventData.Incidence == eEventIncidence.eISD ||
								eventData.Incidence == eEventIncidence.eISDError ||
								eventData.Incidence == eEventIncidence.eISDStopOnError)
							{
								// no island data here
								continue;
							}
							if (eventData.Incidence == eEventIncidence.eISDActualNetworkSplit)
							{
								List<IsdZoneData> lstSplit = ParseMessage(eventData.Message, eIsdQuality.eSplit);
								returnValue.AddRange(lstSplit);
							}
							if (eventData.Incidence == eEventIncidence.eISDPotentialNetworkSplit)
							{
								List<IsdZoneData> lstPotentialSplit = ParseMessage(eventData.Message, eIsdQuality.ePotentialSplit);
								returnValue.AddRange(lstPotentialSplit);
							}
							if (eventData.Incidence == eEventIncidence.eISDPotentialNetworkSubsplit)
							{
								List<IsdZoneData> lstPotentialSubSplit = ParseMessage(eventData.Message, eIsdQuality.ePotentialSubSplit);
								returnValue.AddRange(lstPotentialSubSplit);
							}
							if (eventData.Incidence == eEventIncidence.eISDPotentialNetworkTransition)
							{
								List<IsdZoneData> lstTransitions = ParseMessage(eventData.Message, eIsdQuality.eTransitions);
								returnValue.AddRange(lstTransitions);
							}
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Splits the message on the case-sensitive marker ZONE. Each piece that contains 'id' in
		/// any case becomes a zone numbered from 0 in order, so pieces without 'id' neither become
		/// zones nor use up a number.
		/// </summary>
		private List<IsdZoneData> ParseMessage(string Message, eIsdQuality Quality)
		{
			List<IsdZoneData> returnValue = new List<IsdZoneData>();
			string[] zones = Message.Split(new string[] {"ZONE"}, StringSplitOptions.None);
			int zoneIndex = 0;
			foreach (string zone in zones)
			{
				List<Int64> lstChannelId = new List<Int64>();
				if (zone.ToLower().Contains("id"))
				{
					string [] othersz = zone.ToLower().Split(new string[]{"id"}, StringSplitOptions.None);
					foreach (string channelId in othersz)
					{
						// Pieces equal to the first piece, which holds the text before the first
						// 'id', are skipped.
						if (channelId == othersz[0])
						{
							continue;
						}

						Int64 newId = -1;
						// Drops the first character after 'id' and parses the rest. For example, '
						// id=5 id=7' splits into ' ', '=5 ' and '=7', giving ids 5 and 7 because
						// TryParse allows trailing spaces. Pieces that do not parse are left out.
						if (Int64.TryParse(channelId.Substring(1), out newId))
						{
							lstChannelId.Add(newId);
						}
					}

					IsdZoneData zoneData = new IsdZoneData(zoneIndex, Quality, lstChannelId);
					returnValue.Add(zoneData);
					zoneIndex++;
				}
			}
			return returnValue;
		}
	}
}
