/*
 * View variant of IxGeoItemProperties. It adds settable Href, NetworkLink, Pushing and Threaded
 * values and a read-only ShowChildrenList. IxGeoItemModel has its own CreateNode, DragViewOnMap
 * and UpdateProperties overloads for views.
 */
using System;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region interface IxGeoViewProperties

    public interface IxGeoViewProperties : IxGeoItemProperties
    {
        #region Properties

        String Href
        {
            get;
            set;
        }

        String NetworkLink
        {
            get;
            set;
        }

        Boolean Pushing
        {
            get;
            set;
        }

        Boolean Threaded
        {
            get;
            set;
        }

        Boolean ShowChildrenList
        {
            get;
        }
        #endregion
    }

    #endregion interfaces IxGeoViewProperties
}
