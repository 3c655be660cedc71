/*
 * Settings objects that form a tree. ChartFavData holds a reference phasor and SmartPartGroups
 * keyed by int. Each group holds a MeasList of list views and columns and a DetChartView of
 * charts, diagrams and signals with axis data, plus phasor trail settings. LimitTable stands apart
 * and pairs a measurement with configured and new limits and a Control. Each class has a
 * parameterless constructor and read-write properties. Most constructors create their child
 * objects and lists, so a new instance has empty collections rather than nulls, but Signal and
 * YAxisData leave theirs unset.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
  /// <summary>
  /// Defaults to channel 0 and inactive.
  /// </summary>
  public class RefPhasorData
  {
    private long _channelId = 0;
    private bool _active = false;

    public long ChannelId
    {
      get { return _channelId; }
      set { _channelId = value; }
    }

    public bool Active
    {
      get { return _active; }
      set { _active = value; }
    }
  }

  public class Column
  {
    private string _columnName;
    private int _columnWidth;
    private int _columnIdx;

    public string Name
    {
      get { return _columnName; }
      set { _columnName = value; }
    }

    public int Index
    {
      get { return _columnIdx; }
      set { _columnIdx = value; }
    }

    public int Width
    {
      get { return _columnWidth; }
      set { _columnWidth = value; }
    }
  }

  /// <summary>
  /// Columns is created by the constructor. SortingOrder uses the Windows Forms SortOrder enum and
  /// defaults to its zero value.
  /// </summary>
  public class LView
  {
    private string _listViewName;
    private bool _listViewCollapsed;
    private SortOrder _listViewSortingOrder;
    private int _listViewSortingColumn;
    private List<Column> _columns;

    public LView()
    {
      Columns = new List<Column>();
    }

    public string ListViewName
    {
      get { return _listViewName; }
      set { _listViewName = value; }
    }

    public bool ListViewCollapsed
    {
      get { return _listViewCollapsed; }
      set { _listViewCollapsed = value; }
    }

    public SortOrder SortingOrder
    {
      get { return _listViewSortingOrder; }
      set { _listViewSortingOrder = value; }
    }

    public int SortColumn
    {
      get { return _listViewSortingColumn; }
      set { _listViewSortingColumn = value; }
    }

    public List<Column> Columns
    {
      get { return _columns; }
      set { _columns = value; }
    }
  }

  public class MeasList
  {
    /// <summary>
    /// Default width 616. The constructor assigns Width and Collapsed their own field values, so
    /// only the new ListViews list changes anything.
    /// </summary>
    private int _width = 616;
    private bool _collapsed;
    private List<LView> _listViews;

    public MeasList()
    {
      Width = _width;
      Collapsed = _collapsed;
      ListViews = new List<LView>();
    }

    public int Width
    {
      get { return _width; }
      set { _width = value; }
    }

    public bool Collapsed
    {
      get { return _collapsed; }
      set { _collapsed = value; }
    }

    public List<LView> ListViews
    {
      get { return _listViews; }
      set { _listViews = value; }
    }
  }

  /// <summary>
  /// No initialisers: AxisMode is null and Min and Max are 0 until set.
  /// </summary>
  public class YAxisData
  {
    String _axisMode;
    double _min;
    double _max;

    public YAxisData()
    {
    }

    public String AxisMode
    {
      get { return _axisMode; }
      set { _axisMode = value; }
    }

    public double Min
    {
      get { return _min; }
      set { _min = value; }
    }

    public double Max
    {
      get { return _max; }
      set { _max = value; }
    }
  }

  /// <summary>
  /// Unlike the other classes, Signal creates neither YAxis nor FormulaParameters, so both are null
  /// until assigned.
  /// </summary>
  public class Signal
  {
    long _measId;
    private YAxisData _yAxis;
    private List<ParamData> _formulaParameters;

    public Signal(){}

    public long MeasId
    {
      get
      {
        return _measId;
      }
      set
      {
        _measId = value;
      }
    }

    public YAxisData YAxis
    {
      get
      {
        return _yAxis;
      }
      set
      {
        _yAxis = value;
      }
    }

    public List<ParamData> FormulaParameters
    {
      get { return _formulaParameters; }
      set { _formulaParameters = value; }
    }
  }

  public class Diagram
  {
    private List<Signal> _signals;
    private string _legendPos;

    /// <summary>
    /// Signals starts empty; LegendPos stays null until set.
    /// </summary>
    public Diagram()
    {
      Signals = new List<Signal>();
    }

    public List<Signal> Signals
    {
      get { return _signals; }
      set { _signals = value; }
    }

    public string LegendPos
    {
      get { return _legendPos; }
      set { _legendPos = value; }
    }
  }

  public class Chart
  {
    private string _chartPanelType;
    private List<Diagram> _diagrams;

    /// <summary>
    /// Diagrams starts empty; ChartPanelType stays null until set.
    /// </summary>
    public Chart()
    {
      Diagrams = new List<Diagram>();
    }

    public string ChartPanelType
    {
      get { return _chartPanelType; }
      set { _chartPanelType = value; }
    }

    public List<Diagram> Diagrams
    {
      get { return _diagrams; }
      set { _diagrams = value; }
    }
  }

  public class DetChartView
  {
    private int _scrollBarYPos;
    private int _chartHeight = 300;
    private PhasorTrailData _phasorTrail = new PhasorTrailData();
    List<Chart> _charts;

    /// <summary>
    /// Defaults are scroll position 0, chart height 300 and a new PhasorTrailData. Only the Charts
    /// list is new here; the other assignments write back the initialised field values.
    /// </summary>
    public DetChartView()
    {
      ScrollBarYPos = _scrollBarYPos;
      ChartHeight = _chartHeight;
      PhasorTrail = _phasorTrail;
      Charts = new List<Chart>();
    }

    public int ScrollBarYPos
    {
      get { return _scrollBarYPos; }
      set { _scrollBarYPos = value; }
    }

    public int ChartHeight
    {
      get { return _chartHeight; }
      set { _chartHeight = value; }
    }

    public PhasorTrailData PhasorTrail
    {
      get { return _phasorTrail; }
      set { _phasorTrail = value; }
    }

    public List<Chart> Charts
    {
      get { return _charts; }
      set { _charts = value; }
    }
  }

  public class SmartPartGroup
  {
    private int _id;
    private string _name;
    private MeasList _measurementList;
    private DetChartView _detailedChartView;

    /// <summary>
    /// Defaults are id 0, an empty name and a fresh MeasList and DetChartView.
    /// </summary>
    public SmartPartGroup()
    {
      Id = 0;
      Name = "";
      MeasurementList = new MeasList();
      DetailedChartView = new DetChartView();
    }

    public int Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    public MeasList MeasurementList
    {
      get { return _measurementList; }
      set { _measurementList = value; }
    }

    public DetChartView DetailedChartView
    {
      get { return _detailedChartView; }
      set { _detailedChartView = value; }
    }
  }

  public class ChartFavData
  {
    /// <summary>
    /// Keys are ints chosen by the code that fills the dictionary; nothing here ties them to
    /// SmartPartGroup.Id.
    /// </summary>
    Dictionary<int,SmartPartGroup> _smartPartGroupList;
    RefPhasorData _refPhasorData;

    /// <summary>
    /// Starts with a new RefPhasorData and an empty dictionary of groups.
    /// </summary>
    public ChartFavData()
    {
      this.RefPhasorData = new RefPhasorData();
      SmartPartGroupList = new Dictionary<int, SmartPartGroup>();
    }

    public RefPhasorData RefPhasorData
    {
      get { return _refPhasorData; }
      set { _refPhasorData = value; }
    }

    public Dictionary<int, SmartPartGroup> SmartPartGroupList
    {
      get { return _smartPartGroupList; }
      set { _smartPartGroupList = value; }
    }
  }


  public class LimitTable
  {
    private long _measId;
    private string _measName;
    private string _measType;
    private string _measUnit;
    Control _limitView;
    List<LimitData> _configLimits;
    List<LimitData> _newLimits;

    public long MeasId
    {
      get { return _measId; }
      set { _measId = value; }
    }

    public string MeasName
    {
      get { return _measName; }
      set { _measName = value; }
    }

    public string MeasType
    {
      get { return _measType; }
      set { _measType = value; }
    }

    public string MeasUnit
    {
      get { return _measUnit; }
      set { _measUnit = value; }
    }

    public Control LimitView
    {
      get { return _limitView; }
      set { _limitView = value; }
    }

    public List<LimitData> ConfigLimits
    {
      get { return _configLimits; }
      set { _configLimits = value; }
    }

    public List<LimitData> NewLimits
    {
      get { return _newLimits; }
      set { _newLimits = value; }
    }

    /// <summary>
    /// Every property is filled: id 0, empty strings, a new Control and two separate empty lists,
    /// so ConfigLimits and NewLimits never share a list by default.
    /// </summary>
    public LimitTable()
    {
      _measId = 0;
      _measName = "";
      _measType = "";
      _measUnit = "";
      _limitView = new Control();
      _configLimits = new List<LimitData>();
      _newLimits = new List<LimitData>();
    }
  }
  
  public class PhasorTrailData
  {
    private string _workspaceName;
    private bool _enabled;
    private short _seconds;
    private short _numTrailDots;

    public string WorkspaceName
    {
      get
      {
        return _workspaceName;
      }
      set
      {
        _workspaceName = value;
      }
    }
    public bool Enabled
    {
      get
      {
        return _enabled;
      }
      set
      {
        _enabled = value;
      }
    }
    public short Seconds
    {
      get
      {
        return _seconds;
      }
      set
      {
        _seconds = value;
      }
    }
    public short NumberOfTrailDots
    {
      get
      {
        return _numTrailDots;
      }
      set
      {
        _numTrailDots = value;
      }
    }

    /// <summary>
    /// WorkspaceName is not set and stays null.
    /// </summary>
    public PhasorTrailData()
    {
      //default values
      _enabled = true;
      _seconds = 2;
      _numTrailDots = 6;
    }
  }
}
