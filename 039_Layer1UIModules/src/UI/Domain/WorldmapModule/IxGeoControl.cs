using System.Collections.Generic;
using Siemens.Energy.Siguard.UI.SSIManagedLibrary;
using System.Drawing;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
   /// <summary>
   /// A control mounted on the world map that also receives channel data callbacks; running state
   /// and visibility are separate members.
   /// </summary>
   public interface IxGeoControl : IxChannelDataCallback
   {
      bool IsOpen();
      bool IsRunning();
      void Start();
      void Stop();
      void Show();
      void Hide();

      bool Transparent { get; set; }
      bool Visible { get; set; }
      void MoveTo(Point point);
      System.Drawing.Point StartPos { get; } //get position where this control is mounted as part of the receiver's gui ...
      //... specifically, to draw line between controller and pin

      string GeoItemPartnerId { get; }

      IEnumerable<long> ChannelIds { get; }
   }
}
