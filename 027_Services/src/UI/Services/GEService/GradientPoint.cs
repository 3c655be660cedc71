/*
 * Pairs a numeric position with a color; both properties are plain get/set with no range checks.
 */
using System.Drawing;


public class GradientPoint
{
    private double _point;
    private Color _color;

    public double Point
    {
        get
        {
            return _point;
        }
        set
        {
            _point = value;
        }
    }
    public Color Color
    {
        get
        {
            return _color;
        }
        set
        {
            _color = value;
        }
    }
}
