/*
 * Pairs a position along a color gradient with the color at that position.
 */
using System.Drawing;

public class GradientPoint
{
  private double _point;
  private Color _color;

  public double Point
  {
    get { return this._point; }
    set { this._point = value; }
  }
  public Color Color
  {
    get { return this._color; }
    set { this._color = value; }
  }
}
