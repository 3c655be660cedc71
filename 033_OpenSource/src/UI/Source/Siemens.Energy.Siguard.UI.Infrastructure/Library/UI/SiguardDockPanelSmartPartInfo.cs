using SCSFContrib.CompositeUI.WinForms.SmartPartInfos;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library.UI
{
    /// <summary>
    /// Where a smart part docks in the dock workspace.
    /// </summary>
    public enum eSiguardDocType
    {
        Bottom,
        Document,
        Middle
    }

    /// <summary>
    /// The kind of a smart part in the dock workspace.
    /// </summary>
    public enum eSiguardSmartPartType
    {
        ApplicationWindow,
        EventList,
        Normal
    }

    /// <summary>
    /// Smart part info of the dock workspace: the docking place and the size when floating.
    /// </summary>
    public class SiguardDockPanelSmartPartInfo : DockPanelSmartPartInfo
    {
        private eSiguardDocType _siguardDockType = eSiguardDocType.Document;
        private eSiguardSmartPartType _smartPartType = eSiguardSmartPartType.Normal;

        public eSiguardDocType SiguardDockType
        {
            get { return _siguardDockType; }
            set { _siguardDockType = value; }
        }

        public eSiguardSmartPartType SmartPartType
        {
            get { return _smartPartType; }
            set { _smartPartType = value; }
        }

        public bool FloatCanMaximize { get; set; }

        public bool FloatCanMinmize { get; set; }

        public int FloatWidth { get; set; }

        public int FloatHeight { get; set; }
    }
}
