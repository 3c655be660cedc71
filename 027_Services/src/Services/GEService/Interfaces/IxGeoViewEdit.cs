/*
 * Adds editing to a geo view: its properties can be replaced, child views and items can be added
 * at a given order position or removed, and the view can be cleared.
 */
using System;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    public interface IxGeoViewEdit : IxGeoView, ICloneable
    {
        void SetProperties(IxGeoViewProperties properties);
        // Item hierarchie logic
        void addChild(IxGeoView view, int order);
        void removeChild(IxGeoView view);
        void addChild(IxGeoItem item, int order);
        void removeChild(IxGeoItem item);
        void clear();
    }
}
