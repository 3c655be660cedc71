/*
 * Contract for the map editing view. It exposes a parent panel, the transparent panel and three
 * menu items, plus handlers for the navigate, select, drag and zoom buttons. It also offers
 * methods whose signatures match TransparentPanel's rectangle, zoom-factor and center methods,
 * along with a point transformation and a hit-mode switch.
 */
using System.Windows.Forms;
using System.Drawing;
namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IGeoEditView
    {
        Panel GeParentPanel { get; }
        TransparentPanel TransPanel { get; }
        ToolStripMenuItem MenuItem1 { get; }
        ToolStripMenuItem MenuItem2 { get; }
        ToolStripMenuItem MenuItem3 { get; }
        void EnableGoogleEarthButton(bool Enable);
        void EnableAllGoogleButtons(bool Enable);
        void OnGeoBtnNavigate();
        void OnGeoButtonSelect();
        void OnGeoButtonDragDrop();
        void OnGeoZoomArea();
        void OnGeoZoomIn();
        void OnGeoZoomOut();
        void SetCoordinatesOfRectangle(int x, int y);
        void RubberRectangle(int X1, int Y1, int X2, int Y2);
        Point PointTransformation(int x, int y);
        void HitMode(bool cross);
        double GetZoomFactor();
        void GetCenter(out double c1, out double c2);
    }
}
