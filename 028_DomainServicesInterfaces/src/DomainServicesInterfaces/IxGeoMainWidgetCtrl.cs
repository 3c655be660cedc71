/*
 * Map widget control. SetWidgetInPanel hosts it in a WinForms Panel and returns a Panel, while
 * SetWidgetOutApp is the counterpart with no panel. The camera is moved through overloads that
 * take channel ids, a view name, IxGeoCameraData, a point or a rectangle, and GetCamera returns
 * the current camera. Serialize and Deserialize exchange state with an XmlDocument.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Siemens.Energy.Siguard.UI.Domain.Services.Interfaces
{
    #region IxGeoMainWidgetCtrl
    public interface IxGeoMainWidgetCtrl
    {
        #region Methods
        Panel SetWidgetInPanel(Panel ParentPanel);
        void SetWidgetOutApp();

        #region

        /// <summary>
        /// SetCamera and CenterMap share overload shapes: channel ids, a view name, one point or
        /// two corner points.
        /// </summary>
        void SetCamera(IEnumerable<Int64> ChannelIds);
        void SetCamera(IxGeoCameraData data);

        void SetCameraToNorth();

        void ResetCamera();
        void CenterMap(IEnumerable<Int64> ChannelIds);

        void SetCamera(String ViewName);
        void CenterMap(String ViewName);

        void CenterMap(Int32 x, Int32 y);

        void ZoomAtPoint(Int32 x, Int32 y, double z);

        void SetCamera(Int32 x, Int32 y);

        void CenterMap(Int32 x1, Int32 y1, Int32 x2, Int32 y2);

        void SetCamera(Int32 x1, Int32 y1, Int32 x2, Int32 y2);
        #endregion

        void ZoomIn(double amount);

        void ZoomOut(double amount);

        IxGeoCameraData GetCamera();

        //##ModelId=44CE037202E5
        void Serialize(XmlDocument xmlDoc, Int64 id);

        //##ModelId=44CE04B50203
        void Deserialize(XmlDocument xmlDoc);

        void Rescue();

        void Redraw();
        #endregion
    }
    #endregion
}
