/*
 * Time window and selection for a view, held as five tick values ordered by name from Left through
 * LeftLocator, CurrentLocator and RightLocator to Right. Comparison methods take an older instance
 * and report changes in view width, selection width, selection position or current marker. The
 * scroll methods shift the window and selection together and keep the marker within the selection
 * edge it could cross.
 */
using System;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
  public class LocatorInformation
  {
    public bool MouseUp;
    // Timerange in view
    public long Left  = 0;
    public long Right = 0;
    // Timerange of Selection
    public long LeftLocator = 0;
    public long RightLocator = 0;
    // Position of Locate-Marker
    public long CurrentLocator = 0;

    /// <summary>
    /// Converts OLE Automation dates with DateTime.FromOADate and stores their Ticks (100 ns
    /// units); values outside the range FromOADate accepts make it throw.
    /// </summary>
    public LocatorInformation(double left, double leftlocator, double currentlocator, double rightlocator, double right)
    {
      Left           = DateTime.FromOADate(left).Ticks;
      LeftLocator    = DateTime.FromOADate(leftlocator).Ticks;
      CurrentLocator = DateTime.FromOADate(currentlocator).Ticks;
      RightLocator   = DateTime.FromOADate(rightlocator).Ticks;
      Right          = DateTime.FromOADate(right).Ticks;
    }

    /// <summary>
    /// Takes tick values and stores them unconverted.
    /// </summary>
    public LocatorInformation(long TimeLeft, long TimeLeftLocator, long TimeCurrentLocator, long TimeRightLocator, long TimeRight)
    {
      Left = TimeLeft;
      LeftLocator = TimeLeftLocator;
      CurrentLocator = TimeCurrentLocator;
      RightLocator = TimeRightLocator;
      Right = TimeRight;
    }

    /// <summary>
    /// Copies all six fields, including MouseUp, which the other constructors leave false.
    /// </summary>
    public LocatorInformation(LocatorInformation value)
    {
      Left = value.Left;
      Right = value.Right;
      LeftLocator = value.LeftLocator;
      RightLocator = value.RightLocator;
      CurrentLocator = value.CurrentLocator;
      MouseUp = value.MouseUp;
    }

    /// <summary>
    /// Compares widths only, so a pure scroll is not reported: Left 10, Right 30 against Left 20,
    /// Right 40 gives 20 both times and returns false.
    /// </summary>
    public bool DeltaLeftRightChanged(LocatorInformation oldLocation)
    {
      if (DeltaRightLeft()!=oldLocation.DeltaRightLeft())
      {
         return true;
      }
      return false;
    }
	
    public bool DeltaLeftRightLocatorChanged(LocatorInformation oldLocation)
    {
      if (DeltaRightLeftLocator()!=oldLocation.DeltaRightLeftLocator())
      {
         return true;
      }
      return false;
    }

    public bool CurrentLocationMoved(LocatorInformation oldLocation)
    {
        if (CurrentLocator != oldLocation.CurrentLocator)
      {
         return true;
      }
      return false;
    }
	
    /// <summary>
    /// Old minus new, so a move to a later time gives a negative step: old 100, new 130 returns
    /// -30.
    /// </summary>
    public long CurrentLocatorStep(LocatorInformation oldLocation)
    {
        return (oldLocation.CurrentLocator - CurrentLocator);
    }

    /// <summary>
    /// Same result as DeltaLeftRightLocatorChanged: true only when the selection width changed.
    /// </summary>
    public bool SelectionDeltaChanged(LocatorInformation _oldLocator)
    {
      if (DeltaLeftRightLocatorChanged(_oldLocator))
      {
         return true;
      }
      return false;
    }

    /// <summary>
    /// True if either edge differs, so a width change also counts as a move.
    /// </summary>
    public bool SelectionMoved(LocatorInformation _oldLocator)
    {
      if (_oldLocator.LeftLocator != LeftLocator)
      {
        return true;
      }
      else if (_oldLocator.RightLocator != RightLocator)
      {
        return true;
      }
      return false;
    }

    public long DeltaRightLeft()
    {
      return Right - Left;
    }

    public long DeltaRightLeftLocator()
    {
      return RightLocator - LeftLocator;
    }

    /// <summary>
    /// CurrentLocator is not shifted. Only the upper clamp applies: with LeftLocator 100,
    /// RightLocator 200, CurrentLocator 190 and Delta 20, the selection becomes 80..180 and
    /// CurrentLocator drops to 180.
    /// </summary>
    public void ScrollLeft(long Delta)
    {
      Left           -= Delta;
      Right          -= Delta;
      LeftLocator    -= Delta;
      RightLocator   -= Delta;
      if (CurrentLocator > RightLocator) CurrentLocator = RightLocator;
    }

    /// <summary>
    /// Mirror of ScrollLeft. With LeftLocator 100, CurrentLocator 110 and Delta 20, LeftLocator
    /// becomes 120 and CurrentLocator is raised to 120.
    /// </summary>
    public void ScrollRight(long Delta)
    {
      Left           += Delta;
      Right          += Delta;
      LeftLocator    += Delta;
      RightLocator   += Delta;
      if (CurrentLocator < LeftLocator) CurrentLocator = LeftLocator;
    }

    /// <summary>
    /// One line per field, from left to right, each formatted by
    /// SiguardTimeConverter.DebugStringUtc.
    /// </summary>
    public string DebugString()
    {
      return "Left: " + SiguardTimeConverter.DebugStringUtc(Left) +
             "\nLeftlocator: " + SiguardTimeConverter.DebugStringUtc(LeftLocator) +
             "\nCurrentLocator: " + SiguardTimeConverter.DebugStringUtc(CurrentLocator) +
             "\nRightLocator: " + SiguardTimeConverter.DebugStringUtc(RightLocator) +
             "\nRight: " + SiguardTimeConverter.DebugStringUtc(Right) + "\n";
    }
  }
}
