using System.IO;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Interface
{
    /// <summary>
    /// The help file the views' help providers open.
    /// </summary>
    public static class HelpProviderHelper
    {
        public static readonly string HelpNamespace = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "SiguardUI.chm");
    }
}
