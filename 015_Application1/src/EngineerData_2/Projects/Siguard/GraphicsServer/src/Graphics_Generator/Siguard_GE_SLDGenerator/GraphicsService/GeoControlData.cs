/*
 * Mutable holder for a control's type, name, partner and measurement ids.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
  public class GeoControlData
  {
    public string Type;
    public string Name;
    public string Partner;
    /// <summary>
    /// Starts null; assign a list before adding ids.
    /// </summary>
    public List<long> MeasurementId = null;

  }
}
