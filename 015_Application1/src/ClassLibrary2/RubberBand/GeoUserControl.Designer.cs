namespace Siemens.Energy.Siguard.Engineer.Domain.Services.RubberbandRects
{
    public enum PenStyles
    {
        PS_SOLID = 0,
        PS_DASH = 1,
        PS_DOT = 2,
        PS_DASHDOT = 3,
        PS_DASHDOTDOT = 4,
    }
}
