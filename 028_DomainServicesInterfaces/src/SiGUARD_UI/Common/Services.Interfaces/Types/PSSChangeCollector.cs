/*
 * Collects flags for the kinds of change between updates. ChangesOccured is true if any flag is
 * set, and Reset clears all of them. The constructor sets every flag except HasSelectionMoved, so
 * a new instance reports changes until Reset is called.
 */
namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces.Types
{
  public class PSSChangeCollector
  {
    public  bool HasOnlineModeChanged;
    public bool HasDataChanged;
    public bool HasRangeChanged;
    public  bool HasRangeSelectorChanged;
    public  bool HasSelectionChanged;
    public  bool HasSelectionMoved;
    public bool HasCurrentTimeChanged;
    public  bool HasLimitChanged;
    public bool HasPlayingChanged;

    public PSSChangeCollector()
    {
      // HasSelectionMoved is left out of this chain and so starts false.
      HasOnlineModeChanged = HasDataChanged =  HasRangeChanged = HasRangeSelectorChanged = HasSelectionChanged = HasCurrentTimeChanged = HasLimitChanged = HasPlayingChanged=true;
    }

    public bool ChangesOccured()
    {
      return ( HasOnlineModeChanged || HasDataChanged ||  HasRangeChanged || HasRangeSelectorChanged 
              || HasSelectionChanged || HasSelectionMoved
              || HasCurrentTimeChanged || HasLimitChanged || HasPlayingChanged);
    }

    public void Reset()
    {
     HasOnlineModeChanged = HasDataChanged =  HasRangeChanged = HasRangeSelectorChanged = HasSelectionMoved = HasSelectionChanged=HasCurrentTimeChanged=HasLimitChanged=HasPlayingChanged=false;
    }
  }
}
