/*
 * Contract for the map widget, which is hosted in a WinForms Panel or taken out of the
 * application. The camera is aimed by channel IDs, a view name, explicit camera data, screen
 * points or rectangles, and can be zoomed, reset or turned north. GetCamera reads the camera back,
 * GetPointOnMap turns a screen pixel into GPS data, and Redraw repaints.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;



namespace Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces
{
    public interface IxGeoMainWidgetCtrl
    {
        void SetWidgetInPanel(Panel ParentPanel);
        void SetWidgetOutApp();

        void SetCamera(IEnumerable<Int64> ChannelIds);
        void SetCamera(IxGeoCameraData data);
        void SetCameraToNorth();
        void ResetCamera();

        void CenterMap(IEnumerable<Int64> ChannelIds);
        void SetCamera(String ViewName);

        void CenterMap(String ViewName);
        void CenterMap(int x, int y);
        void ZoomAtPoint(int x, int y, double z);
        void SetCamera(int x, int y);
        void CenterMap(int x1, int y1, int x2, int y2);
        void SetCamera(int x1, int y1, int x2, int y2);

        void ZoomIn(Double amount);
        void ZoomOut(Double amount);

        IxGeoCameraData GetCamera();

        IxGpsData GetPointOnMap(int x, int y);

        void Redraw();
    }
}
