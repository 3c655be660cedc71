/*
 * Acts as presenter for the shell form, routing controls into its dock, window and top workspaces
 * and keeping a toolbar combo of saved favorites. AddToolBar must run before the FavoriteManager
 * property is first read, because that lazy getter fills the combo. The command handlers then use
 * the manager field that the getter created. The combo, two buttons and a context menu raise the
 * SaveFavorite, LoadFavorite, RenameFavorite and DeleteFavorite commands, and each change ends
 * with UpdateFavoriteList rebuilding the combo from the manager. As a favorite serializer it
 * writes the form's position, size and window state into a ShellSettings element and restores them
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;

using Siemens.Energy.Siguard.UI.Infrastructure.Library.UI;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services
{
    public class ShellLayoutViewPresenter : Presenter<ShellForm>, IShellService, IxFavSerializer
    {
        /// <summary>
        /// Created on the first read of FavoriteManager; the command handlers use this field
        /// directly and so rely on that read having happened.
        /// </summary>
        private FavoriteManager _favoriteManager = null;

        /// <summary>
        /// Created in AddToolBar and null until then, so UpdateFavoriteList and the handlers need
        /// AddToolBar to have run.
        /// </summary>
        private ToolStripComboBox _FavoriteName;
        private ContextMenu _ctxMenu = new ContextMenu();
        /// <summary>
        /// Cleared only while UpdateFavoriteList sets the selection, so the LoadFavorite command
        /// raised by that programmatic change is ignored.
        /// </summary>
        bool bReady = true;



        #region IShellService Members

        public void ShowInDockWorkspace(Control smartPart)
        {
            View.DockWorkspace.Show(smartPart);
        }

        public void ShowInWindowWorkspace(Control smartPart)
        {
            View.Windowworkspace.Show(smartPart);
        }

        public void ShowInDeckWorkspace(Control smartPart)
        {
            // A deck request goes to the form's TopWorkspace.
            View.TopWorkspace.Show(smartPart);
        }

        #endregion

        #region IShellService Members


        public IxFavManager FavoriteManager
        {
            get
            {
                // Built once over the dock workspace, then given this presenter as a serializer so
                // the shell's window settings take part; the combo is filled right away.
                if (_favoriteManager == null)
                {
                    _favoriteManager = new FavoriteManager(View.DockWorkspace);
                    _favoriteManager.RegisterFavSerializer(this);
                    UpdateFavoriteList();
                }
                return _favoriteManager;
            }
        }

        #endregion


        [CommandHandler("SaveFavorite")]
        public void OnSaveFavoriteClicked(object sender, EventArgs e)
        {
            CreateFavoriteDialog dlg = WorkItem.RootWorkItem.SmartParts.AddNew<CreateFavoriteDialog>();
            ShowInWindowWorkspace(dlg);
            // The handler is attached after the dialog is shown; each save then rebuilds the combo
            // so a new name appears.
            dlg.onSaveFavorite += new EventHandler<EventArgs>(onSaveFavorite);

        }

        private void onSaveFavorite(object sender, EventArgs e)
        {
            UpdateFavoriteList();
        }

        [CommandHandler("LoadFavorite")]
        public void OnLoadFavoriteClicked(object sender, EventArgs e)
        {
            
             // Both SelectedIndexChanged and DropDownClosed invoke this. Loading needs non-empty
             // text, no programmatic refresh in progress, a closed list and a name other than the
             // one already selected. The last test stops the second event from reloading: picking
             // "B" while "A" is loaded loads "B" once.
             if (_FavoriteName.Text.Length > 0 && bReady && (_FavoriteName.DroppedDown == false) && _FavoriteName.Text != _favoriteManager.SelectedFavoriteName)
                _favoriteManager.LoadFavorite(_FavoriteName.Text);

        }

        [CommandHandler("RenameFavorite")]
        public void OnRenameFavoriteClicked(object sender, EventArgs e)
        {
            if (_FavoriteName.Text.Length > 0)
            {
                CreateFavoriteDialog dlg = WorkItem.RootWorkItem.SmartParts.AddNew<CreateFavoriteDialog>();
                // The dialog is prefilled with the current name, and the old name is captured
                // before a save can change the selection.
                dlg.SetText(_FavoriteName.Text);
                string oldName = _FavoriteName.Text;
                dlg.onSaveFavorite += delegate
                {
                    // If the selected favorite is no longer the old name after saving, the old
                    // entry is deleted so the save acts as a rename; saving under the unchanged
                    // name deletes nothing.
                    if (_favoriteManager.SelectedFavoriteName != oldName)
                        _favoriteManager.DeleteFavorite(oldName);
                    UpdateFavoriteList();
                };
                ShowInWindowWorkspace(dlg);
            }
        }

        [CommandHandler("DeleteFavorite")]
        public void OnDeleteFavoriteClicked(object sender, EventArgs e)
        {
            // Needs a selected item with non-empty text; with nothing selected the command does
            // nothing.
            if (_FavoriteName.SelectedItem != null && _FavoriteName.SelectedItem.ToString().Length > 0)
            {
                _favoriteManager.DeleteFavorite(_FavoriteName.SelectedItem.ToString());
                // After deleting, the combo text is set from the manager's selected name, then the
                // list is rebuilt from the remaining favorites.
                _FavoriteName.SelectedText = _favoriteManager.SelectedFavoriteName;
                UpdateFavoriteList();
            }

        }

        private void onKeyDown(object sender, KeyEventArgs e)
        {
            // On Enter, Enabled is toggled off and on, then a zero-length selection at the end
            // leaves the caret after the text with nothing highlighted.
            if (e.KeyCode == Keys.Enter)
            {
                if (_FavoriteName != null)
                {
                    _FavoriteName.Enabled = false;
                    _FavoriteName.Enabled = true;
                    _FavoriteName.Select(_FavoriteName.Text.Length, 0);
                }
            }
        }

        public void AddToolBar()
        {
            // Both buttons show only an image, with the command name as text and a tooltip. Each
            // is bound to its command through a Click invoker and placed on the MainToolbar site.
            ToolStripButton toolbarbutton = new ToolStripButton("DeleteFavorite");
            toolbarbutton.Alignment = ToolStripItemAlignment.Right;
            toolbarbutton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolbarbutton.ToolTipText = "Delete Favorite";

            toolbarbutton.Image = Properties.Resources.DeleteFavorites;
            WorkItem.Commands["DeleteFavorite"].AddInvoker(toolbarbutton, "Click");

            WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"].Add(toolbarbutton);



            ToolStripButton toolbarbutton1 = new ToolStripButton("SaveFavorite");
            toolbarbutton1.Alignment = ToolStripItemAlignment.Right;
            toolbarbutton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            toolbarbutton1.ToolTipText = "Save Favorite";

            toolbarbutton1.Image = Properties.Resources.SaveFavorites;
            WorkItem.Commands["SaveFavorite"].AddInvoker(toolbarbutton1, "Click");
            WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"].Add(toolbarbutton1);

            _FavoriteName = new ToolStripComboBox();
            // DropDownList lets the user pick only existing names, and Sorted keeps them
            // alphabetical whatever order FavoriteNames returns.
            _FavoriteName.DropDownStyle = ComboBoxStyle.DropDownList;
            _FavoriteName.Alignment = ToolStripItemAlignment.Right;
            _FavoriteName.Size = new System.Drawing.Size(300, _FavoriteName.Size.Height);
            _FavoriteName.DropDownWidth = 300;
            _FavoriteName.Sorted = true;
            // Both events invoke LoadFavorite; OnLoadFavoriteClicked filters out the duplicate and
            // any change made while the list is open.
            WorkItem.Commands["LoadFavorite"].AddInvoker(_FavoriteName, "SelectedIndexChanged");
            WorkItem.Commands["LoadFavorite"].AddInvoker(_FavoriteName, "DropDownClosed"); // mono changes the selection before the list closes
            WorkItem.RootWorkItem.UIExtensionSites["MainToolbar"].Add(_FavoriteName);

            // Rename is reached only through this context menu on the inner ComboBox.
            MenuItem renameItem = new MenuItem("Rename Favorite");
            _ctxMenu.MenuItems.Add(renameItem);
            WorkItem.Commands["RenameFavorite"].AddInvoker(renameItem, "Click");
            _FavoriteName.ComboBox.ContextMenu = _ctxMenu;
        }

        public void UpdateFavoriteList()
        {
            // The list is rebuilt from scratch each time, so deleted or renamed favorites
            // disappear.
            _FavoriteName.Items.Clear();

            foreach (string str in _favoriteManager.FavoriteNames)
            {
                _FavoriteName.Items.Add(str);
            }
            // IndexOf gives -1 when the selected name is not in the list, which clears the
            // selection. Setting SelectedIndex raises SelectedIndexChanged, so bReady is false
            // around it to keep OnLoadFavoriteClicked from loading.
            bReady = false;
            _FavoriteName.SelectedIndex = _FavoriteName.Items.IndexOf(_favoriteManager.SelectedFavoriteName);
            bReady = true;
        }



        #region IxFavSerialzer Members

        public string FavId
        {
            // Fixed identifier of this serializer.
            get { return "Shell"; }
        }

        public System.Collections.Generic.Dictionary<long, Control> Deserialize(System.Xml.XmlDocument xmlDoc)
        {
            // Every ShellSettings element is read, so if several exist, later ones overwrite
            // values set by earlier ones.
            XmlNodeList nodeList = xmlDoc.GetElementsByTagName("ShellSettings");

            foreach (XmlNode node in nodeList)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    XmlElement e = (XmlElement)node;

                    foreach (XmlAttribute attrib in e.Attributes)
                    {
                        switch (attrib.Name)
                        {
                            // Inside this switch, continue moves to the next attribute, so an
                            // unparsable number leaves that property unchanged. For example,
                            // top="12x" keeps the current Top while other attributes still apply.
                            // Unknown attribute names are ignored.
                            case "top":
                                {
                                    int t = 0;
                                    if (!int.TryParse(attrib.Value, out t))
                                        continue;

                                    View.Top = t;
                                    break;
                                }

                            case "left":
                                {
                                    int l = 0;
                                    if (!int.TryParse(attrib.Value, out l))
                                        continue;

                                    View.Left = l;
                                    break;
                                }

                            case "width":
                                {
                                    int w = 0;
                                    if (!int.TryParse(attrib.Value, out w))
                                        continue;

                                    View.Width = w;
                                    break;
                                }

                            case "height":
                                {
                                    int h = 0;
                                    if (!int.TryParse(attrib.Value, out h))
                                        continue;

                                    View.Height = h;
                                    break;
                                }

                            case "state":
                                // Maps the strings written by Serialize back; any other value,
                                // including an empty one, gives Normal.
                                switch (attrib.Value)
                                {
                                    case "max":
                                        View.WindowState = FormWindowState.Maximized;
                                        break;
                                    case "min":
                                        View.WindowState = FormWindowState.Minimized;
                                        break;
                                    case "normal":
                                        View.WindowState = FormWindowState.Normal;
                                        break;
                                    default:
                                        View.WindowState = FormWindowState.Normal;
                                        break;
                                }
                                break;

                        }
                    }
                }
            }

            // Repaints once after all attributes are applied.
            View.Invalidate();

            // The shell restores no controls, so the returned map is always empty.
            return new Dictionary<long, Control>();
        }

        public void Serialize(System.Xml.XmlDocument xmlDoc)
        {
            XmlElement currentElement = xmlDoc.CreateElement("ShellSettings");
            // DocumentElement must already exist, since the new element is appended under it.
            xmlDoc.DocumentElement.AppendChild(currentElement);

            // Bounds are written as the form reports them, whatever its window state.
            currentElement.SetAttribute("top", View.Top.ToString());
            currentElement.SetAttribute("left", View.Left.ToString());

            currentElement.SetAttribute("width", View.Width.ToString());
            currentElement.SetAttribute("height", View.Height.ToString());

            string state = "";
            // Only max, min or normal is written, and Deserialize maps these back one to one; a
            // maximized form gives state="max".
            switch (View.WindowState)
            {
                case FormWindowState.Maximized:
                    state = "max";
                    break;
                case FormWindowState.Minimized:
                    state = "min";
                    break;
                case FormWindowState.Normal:
                    state = "normal";
                    break;
                default:
                    state = "normal";
                    break;
            }

            currentElement.SetAttribute("state", state);

        }

        #endregion
    }
}
