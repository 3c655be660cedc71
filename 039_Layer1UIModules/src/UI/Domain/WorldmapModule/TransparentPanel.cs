/*
 * Overlay panel on which the user drags a selection rectangle, and which then reports the
 * rectangle's center and a zoom factor. Mouse down stores the first corner. Each drag move erases
 * the previous reversible frame, draws a new one and updates the second corner. Mouse up ends the
 * drag but keeps the corners, which use -1 to mean unset.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Siemens.Energy.Siguard.UI.Domain.WorldmapModule.RubberbandRects;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
   public class TransparentPanel : Panel
   {
      private bool m_bSelection = false;
      private bool mouseDown;
      private bool mouseMoving;
      private bool haveRect;
      private Rectangle m_Rect;
      private Pen m_pen = Pens.AntiqueWhite;
      private int firstCornerX = -1;
      private int secondCornerX = -1;
      private int firstCornerY = -1;
      private int secondCornerY = -1;
      private int xLast = -1;
      private int yLast = -1;
      private int _zoomX = -1;
      private int _zoomY = -1;

      public TransparentPanel() : base()
      {
      }

      public void ShowSelection(bool selection)
      {
         m_bSelection = selection;
         if (selection)
         {
            BringToFront();
         }
         else
         {
            // Turning selection off draws the stored rectangle once more, which erases the frame
            // still on screen.
            if (this.secondCornerX != -1)
            {
               RubberRectangle(this.firstCornerX, firstCornerY, secondCornerX, secondCornerY);
            }
         }
      }

      /// <summary>
      /// For example, p1 (50,80) and p2 (20,10) give X 20, Y 10, width 30 and height 70.
      /// </summary>
      public void SetSelection(Point p1, Point p2)
      {
          m_Rect.X = Math.Min(p1.X, p2.X);
          m_Rect.Y = Math.Min(p1.Y, p2.Y);
          m_Rect.Width = Math.Abs(p1.X - p2.X);
          m_Rect.Height = Math.Abs(p1.Y - p2.Y);
      }

      protected void InvalidateEx()
      {
         Control Parent = this.Parent;
      }

      protected override CreateParams CreateParams
      {
         get
         {
            // Adds two extended window style flags before the window handle is created.
            CreateParams p = base.CreateParams;
            p.ExStyle |= 0x20;
            p.ExStyle |= 0x8;
            return p;
         }
      }

      /// <summary>
      /// The base method is not called, so no background is filled. A sibling at Left 0 under a
      /// panel at Left 100 is drawn at x -100.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      {
         // mono's X11 windows ignore WS_EX_TRANSPARENT: show the map lying beneath
         if (Parent != null && Environment.OSVersion.Platform == PlatformID.Unix)
            foreach (Control beneath in Parent.Controls)
               if (beneath != this && beneath.Visible && beneath.Bounds.IntersectsWith(Bounds))
                  DrawBeneath(beneath, e.Graphics, beneath.Left - Left, beneath.Top - Top);
      }

      private static void DrawBeneath(Control control, Graphics g, int x, int y)
      {
         // The size is kept at least 1 by 1, because a Bitmap cannot have a zero dimension.
         using (Bitmap image = new Bitmap(Math.Max(1, control.Width), Math.Max(1, control.Height)))
         {
            control.DrawToBitmap(image, new Rectangle(0, 0, image.Width, image.Height));
            g.DrawImage(image, x, y);
         }
         // Recurses into visible children, adding each child's position to the offset.
         foreach (Control child in control.Controls)
            if (child.Visible)
               DrawBeneath(child, g, x + child.Left, y + child.Top);
      }

      /// <summary>
      /// Left empty because RubberRectangle draws the frame directly on screen, outside the paint
      /// cycle.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
      }

      public void GetCenter(out double c1, out double c2)
      {
         // The sum is halved in integer arithmetic before it becomes a double, so corners 3 and 8
         // give 5.
         c1 = (this.firstCornerX + this.secondCornerX)/ 2;
         c2 = (this.firstCornerY + this.secondCornerY) / 2;
      }
   

      /// <summary>
      /// Returns 1 if a corner is unset or the drag spans fewer than 10 pixels on either axis.
      /// Otherwise it returns the larger ratio of selection size to panel size: a 200 by 150 drag
      /// on an 800 by 600 panel gives 0.25.
      /// </summary>
      public double GetZoomFactor()
      {
         if (this.firstCornerX == -1)
         {
            return 1;
         }
         if (this.secondCornerX == -1)
         {
            return 1;
         }
         if (Math.Abs(this.firstCornerX - this.secondCornerX) < 10)
         {
            return 1;
         }
         if (Math.Abs(this.secondCornerY - this.firstCornerY) < 10)
         {
            return 1;
         }
         double ZoomX = Math.Abs(this.secondCornerX - this.firstCornerX);
         double ZoomY = Math.Abs(this.secondCornerY - this.firstCornerY);

         if (ZoomX == 0)
         {
            return 1;
         }
         if (ZoomY == 0)
         {
            return 1;
         }
         return Math.Max(ZoomX/this.Width,ZoomY/this.Height);
      }

      /// <summary>
      /// reset all the values
      /// </summary>
      public void Reset()
      {
         this.firstCornerX = -1;
         this.secondCornerX = -1;
         this.firstCornerY = -1;
         this.secondCornerY = -1;
         this.xLast = -1;
         this.yLast = -1;
         this._zoomX = -1;
         this._zoomY = -1;
      }

      /// <summary>
      /// Set the coordinates of the rectangle
      /// </summary>
      /// <param name="x"></param>
      /// <param name="y"></param>
      public void SetCoordinatesOfRectangle(int x, int y)
      {
         // The first call fills the first corner; every later call overwrites only the second
         // corner until Reset.
         if (this.firstCornerX == -1 && this.secondCornerX == -1)
         {
            this.firstCornerX = x;
            this.firstCornerY = y;
         }
         else
         {
            this.secondCornerX = x;
            this.secondCornerY = y;
         }
          this.Invalidate();
      }
      protected override void OnMouseMove(MouseEventArgs e)
      {
          if (Visible)
          {
              if (m_bSelection)
              {
                  if (mouseDown)
                  {
                      // Drawing the previous frame again erases it. On the first move there is
                      // nothing on screen to erase yet.
                      if (mouseMoving)
                      {
                          RubberRectangle(this.firstCornerX, this.firstCornerY, this.secondCornerX, this.secondCornerY);
                      }
                      RubberRectangle(this.firstCornerX, this.firstCornerY, e.X, e.Y);
                      mouseMoving = true;
                      if (this.firstCornerX != -1)
                      {
                          this.secondCornerX = e.X;
                          this.secondCornerY = e.Y;
                          SetCoordinatesOfRectangle(e.X, e.Y);
                      }
                  }
              }
          }
         base.OnMouseMove(e);
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
         // The corners stay set, so GetCenter and GetZoomFactor still see the finished selection.
         this.mouseDown = false;
         this.mouseMoving = false;
         base.OnMouseUp(e);
      }

      protected override void OnMouseDown(MouseEventArgs e)
      {
          // Clears the previous corners so that each press starts a new selection.
          this.Reset();
         mouseDown = true;
         this.firstCornerX = e.X;
         this.firstCornerY = e.Y;
         mouseMoving = false;
         base.OnMouseDown(e);
      }

      /// <summary>
      /// The corners are normalized and converted to screen coordinates, which DrawReversibleFrame
      /// expects. Drawing the same frame twice restores the screen.
      /// </summary>
      private void RubberRectangle(int X1, int Y1, int X2, int Y2)
      {
         // the XOR rectangle drawn by the framework (gdi32's raster operations are Windows-only)
         ControlPaint.DrawReversibleFrame(RectangleToScreen(Rectangle.FromLTRB(Math.Min(X1, X2), Math.Min(Y1, Y2), Math.Max(X1, X2), Math.Max(Y1, Y2))), Color.Black, FrameStyle.Dashed);
      }
   }
}
