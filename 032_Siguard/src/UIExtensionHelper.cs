/*
 * Builds menus, menu entries, separators, labels and tool strip buttons for a CompositeUI WorkItem
 * and places them in the root work item's UI extension sites. Each clickable item's Click event is
 * wired to a named command. Most public methods first call checkWorkItem; when the work item or a
 * named site is missing, they add nothing and return null where an item is expected.
 * AddTopLevelMenu and AddMenu reuse an existing top-level menu item with the same text, so
 * repeated calls do not duplicate a menu.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.UIElements;
using System.Drawing;

namespace Siemens.Energy.Siguard.Engineer.Common.Helper {
  public class UIExtensionHelper {
    #region Constructor

    public UIExtensionHelper(WorkItem workitem) {
      _workitem = workitem;
    }

    #endregion

    #region Methods

    public void DisableAllExtensions() {
    }
    public void EnableAllExtensions() {
    }

    public void ShowAllExtensions() {
      if (this.checkWorkItem()) {
      }
    }
    public void HideAllExtensions() {
      if (this.checkWorkItem()) {
      }
    }
    /// <summary>
    /// Removes the command registered under that name from this work item's Commands; an unknown
    /// name or a missing work item is ignored.
    /// </summary>
    public void RemoveCommand(string CommandName) {
      if (checkWorkItem()) {
        if (_workitem.Commands.Contains(CommandName)) {
          _workitem.Commands.Remove(_workitem.Commands[CommandName]);
        }
      }
    }

    public ToolStripMenuItem AddTopLevelMenu(string SiteName, string Text, string CommandName) {
      ToolStripMenuItem retvalX = null;
      if (checkWorkItem(SiteName)) {
        retvalX = FindToolStripMenuItem(SiteName, Text);
        // An existing top-level item with this text is returned as is, so the command passed in is
        // not attached to it; a second call with another CommandName leaves the first binding
        // alone.
        if (retvalX != null) {
          return retvalX;
        }
        retvalX = new ToolStripMenuItem(Text);
        _workitem.RootWorkItem.UIExtensionSites[SiteName].Add(retvalX);
        // Binds the new menu's Click event to the named command.
        _workitem.Commands[CommandName].AddInvoker(retvalX, "Click");
      }

      return retvalX;
    }

    public ToolStripMenuItem AddMenu(string SiteName, string Text) {
      if (checkWorkItem(SiteName)) {
        ToolStripMenuItem retvalX = FindToolStripMenuItem(SiteName, Text);
        if (retvalX != null) {
          return retvalX;
        }
        retvalX = new ToolStripMenuItem(Text);
        _workitem.RootWorkItem.UIExtensionSites[SiteName].Add(retvalX);
        return retvalX;
      }
      return null;
    }

    /// <summary>
    /// Adds a new entry with the image under menuItem's drop-down and binds its Click to the
    /// command. No search for an existing entry is made, so two calls give two entries. A null
    /// menuItem yields null.
    /// </summary>
    public ToolStripMenuItem AddMenuItem(ToolStripMenuItem menuItem, string Text, Image image, string CommandName) {
      if (checkWorkItem()) {
        if (menuItem != null) {
          ToolStripMenuItem i = new ToolStripMenuItem(Text);
          i.Image = image;
          menuItem.DropDownItems.Add(i);
          _workitem.Commands[CommandName].AddInvoker(i, "Click");
          return i;
        }
      }
      return null;
    }

    public ToolStripMenuItem AddMenuItem(ToolStripMenuItem menuItem, string Text, string CommandName) {
      if (checkWorkItem()) {
        if (menuItem != null) {
          ToolStripMenuItem i = new ToolStripMenuItem(Text);
          menuItem.DropDownItems.Add(i);
          _workitem.Commands[CommandName].AddInvoker(i, "Click");
          return i;
        }
      }
      return null;
    }

    /// <summary>
    /// Puts a separator into a whole site; the overload below puts one inside a menu's drop-down
    /// instead.
    /// </summary>
    public void AddSeperator(string SiteName) {
      if (checkWorkItem(SiteName)) {
        _workitem.RootWorkItem.UIExtensionSites[SiteName].Add<ToolStripItem>(new ToolStripSeparator());
      }
    }

    public void AddSeperator(ToolStripMenuItem menuItem) {
      if (checkWorkItem()) {
        if (menuItem != null) {
          menuItem.DropDownItems.Add(new ToolStripSeparator());
        }
      }
    }

    /// <summary>
    /// Add a Label which could be addressed after calling this function. Use example: designControl1.UIExtensionSites["ISEBackNavStrip"].Btn_GoISE;
    /// </summary>
    /// <param name="siteName"></param>
    /// <param name="name"></param>
    /// <param name="text"></param>
    /// <param name="image"></param>
    /// <returns>the ToolStripLabel, which was created</returns>
    public ToolStripLabel AddToolStripLabel(string siteName, string name, string text, Image image) {
      ToolStripLabel retval = null;
      if (checkWorkItem(siteName)) {
        if (image == null) {
          retval = new ToolStripLabel(text);
          retval.Name = name;
        } else {
          retval = new ToolStripLabel(text, image);
          retval.Name = name;
        }
        _workitem.RootWorkItem.UIExtensionSites[siteName].Add(retval);
      }
      return retval;
    }

    public ToolStripItem AddToolStripButton(string SiteName, string text, Image image, string CommandName) {
      ToolStripButton retval = null;
      if (checkWorkItem(SiteName)) {
        // Without an image the button shows text only; with one, it shows the image only.
        if (image == null) {
          retval = new ToolStripButton(text);
          retval.DisplayStyle = ToolStripItemDisplayStyle.Text;
        } else {
          retval = new ToolStripButton(text, image);
          retval.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }
        _workitem.RootWorkItem.UIExtensionSites[SiteName].Add<ToolStripItem>(retval);
        _workitem.Commands[CommandName].AddInvoker(retval, "Click");
      }
      return retval;
    }
    /// <summary>
    /// Builds, registers and binds the button with the same steps as AddToolStripButton.
    /// </summary>
    public ToolStripItem AddToolStripButtonLeft(string SiteName, string text, Image image, string CommandName) {
      ToolStripButton retval = null;
      if (checkWorkItem(SiteName)) {
        if (image == null) {
          retval = new ToolStripButton(text);
          retval.DisplayStyle = ToolStripItemDisplayStyle.Text;
        } else {
          retval = new ToolStripButton(text, image);
          retval.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }
        _workitem.RootWorkItem.UIExtensionSites[SiteName].Add<ToolStripItem>(retval);
        _workitem.Commands[CommandName].AddInvoker(retval, "Click");
      }
      return retval;
    }

    public ToolStripItem AddToggleToolStripButton(string SiteName, string text, Image image, string CommandName) {
      ToolStripButton retval = null;
      // No checkWorkItem call is made here, so a missing work item or an unknown site name is not
      // caught and reaches the indexers below.
      if (image == null) {
        retval = new ToolStripButton(text);
        retval.DisplayStyle = ToolStripItemDisplayStyle.Text;
      } else {
        retval = new ToolStripButton(text, image);
        retval.DisplayStyle = ToolStripItemDisplayStyle.Image;
      }
      // CheckOnClick makes each click flip the button's Checked state, so it acts as an on/off
      // switch.
      retval.CheckOnClick = true;
      _workitem.RootWorkItem.UIExtensionSites[SiteName].Add<ToolStripItem>(retval);
      _workitem.Commands[CommandName].AddInvoker(retval, "Click");
      return retval;
    }

    #endregion

    #region Private methods
    /// <summary>
    /// Scans the items of the named site and returns the first ToolStripMenuItem whose Text equals
    /// the given text exactly, case included; other item types such as separators are skipped, and
    /// null means no match.
    /// </summary>
    private ToolStripMenuItem FindToolStripMenuItem(string SiteName, string Text) {
      UIExtensionSite site = _workitem.RootWorkItem.UIExtensionSites[SiteName];
      foreach (object o in site) {
        ToolStripMenuItem i = o as ToolStripMenuItem;
        if (i != null && i.Text == Text) {
          return i;
        }
      }
      site = _workitem.RootWorkItem.UIExtensionSites[SiteName];
      foreach (object o in site) {
        ToolStripMenuItem i = o as ToolStripMenuItem;
        if (i != null && i.Text == Text) {
          return i;
        }
      }
      return null;
    }

    /// <summary>
    /// False when there is no work item, or when the work item's own UIExtensionSites holds no site
    /// of this name; callers then add nothing.
    /// </summary>
    private bool checkWorkItem(string ExtenstionSiteName) {
      if (_workitem == null) {
        return false;
      }
      if (!_workitem.UIExtensionSites.Contains(ExtenstionSiteName)) {
        return false;
      }
      return true;
    }
    private bool checkWorkItem() {
      if (_workitem == null) {
        return false;
      }
      return true;
    }
    #endregion

    #region Data members

    /// <summary>
    /// Set only by the constructor and may be null, which the checkWorkItem overloads guard
    /// against.
    /// </summary>
    private WorkItem _workitem;

    #endregion
  }
}
