using System;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.RubberbandRects
{
    public class RubberbandRectangle
    {

        #region Private members
        private PenStyles penStyle;
        private int BLACK_PEN;

        private int NULL_BRUSH = 5;
        private int R2_XORPEN = 7;
        #endregion
        public RubberbandRectangle()
        {
            this.penStyle = PenStyles.PS_DOT; // initializing the dotted line
        }

        #region Public functions
        public PenStyles PenStyle
        {
            get
            {
                return this.penStyle;
            }
            set
            {
                this.penStyle = value;
            }
        }


        /// <summary>
        /// Draws an unfilled outline in XOR mode, so a second call with the same corners restores
        /// the pixels and erases the rectangle.
        /// </summary>
        public void DrawXORRectangle(Graphics grp, int X1, int Y1, int X2, int Y2)
        {

            IntPtr hDc = grp.GetHdc();
            IntPtr hpen = NativeMethods.CreatePen(this.penStyle, 1, BLACK_PEN);
            // XOR raster mode is what makes the rectangle erasable by drawing it again over
            // itself.
            NativeMethods.SetROP2(hDc, R2_XORPEN);

            // Select the new pen into the DC and store the old DC in hOldPen
            IntPtr hOldPen = NativeMethods.SelectObject(hDc, hpen);

            // Set the drawing style of the rectangle to the NULL_BRUSH, i.e do not fill
            IntPtr hOldBrush = NativeMethods.SelectObject(hDc, NativeMethods.GetStockObject( NULL_BRUSH));

            // Draw the rectangle on the device context.
            NativeMethods.Rectangle(hDc, X1, Y1, X2, Y2);

            // restore the DC
            NativeMethods.SelectObject(hDc, hOldBrush);
            // The created pen is selected out before DeleteObject, because GDI will not delete a
            // pen still selected into a DC.
            NativeMethods.SelectObject(hDc, hOldPen);

            // delete the pen that we created
            NativeMethods.DeleteObject(hpen);

            // release device context
            grp.ReleaseHdc(hDc);


        }
        #endregion
    }
}
