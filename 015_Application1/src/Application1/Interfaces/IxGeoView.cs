/*
 * Three contracts for geo views. In IxGeoView, a view reports its properties, href and state,
 * builds or publishes an XmlDocument, and runs create, update, show, hide, stop and delete. It
 * answers questions about its parent, child items and child views, including which items fall
 * inside a GPS polygon, and it takes an update sink and an item subscription.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using EARTHLib;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public interface IxGeoView : ICloneable
    {

        IxGeoViewProperties Properties { get; }
        String Href { get; }

        bool IsCreated();
        bool IsValid();
        bool IsHidden();

        XmlDocument publish();
        XmlDocument build();

        void update();
        void create();
        void delete();
        void hide();
        void show();
        void stop();


        bool hasChild(IxGeoItemTypeProperties properties);
        bool hasGeoItem(IxGeoItem item);
        bool hasGeoView(IxGeoView view);
        IxGeoView Parent { get; }
        IEnumerable<IxGeoItem> childrenItems { get; }
        IEnumerable<IxGeoView> childrenViews { get; }
        IEnumerable<IxGeoItem> itemsInArea(IEnumerable<GPSData> Polygon);

        ICameraInfoGE camPos { get; }

        void SetGeoItemUpdateSink(IxGeoItemUpdateSink sink);
        void SetItemSubscribtor(IxGeoItemSubscription subscriptor);

    }


    /// <summary>
    /// Adds the editing side: a settable parent, adding and removing child views and child items,
    /// where each addition takes an order value, and clear.
    /// </summary>
    public interface IxGeoViewEdit : IxGeoView, ICloneable
    {
        IxGeoViewEdit vParent { get; set; }
        void SetProperties(IxGeoViewProperties properties);
        void addChild(IxGeoViewEdit view,int order);
        void removeChild(IxGeoViewEdit view);
        void addChild(IxGeoItem item, int order);
        void removeChild(IxGeoItem item);
        void clear();
    }


    /// <summary>
    /// Implementation-side counterparts of the view lifecycle methods, plus imp_PushUpdate.
    /// </summary>
    public interface IxGeoViewImp
    {
        XmlDocument imp_Build();
        void imp_Create();
        void imp_Delete();
        void imp_Hide();
        void imp_PushUpdate();
        void imp_Show();
        void imp_Update();
    }
}
