/*
 * Contract for a cloneable geo view that holds child items and child views and is driven through
 * create, update, show, hide, delete and stop. Both publish and build return an XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Energy.Siguard.UI.Domain.Services.Interfaces;
using EARTHLib;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
   public interface IxGeoView : ICloneable
   {
        IxGeoViewProperties Properties { get;}
        String Href { get;}
        Boolean IsCreated();
        Boolean IsValid();
        Boolean IsHidden();
        Boolean Indipendent();

        XmlDocument publish();
        XmlDocument build();
        void update();
        void create();
        void delete();
        void hide();
        void show();
        void stop();
        // Item information logic
        Boolean hasChild(IxGeoItemTypeProperties properties);
        Boolean hasGeoItem(IxGeoItem item);
        Boolean hasGeoView(IxGeoView view);
        IEnumerable<IxGeoItem> childrenItems { get;}
        IEnumerable<IxGeoView> childrenViews { get;}
        /// <summary>
        /// Returns the child items that fall within the polygon given as a sequence of GPSData
        /// points.
        /// </summary>
        IEnumerable<IxGeoItem> itemsInArea(IEnumerable<GPSData> Polygon);
        ICameraInfoGE camPos { get;}
        /// <summary>
        /// The view is handed an update sink and an item subscription object through these two
        /// setters.
        /// </summary>
        void SetGeoItemUpdateSink(IxGeoItemUpdateSink sink);
        void SetItemSubscribtor(IxGeoItemSubscription subscriptor);
    }
}
