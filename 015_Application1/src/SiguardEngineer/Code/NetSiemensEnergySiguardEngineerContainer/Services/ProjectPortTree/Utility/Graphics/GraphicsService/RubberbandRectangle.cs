/*
 * Draws a dotted rectangle outline onto a Graphics surface through GDI with an XOR pen. Drawing
 * the same rectangle twice restores the pixels beneath, which lets a rubber band be erased without
 * repainting.
 */
using System;

using System.Runtime;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.RubberbandRects
{
    public class RubberbandRectangle
    {
        /// <summary>
        /// Stock null brush, so Rectangle only outlines and never fills.
        /// </summary>
        int NULL_BRUSH = 5;
        int R2_XORPEN = 7;

        //GDI method definitions with PLATFORM SDK functions
        [DllImport("gdi32.dll")]
        static extern int SetROP2(IntPtr hdc, int enDrawMode);
        [DllImport("gdi32.dll")]
        static extern IntPtr CreatePen(PenStyles enPenStyle, int nWidth, int crColor);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);
        [DllImport("gdi32.dll")]
        static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);
        [DllImport("gdi32.dll")]
        static extern IntPtr GetStockObject(int brStyle);

        private PenStyles  penStyle;

        private int BLACK_PEN = 0;

        public RubberbandRectangle()
        {
            // Dotted by default. PenStyle can change it, and the new style takes effect on the
            // next draw.
            penStyle = PenStyles.PS_DOT; //For DottedLine Pen is selected
        }
        public PenStyles PenStyle
        {
            get
            {
                return penStyle;
            }
            set
            {
                penStyle = value;
            }
        }
        /// <summary>
        /// Objects are selected in and restored in reverse order. The pen is deleted only after the
        /// original pen is back in the device context, and the HDC is released last, before the
        /// Graphics object is used again.
        /// </summary>
        public void DrawXORRectangle(Graphics grp, int X1, int Y1, int X2, int Y2)
        {
            IntPtr hdc = grp.GetHdc();
            IntPtr hPen = CreatePen(penStyle, 1, BLACK_PEN);
            SetROP2(hdc, R2_XORPEN);
            IntPtr hOldPen = SelectObject(hdc, hPen);
            IntPtr hOldBrush = SelectObject(hdc, GetStockObject(NULL_BRUSH));
            Rectangle(hdc, X1, Y1, X2, Y2);
            SelectObject(hdc, hOldBrush);
            SelectObject(hdc, hOldPen);
            DeleteObject(hPen);
            grp.ReleaseHdc(hdc);
        }
    }
}
