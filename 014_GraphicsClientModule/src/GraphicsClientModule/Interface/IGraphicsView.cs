/*
 * Lets the presenter switch the graphics view on or off through a write-only flag.
 */
using System;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.Engineer.GraphicsModule
{
    public interface IGraphicsView
    {
        Boolean ViewEnable
        {
            set;
        }
    }
}
