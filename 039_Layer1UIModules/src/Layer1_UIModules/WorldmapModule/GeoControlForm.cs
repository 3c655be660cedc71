using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
    /// <summary>
    /// Frameless top-most window of the map's live values (GeoControl, GeoToolTip): shows the content it is
    /// given on a LemonChiffon ground (the colour GeoControl makes transparent) without taking the focus.
    /// </summary>
    public class GeoControlForm : Form
    {
        public GeoControlForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            BackColor = Color.LemonChiffon;
            Padding = new Padding(3);
        }

        public void AddContent(Control content)
        {
            Controls.Add(content);
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }
    }
}
