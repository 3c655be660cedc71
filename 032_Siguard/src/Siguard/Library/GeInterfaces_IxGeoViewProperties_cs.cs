/*
 * Adds view data to the geo item properties: a link, a network link, a push flag, and two
 * order-keyed maps of child item IDs and subview IDs. Entries are added by order and removed by
 * ID; since Dictionary keys are unique, each order holds one ID.
 */
using System;
using System.Collections.Generic;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoViewProperties : IxGeoItemProperties,
                                            ICloneable
    {
        String Href { get; set; }
        String NetworkLink { get; set; }
        Boolean Pushing { get; set; }
        Boolean ShowChildrenList { get; }

        // Add, Remove items
        Dictionary<int,String> items{ get; }
        void addChild(int order, String Id);
        void removeChild(String Id);

        // Add, Remove subviews
        Dictionary<int, String> subviews { get; }
        void addSubview(int order, String Id);
        void removeSubview(String Id);
    }
}
