// Stand-in for SCSFContrib's smart part info for docking workspaces
// (SCSFContrib.CompositeUI.WinForms.SmartPartInfos): where a smart part docks.
using Microsoft.Practices.CompositeUI.SmartParts;

namespace SCSFContrib.CompositeUI.WinForms.SmartPartInfos
{
    public enum DockingType { Fill, Top, Bottom, Left, Right, Float }

    public class DockPanelSmartPartInfo : SmartPartInfo
    {
        public DockingType DockingType { get; set; }
    }
}
