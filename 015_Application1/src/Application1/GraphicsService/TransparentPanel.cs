/*
 * Overlays a transparent, topmost panel on its parent and paints selection and zoom-area feedback
 * on it. Clicks passed to SetCoordinatesOfRectangle fill a first corner and then a second corner.
 * OnPaint draws crosshair lines through the first corner and the two far edges from the second,
 * and GetZoomFactor and GetCenter read the same corners. ShowSelection and SetSelection drive a
 * separate normalized rectangle. RubberRectangle draws an XOR frame on screen, and its flag stops
 * the corner drawing; Reset clears the corners so the next click starts a new rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class TransparentPanel : Panel
    {
        /// <summary>
        /// When true and the panel is visible, OnPaint outlines m_Rect with m_pen.
        /// </summary>
        private bool m_bSelection = false;
        /// <summary>
        /// Set by RubberRectangle or SetXRubberband; while it is true, OnPaint returns before
        /// drawing any corner lines.
        /// </summary>
        private bool XRubberRectangle;

        private Rectangle m_Rect = new Rectangle();
        private Pen m_pen = Pens.AntiqueWhite;

        /// <summary>
        /// -1 marks a corner that has not been set yet; Reset puts all four corner values and the
        /// last-drawn position back to -1.
        /// </summary>
        private int FirstCorner_x = -1;
        private int SecondCorner_x = -1;

        private int FirstCorner_y = -1;
        private int SecondCorner_y = -1;

        /// <summary>
        /// Second-corner position at the time its edges were last drawn; OnPaint uses it to skip
        /// small moves and to paint over the old edges.
        /// </summary>
        private int x_last = -1;
        private int y_last = -1;

        private Pen _drawingPen;
        private Pen _transparentPen;

        public TransparentPanel()
        {
            // Guide lines are drawn in the system window colour.
            _drawingPen = new Pen(SystemColors.Window);

        }

        public void ShowSelection(bool selection)
        {
            m_bSelection = selection;
            InvalidateEx();
        }

        public void SetSelection(Point p1, Point p2)
        {
            // Normalize the Rectangle to avoid -ve width/height
            m_Rect.X = Math.Min(p1.X, p2.X);
            m_Rect.Y = Math.Min(p1.Y, p2.Y);
            // Example: p1 (50,80) and p2 (20,100) give X 20, Y 80, Width 30, Height 20.
            m_Rect.Width = Math.Abs(p1.X - p2.X);
            m_Rect.Height = Math.Abs(p1.Y - p2.Y);
            InvalidateEx();
        }

        protected void InvalidateEx()
        {
            if (Parent == null)
                return;
            // Invalidates the parent over this panel's bounds, children included, so the content
            // beneath repaints and shows through; with no parent, nothing is invalidated.
            Rectangle rc = new Rectangle(Location, Size);
            Parent.Invalidate(rc, true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; //WS_EX_TRANSPARENT
                cp.ExStyle |= 8; // WS_EX_TOPMOST
                return cp;
            }
        }

        /// <summary>
        /// Paints no background of its own, so the transparent window style lets the controls below
        /// show; only under Unix are visible siblings rendered into bitmaps.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // mono's X11 windows ignore WS_EX_TRANSPARENT: the map lying beneath is drawn here
            if (Environment.OSVersion.Platform == PlatformID.Unix && Parent != null)
                foreach (Control beneath in Parent.Controls)
                    if (beneath != this && beneath.Visible && beneath.Width > 0 && beneath.Height > 0)
                        using (Bitmap image = new Bitmap(beneath.Width, beneath.Height))
                        {
                            beneath.DrawToBitmap(image, new Rectangle(0, 0, image.Width, image.Height));
                            // Siblings are drawn at their offset from this panel: a sibling at
                            // Left 10 under a panel at Left 4 lands at x 6.
                            e.Graphics.DrawImage(image, beneath.Left - Left, beneath.Top - Top);
                        }
            return;
        }

        public void GetCenter(out double c1, out double c2)
        {
            // The integer sum is halved before it becomes a double, so corners at x 100 and 201
            // give 150; with no corners set, both results are -1.
            c1 = (FirstCorner_x + SecondCorner_x) / 2;
            c2 = (FirstCorner_y + SecondCorner_y) / 2;            
        }

        public double GetZoomFactor()
        {
            // Returns 1 while either x corner is unset, or while the rectangle is under 10 pixels
            // wide or high.
            if (FirstCorner_x == -1)
                return 1;
            if (SecondCorner_x == -1)
                return 1;
            if (Math.Abs(FirstCorner_x - SecondCorner_x) < 10)
                return 1;
            if (Math.Abs(SecondCorner_y - FirstCorner_y) < 10)
                return 1;


            double deltaX = Math.Abs(SecondCorner_x - FirstCorner_x);
            double deltaY = Math.Abs(SecondCorner_y - FirstCorner_y);
            if (deltaX == 0)
                return 1;
            if (deltaY == 0)
                return 1;

            // Larger side ratio to the panel: on an 800x600 panel, a 400x150 rectangle gives
            // max(0.5, 0.25) = 0.5.
            return Math.Max(deltaX / Width, deltaY / Height);
        }

        public void Reset()
        {
            FirstCorner_x = -1;
            SecondCorner_x = -1;
            FirstCorner_y = -1;
            SecondCorner_y = -1;

            x_last = -1;
            y_last = -1;

        }

        public void SetCoordinatesOfRectangle(int x, int y)
        {
            // The first call after Reset fills the first corner, and every later call overwrites
            // only the second corner.
            if (FirstCorner_x == -1 && SecondCorner_x == -1)
            {
                FirstCorner_x = x;
                FirstCorner_y = y;
            }
            else
            {
                SecondCorner_x = x;
                SecondCorner_y = y;
            }
            this.Invalidate();
        }

        // vorher Code mit GDI+ waren nicht alle Farben vorhanden
        // die die Applikation verwendet, jetzt wird Win32 verwendet
        // da alle Farben dort vorhanden sind.
        public void RubberRectangle(int X1, int Y1, int X2, int Y2)
        {
            // Stops the corner drawing in OnPaint. DrawReversibleFrame inverts pixels in screen
            // coordinates, so drawing the same frame again removes it; the corners are normalized
            // with Min/Max first.
            XRubberRectangle = true;

            // the XOR rectangle drawn by the framework (gdi32's raster operations are Windows-only)
            ControlPaint.DrawReversibleFrame(RectangleToScreen(Rectangle.FromLTRB(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Max(X1, X2), Math.Max(Y1, Y2))), Color.Black, FrameStyle.Dashed);

        }

        public void SetXRubberband(bool yn)
        {
            XRubberRectangle = yn;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // m_Rect must be Normalized (using this class)
            if (Visible && m_bSelection)
            {
                // draw selection rectangle
                e.Graphics.DrawRectangle(m_pen, m_Rect);
            }

            // Each paint makes the panel visible again, and BringToFront at the end keeps it above
            // its siblings.
            Visible = true;
            base.OnPaint(e);

            if (XRubberRectangle)
                return;

            if (FirstCorner_x != -1)
            {
                // A full-width horizontal line and a full-height vertical line cross at the first
                // corner.
                e.Graphics.DrawLine(_drawingPen, new Point(0, FirstCorner_y), new Point(Width, FirstCorner_y));
                e.Graphics.DrawLine(_drawingPen, new Point(FirstCorner_x, 0), new Point(FirstCorner_x, Height));
            }

            bool yn=false;
            // The edges are redrawn on the first paint after the second corner is set, or once it
            // has moved more than 20 pixels in x or y. Example: from last (300,200), a corner at
            // (310,215) is skipped and (325,200) is redrawn.
            if (SecondCorner_x != -1)
            {
                if (x_last != -1)
                {
                    if ( Math.Abs(x_last - SecondCorner_x) > 20 ) 
                        yn = true;
                    else if ( Math.Abs(y_last - SecondCorner_y) > 20)
                        yn= true;
                }
                else
                    yn = true;

                if (yn)
                {
                    // One edge runs along the second corner's y and one along its x, each reaching
                    // back to the first corner's coordinate.
                    e.Graphics.DrawLine(_drawingPen, new Point(FirstCorner_x, SecondCorner_y), new Point(SecondCorner_x, SecondCorner_y));
                    e.Graphics.DrawLine(_drawingPen, new Point(SecondCorner_x, SecondCorner_y), new Point(SecondCorner_x, FirstCorner_y));
                    if (x_last != -1)
                    {
                        // Verwendung transparent pen um die alte Zeichenflaeche (nur Rand) wegzubekommen
                        // nicht ganz gluecklich, aber alles andere tut's auch nicht
                        _transparentPen = new Pen(BackColor, 10);
                        // The previous edges are overpainted with a 10-pixel BackColor pen, and
                        // then the current corner is stored as last drawn.
                        e.Graphics.DrawLine(_transparentPen, new Point(FirstCorner_x, y_last), new Point(x_last, y_last));
                        e.Graphics.DrawLine(_transparentPen, new Point(x_last, y_last), new Point(x_last, FirstCorner_y));
                    }

                    x_last = SecondCorner_x;
                    y_last = SecondCorner_y;
                }
            }

            BringToFront();
        }
    }
}
