/*
 * Plain holder of type, name, partner and measurement ids, exposed as public fields.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
	public class GeoControlData
	{
		public string Type;
		public string Name;
		public string Partner;
		/// <summary>
		/// Initialised here, so a new instance has an empty list rather than null.
		/// </summary>
		public List<long> MeasurementId = new List<long>();
	}
}
