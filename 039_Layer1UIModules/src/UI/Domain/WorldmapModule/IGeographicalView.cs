/*
 * Describes a view that hands callers its host panel, a TransparentPanel overlay and menu items,
 * and lets them replace the parent panel, toggle a button and set the cursor.
 */
using System;
using System.Windows.Forms;

namespace Siemens.Energy.Siguard.UI.Domain.WorldmapModule
{
   public interface IGeographicalView
   {
      Panel GeParentPanel
      {
         get;
      }

      void SetParentPanel(Panel panel);

      TransparentPanel TransPanel
      {
         get;
      }

      ToolStripMenuItem MenuItem1
      {
          get;
      }

      ToolStripMenuItem MenuItem2
      {
         get;
      }

      ToolStripMenuItem MenuItem3
      {
         get;
      }

      void EnableGoogleEarthButton(Boolean Enable);

      Cursor Cursor { set; }
   }
}
