using System.Collections.Generic;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library.UI
{
    /// <summary>
    /// Window smart part info that also says whether the window shows its icon, stays on top,
    /// and sets further window properties by name (Keys, e.g. "StartPosition").
    /// </summary>
    public class WindowSmartPartInfo : Microsoft.Practices.CompositeUI.WinForms.WindowSmartPartInfo
    {
        private readonly Dictionary<string, object> _keys = new Dictionary<string, object>();
        private bool _showIcon = true;
        private bool _showOnTop;

        public Dictionary<string, object> Keys
        {
            get { return _keys; }
        }

        public bool IconShown
        {
            get { return _showIcon; }
        }

        public bool OnTop
        {
            get { return _showOnTop; }
        }

        public void ShowIcon(bool show)
        {
            _showIcon = show;
        }

        public void ShowOnTop(bool onTop)
        {
            _showOnTop = onTop;
        }
    }
}
