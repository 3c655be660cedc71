/*
 * Declares gdi32 entry points and the pen style values passed to CreatePen. A caller creates a
 * pen, selects it into a device context, draws, selects the old objects back and then deletes the
 * pen.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule.RubberbandRects
{
    /// <summary>
    /// Members after PS_SOLID take consecutive values, so PS_DASH is 1 and PS_DASHDOTDOT is 4.
    /// </summary>
    public enum PenStyles: int
    {
        PS_SOLID = 0,
        PS_DASH,
        PS_DOT,
        PS_DASHDOT,
        PS_DASHDOTDOT

    }


    static class NativeMethods
    {
        #region Usefull Gdi32 pinvokes

        [DllImport("gdi32.dll", EntryPoint = "SetROP2")]
        internal static extern int SetROP2(IntPtr hdc, int enDrawMode);

        [DllImport("gdi32.dll", EntryPoint = "CreatePen")]
        internal static extern IntPtr CreatePen(PenStyles enPenStyle, int nWidth, int crColor);


        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        internal static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "Rectangle")]
        internal static extern void Rectangle(IntPtr hdc, int X1, int Y1, int X2, int Y2);


        [DllImport("gdi32.dll", EntryPoint = "GetStockObject")]
        internal static extern IntPtr GetStockObject(int brStyle);
        #endregion
    }
}
