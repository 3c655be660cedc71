/*
 * Result holder for a nose curve calculation: operational power and voltage as AnalogChannelData,
 * and a two-column array of value pairs. Fields start as new objects and a 100-row array, the same
 * count as ChartPoints.NumberOfNoseCurvePairs. A setter can replace the array with one of any
 * size.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
 public class NoseCurveData
 {
  public AnalogChannelData OperationalPower
  {
   get
   {
    return _powerOp;
   }
   set
   {
    _powerOp = value;
   }
  }

  public AnalogChannelData OperationalVoltage
  {
   get
   {
    return _voltageOp;
   }
   set
   {
    _voltageOp = value;
   }
  }

  public double[,] CurveValuePairs
  {
   get
   {
    return _curveValuePairs;
   }
   set
   {
    _curveValuePairs = value;
   }
  }

  private AnalogChannelData _powerOp = new AnalogChannelData();
  private AnalogChannelData _voltageOp = new AnalogChannelData();
  private double[,] _curveValuePairs = new double[100, 2];
 }
}
