/*
 * Contract for an edit view that exposes its host panel, a TransparentPanel overlay for the
 * selection rectangle and three menu items, and can enable or disable its Google Earth button.
 */
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IGeoEditView
    {
        Panel GeParentPanel { get; }
        TransparentPanel TransPanel { get;}
        ToolStripMenuItem MenuItem1 { get; }
        ToolStripMenuItem MenuItem2 { get; }
        ToolStripMenuItem MenuItem3 { get; }
        void EnableGoogleEarthButton(bool Enable);
    }
}
