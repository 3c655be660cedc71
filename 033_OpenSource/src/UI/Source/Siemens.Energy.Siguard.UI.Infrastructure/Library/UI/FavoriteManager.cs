/*
 * Stores and restores named window layouts as XML files in the user's application data.
 * SaveFavorite writes a DockLayout list with an id and a dock state for each smart part of the
 * dock workspace, then lets every registered serializer add its content to the same document.
 * LoadFavorite reverses this: it closes the views of serializers that are controllers, asks each
 * serializer to rebuild its views keyed by their saved ids, and puts the saved dock states back by
 * id. GetIdOfSmartPart hands out the ids that link these two halves, and an id stays the same for
 * a control until the control is disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension;
using WeifenLuo.WinFormsUI.Docking;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library.UI
{
    /// <summary>
    /// Keeps the favourites: each is an XML file written by the registered serializers, together
    /// with the id and dock state of every smart part in the dock workspace. Loading one lets the
    /// serializers rebuild their views and shows them again where they were.
    /// </summary>
    public class FavoriteManager : IxFavManager
    {
        private const string FileExtension = ".xml";

        private readonly SiguardDockPanelWorkspace _dockWorkspace;
        private readonly List<IxFavSerializer> _serializers = new List<IxFavSerializer>();
        /// <summary>
        /// An entry is removed when its control is disposed, and LoadFavorite overwrites it with
        /// the saved id of a rebuilt view.
        /// </summary>
        private readonly Dictionary<Control, long> _ids = new Dictionary<Control, long>();
        /// <summary>
        /// Starts at 1 and is raised above every id a loaded favourite brings back, so new ids do
        /// not collide with restored ones.
        /// </summary>
        private long _nextId = 1;
        /// <summary>
        /// Empty means no favourite is selected; save and load set it, and deleting the selected
        /// favourite clears it.
        /// </summary>
        private string _selectedFavoriteName = string.Empty;

        public FavoriteManager(SiguardDockPanelWorkspace dockWorkspace)
        {
            _dockWorkspace = dockWorkspace;
        }

        /// <summary>
        /// The folder the favourites are kept in.
        /// </summary>
        public static string FavoritesFolder
        {
            get
            {
                // Worked out on each access: a SIGUARD\Favorites folder inside the user's roaming
                // application data.
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SIGUARD"), "Favorites");
            }
        }

        public void RegisterFavSerializer(IxFavSerializer serializer)
        {
            // The same serializer registered twice is kept once, so it writes and rebuilds its
            // part once per favourite; registration order is the order of both serializing and
            // deserializing.
            if (!_serializers.Contains(serializer))
                _serializers.Add(serializer);
        }

        public string SelectedFavoriteName
        {
            get { return _selectedFavoriteName; }
        }

        public IEnumerable<string> FavoriteNames
        {
            get
            {
                List<string> names = new List<string>();
                // A missing folder gives an empty list instead of an exception.
                if (Directory.Exists(FavoritesFolder))
                    foreach (string file in Directory.GetFiles(FavoritesFolder, "*" + FileExtension))
                        names.Add(Path.GetFileNameWithoutExtension(file));
                return names;
            }
        }

        private static string FileOf(string name)
        {
            // The name is used unchanged as the file name.
            return Path.Combine(FavoritesFolder, name + FileExtension);
        }

        public long GetIdOfSmartPart(Control smartPart)
        {
            long id;
            // The first request for a control assigns the next id, and later requests return the
            // same one; e.g. with _nextId 5, an unseen view gets 5 and _nextId becomes 6.
            if (!_ids.TryGetValue(smartPart, out id))
            {
                id = _nextId++;
                _ids[smartPart] = id;
                // Dropping the entry on disposal keeps the dictionary from holding on to closed
                // views.
                smartPart.Disposed += delegate { _ids.Remove(smartPart); };
            }
            return id;
        }

        public string GetTypeOfSmartPart(Control smartPart)
        {
            // Despite its name, this returns the text of the control's dock state, which
            // SaveFavorite stores and LoadFavorite parses back into a DockState.
            return _dockWorkspace.DockStateOf(smartPart).ToString();
        }

        public void SaveFavorite(string name)
        {
            XmlDocument doc = new XmlDocument();
            // The root element carries the name, and the layout list comes first, so the
            // serializers' content follows it.
            doc.AppendChild(doc.CreateElement("Favorite"));
            doc.DocumentElement.SetAttribute("name", name);

            XmlElement layout = doc.CreateElement("DockLayout");
            doc.DocumentElement.AppendChild(layout);
            // Every smart part in the dock workspace is listed, whether or not a serializer
            // rebuilds it later; parts without an id get one here.
            foreach (object smartPart in _dockWorkspace.SmartParts)
            {
                Control control = (Control)smartPart;
                XmlElement element = doc.CreateElement("SmartPart");
                element.SetAttribute("id", GetIdOfSmartPart(control).ToString());
                element.SetAttribute("dockState", GetTypeOfSmartPart(control));
                layout.AppendChild(element);
            }

            foreach (IxFavSerializer serializer in _serializers)
                serializer.Serialize(doc);

            // Creates the folder on the first save; an existing file with the same name is
            // overwritten.
            Directory.CreateDirectory(FavoritesFolder);
            doc.Save(FileOf(name));
            // Set only after the file is written, so a failed save leaves the selection as it was.
            _selectedFavoriteName = name;
        }

        public void LoadFavorite(string name)
        {
            XmlDocument doc = new XmlDocument();
            // A missing or malformed file throws here, before any view is closed, so the current
            // layout stays as it is.
            doc.Load(FileOf(name));

            // If an id is listed twice, the last dock state wins; long.Parse throws on an id that
            // is not a number.
            Dictionary<long, string> dockStates = new Dictionary<long, string>();
            foreach (XmlElement element in doc.GetElementsByTagName("SmartPart"))
                dockStates[long.Parse(element.GetAttribute("id"))] = element.GetAttribute("dockState");

            // the modules' views (chart areas, world map) are rebuilt by their serializers: close the open ones first
            foreach (IxFavSerializer serializer in _serializers)
                if (serializer is WorkItemController)
                    foreach (Control view in ((WorkItemController)serializer).WorkItem.SmartParts.FindByType<Control>())
                        _dockWorkspace.Close(view);

            // Each serializer reads the whole document; every view it returns is shown and gets
            // back its saved id.
            foreach (IxFavSerializer serializer in _serializers)
            {
                Dictionary<long, Control> views = serializer.Deserialize(doc);
                foreach (KeyValuePair<long, Control> view in views)
                {
                    _ids[view.Value] = view.Key;
                    // Example: restored ids 3 and 7 with _nextId at 4 leave _nextId at 8.
                    _nextId = Math.Max(_nextId, view.Key + 1);
                    _dockWorkspace.Show(view.Value);
                    string state;
                    // The state is applied only if the id was saved and its text names a DockState
                    // other than Unknown; otherwise the view keeps the place Show gave it.
                    if (dockStates.TryGetValue(view.Key, out state) && Enum.IsDefined(typeof(DockState), state) && state != DockState.Unknown.ToString())
                        _dockWorkspace.SetDockState(view.Value, (DockState)Enum.Parse(typeof(DockState), state));
                }
            }
            // Set only after every serializer has finished, so a failing load leaves the previous
            // name selected.
            _selectedFavoriteName = name;
        }

        public void DeleteFavorite(string name)
        {
            // A name without a file deletes nothing, but it still clears the selection if it
            // matches.
            if (File.Exists(FileOf(name)))
                File.Delete(FileOf(name));
            if (_selectedFavoriteName == name)
                _selectedFavoriteName = string.Empty;
        }
    }
}
