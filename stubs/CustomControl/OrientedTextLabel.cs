// Stand-in for the "oriented text label" custom control (CustomControl.OrientAbleTextControls): a Label
// that draws its text rotated clockwise by RotationAngle degrees.
using System.Drawing;
using System.Windows.Forms;

namespace CustomControl.OrientAbleTextControls
{
    public enum Direction { Clockwise }

    public enum Orientation { Rotate }

    public class OrientedTextLabel : Label
    {
        public double RotationAngle { get; set; }

        public Direction TextDirection { get; set; }

        public Orientation TextOrientation { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TranslateTransform(Width / 2f, Height / 2f);
            e.Graphics.RotateTransform((float)RotationAngle);
            SizeF size = e.Graphics.MeasureString(Text, Font);
            using (Brush brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, -size.Width / 2, -size.Height / 2);
        }
    }
}
