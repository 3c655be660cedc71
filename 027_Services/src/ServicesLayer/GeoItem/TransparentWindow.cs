/*
 * Draws a selection rectangle on a panel whose window is created transparent and topmost, and
 * whose paint handlers draw nothing else. SetSelection stores the rectangle and ShowSelection
 * switches it on or off; both invalidate the parent together with its children so that the change
 * is repainted.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public class TransparentPanel : Panel
    {
        private bool m_bSelection = false;
        private Rectangle m_Rect = new Rectangle();
        private Pen m_pen = System.Drawing.Pens.AntiqueWhite;

        public TransparentPanel()
        {
        }

        public void ShowSelection(bool selection)
        {
            m_bSelection =  selection;
            InvalidateEx();
        }

        public void SetSelection(Point p1, Point p2)
        {
            // Normalises the two corners so that any drag direction works: p1 (50,80) and p2
            // (10,20) give X 10, Y 20, Width 40 and Height 60.
            m_Rect.X = Math.Min(p1.X, p2.X);
            m_Rect.Y = Math.Min(p1.Y, p2.Y);
            m_Rect.Width = Math.Abs(p1.X - p2.X);
            m_Rect.Height = Math.Abs(p1.Y - p2.Y);
            InvalidateEx();
        }

        protected void InvalidateEx()
        {
            if (Parent == null)
                return;
            Parent.Invalidate(true);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;  // WS_EX_TRANSPARENT
                cp.ExStyle |= 0x08;  // WS_EX_TOPMOST
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (Visible && m_bSelection)
            {
                e.Graphics.DrawRectangle(m_pen, m_Rect);
            }
        }

        protected override void OnPaint(PaintEventArgs e) 
        {
        }

    }
}
