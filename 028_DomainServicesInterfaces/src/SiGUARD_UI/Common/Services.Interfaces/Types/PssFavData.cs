/*
 * Default settings for the power system view and signal colors. A new PSSFavData is offline, with
 * resolution 1000, range selection 3 and three delta values. A new SignalColor starts with the
 * real-data normal and critical colors from PSSChartColors.
 */
using System.Xml.Serialization;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Constants;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
  public class PSSFavData
  {
    private bool _online = false;
    private int _resolution = 1000;
    private int _rangeSelection = 3;
    private long _deltaLeft = 0;
    /// <summary>
    /// 3 * 1000 * 1000 is evaluated as int (3,000,000); the final 1000L promotes the product to
    /// long, giving 3,000,000,000, which exceeds int.MaxValue (2,147,483,647).
    /// </summary>
    private long _deltaMiddle = 3 * 1000 * 1000 * 1000L;
    /// <summary>
    /// Same promotion gives 6,000,000,000, twice DeltaMiddle.
    /// </summary>
    private long _deltaRight = 6 * 1000 * 1000 * 1000L;

    public PSSFavData()
    {
      // These assignments write back the initialised values through the properties and change
      // nothing.
      Online = _online;
      Resolution = _resolution;
      RangeSelection = _rangeSelection;
      DeltaLeft = _deltaLeft;
      DeltaMiddle = _deltaMiddle;
      DeltaRight = _deltaRight;
    }

    public bool Online
    {
      get { return _online; }
      set { _online = value; }
    }

    public int Resolution
    {
      get { return _resolution; }
      set { _resolution = value; }
    }

    public int RangeSelection
    {
      get { return _rangeSelection; }
      set { _rangeSelection = value; }
    }

    public long DeltaLeft
    {
      get { return _deltaLeft; }
      set { _deltaLeft = value; }
    }

    public long DeltaMiddle
    {
      get { return _deltaMiddle; }
      set { _deltaMiddle = value; }
    }

    public long DeltaRight
    {
      get { return _deltaRight; }
      set { _deltaRight = value; }
    }
  }

  public class SignalColor
  {
    /// <summary>
    /// Defaults are Color.Black for normal and Color.Red for critical, the real-data entries in
    /// PSSChartColors.
    /// </summary>
    private Color _normal = PSSChartColors.SignalColorNormalReal;
    private Color _critical = PSSChartColors.SignalColorCriticalReal;

    public SignalColor()
    {
      Normal = _normal;
      Critical = _critical;
    }

    public Color Normal
    {
      get { return _normal; }
      set { _normal = value; }
    }

    public Color Critical
    {
      get { return _critical; }
      set { _critical = value; }
    }
  }
}
