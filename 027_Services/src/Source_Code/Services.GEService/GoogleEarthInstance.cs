/*
 * Wraps a single out-of-process GoogleEarth COM application for the rest of the program: it
 * detects an already running process, starts and logs in to the COM object, loads KML, searches
 * and toggles layers, moves the camera and exposes window handles. Callers reach it through
 * Instance, then call Start and poll WaitForProcess until it reports Started_Ready.
 * StopAndKillProcess sets _bKilling, which makes the handle getters, Elavation and LoadFileNwLink
 * stand back from the COM object until Start runs again. A background thread started by Start
 * finds a visible window of the process with WindowHandleList and sends it Tab and Enter keys.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using EARTHLib;
using System.Xml;
using System.Threading;
using System.Windows.Forms;
using System.Linq;

namespace Siemens.Energy.Siguard.UI.Domain.Services
{
    /// <summary>
    /// Class for googleearth handling
    /// </summary>
    public class GoogleEarthInstance
    {
        /// <summary>
        /// Process name without extension, as GetProcessesByName expects; the Process constant
        /// below is not used by the lookups in this class.
        /// </summary>
        public const string googleearth = "googleearth";
        /// <summary>
        /// Lazily created single instance returned by Instance.
        /// </summary>
        private static GoogleEarthInstance m_Instance;
        /// <summary>
        /// The finalizer kills the process only while this is false, so an instance that found the
        /// process already running leaves it alive on collection.
        /// </summary>
        public bool goolgeearth_already_run_by_other_application = false;
        /// <summary>
        /// <see cref="GoogleEarth"/>
        /// </summary>
        private ApplicationGEClass GoogleEarth;
        /// <summary>
        /// <see cref="GoogleEarthAppType"/>
        /// </summary>
        private AppTypeGE GoogleEarthAppType;
        private const string Process = "googleearth.exe";
        /// <summary>
        /// Start leaves this unchanged; WaitForProcess sets Started_Ready and StopAndKillProcess
        /// sets NotAlive, and the remaining states are not assigned anywhere in this class.
        /// </summary>
        private volatile GoogleEarthState _State = GoogleEarthState.NotAlive;
        /// <summary>
        /// Set by StopAndKillProcess and cleared only by a successful path through Start; while
        /// true the handle getters return zero, Elavation reads as 0.0 and network-link loads are
        /// only traced.
        /// </summary>
        private bool _bKilling = false;
        /// <summary>
        /// Backing field for CurrentSpeed, which clamps it to 0..200.
        /// </summary>
        private long _currentSpeed;

        public static GoogleEarthInstance Instance
        {
            get
            {
                // we are not starting an instance in a thread, since we could lock and the
                // whole application would hang around
                if (m_Instance == null)
                {
                    // Construction can show a modal question and wait for the user, so the first
                    // read of Instance may block the calling thread until it is answered.
                    m_Instance = new GoogleEarthInstance();
                }
                return m_Instance;
            }
        }
        public static void FreeInstance()
        {
        }
 
        /// <summary>
        /// Only inspects processes already running; the COM object itself is created later by
        /// Start.
        /// </summary>
        private GoogleEarthInstance()
        {
            #region "Check if google earth is running by another application"
            Process[] list = null;
            int count = 0;
            // Counts processes by name in the whole session, so a process started by anything else
            // also counts.
            list = System.Diagnostics.Process.GetProcessesByName(googleearth);
            foreach (Process p in list)
                count++;
            if (count > 0)
            {
                Form f = new Form();
                f.TopMost = true;
                if (MessageBox.Show(f, "Googleearth is already run (by another application). Shall we kill it?  ", "SIGUARD PDP UI", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Besides killing, this sets _bKilling to true and _State to NotAlive on this
                    // new instance; Start clears _bKilling again.
                    StopAndKillProcess();

                    // if kill process does not work - e.g. since process is started elsewhere in RDP-session
                    list = System.Diagnostics.Process.GetProcessesByName(googleearth);
                    // Re-query after the kill attempt, since a process that survives all rounds of
                    // StopAndKillProcess is still listed here.
                    if (list.Count() > 0)
                    {
                        MessageBox.Show("Could not kill Googleearth. So we cannot get an instance of Googleearth. You will not be able to use Graphics. ");
                        // Returns with the flag still false, so the finalizer will run
                        // StopAndKillProcess again later.
                        return;
                    }

                    goolgeearth_already_run_by_other_application = true;
                }
                else
                {
                    goolgeearth_already_run_by_other_application = true;
                }
                // Both answers that reach this point leave the flag true, so the finalizer will
                // not kill the process.
                return;
            }
            else
            {
                goolgeearth_already_run_by_other_application = false;
            }
            #endregion
        }

        /// <summary>
        /// Runs on the finalizer thread at an unknown time, and StopAndKillProcess matches by name,
        /// so it closes every process of that name, not only one started here.
        /// </summary>
        ~GoogleEarthInstance()
        {
            if (goolgeearth_already_run_by_other_application == false)
            {
                StopAndKillProcess();
            }
            
        }

        #region Interop Calls

        /// <summary>
        /// Values start at NotAlive = 0 and follow in order, so Started_WaitForInitializing is 1 up
        /// to Started_FailedToStart at 4.
        /// </summary>
        public enum GoogleEarthState
        {
            NotAlive = 0,
            Started_WaitForInitializing,
            Started_Ready,
            Started_Stopping,
            Started_FailedToStart
        }

        /// <summary>
        /// Method Start starts the com object and initialize it in earth. In earth some popups could
        /// block the working, so they are closed as well.
        /// </summary>
        public void Start()
        {

            try
            {
                // Creating the COM class starts or attaches to the external application; a failure
                // here is only traced, leaving GoogleEarth null for the check below.
                GoogleEarth = new ApplicationGEClass();
                // Only when IsOnline reports 0 is the popup closer started.
                if (GoogleEarth.IsOnline() == 0)
                {
                    // Autoclose connection warning popups in a background thread
                    Thread t = new Thread(new ThreadStart(AutoCloseConnectionWarningPopups));
                    t.Name = "GE_AutoCloseConnectionWarningPopups";
                    // A background thread does not keep the program alive while it sleeps for
                    // minutes.
                    t.IsBackground = true;
                    t.Start();
                }
                // Skipped when construction throws, so a previous StopAndKillProcess keeps
                // blocking the handle getters after a failed start.
                _bKilling = false;

            }
            catch (Exception e)
            {
                Trace.WriteLine("GoogleEarth exception: " + e.Message + ", " +e.StackTrace + "\n GoogleEarth =" + (GoogleEarth == null ? "null" : "not null"));
            }

            // Serialises the login step for callers that lock on this same instance.
            lock (this)
            {

                if (GoogleEarth == null)
                {
                    Trace.WriteLine("GoogleEarth = null");
                }
                else
                {

                    // Only the Enterprise client and Pro application types are logged in; any
                    // other type gets no Login call.
                    GoogleEarthAppType = GoogleEarth.VersionAppType;

                    if (GoogleEarthAppType == AppTypeGE.EnterpriseClientAppGE)
                        GoogleEarth.Login();

                    else if (GoogleEarthAppType == AppTypeGE.ProAppGE)
                        GoogleEarth.Login();
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search: the node itself is tested before its children, children
        /// are searched in collection order and the first match wins; a null node yields null. Name
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        private IFeatureGE findLayer(String Name, IFeatureGE node)
        {
            if (node != null)
            {
                if (node.Name.Equals(Name))
                {
                    return node;
                }
                else
                {
                    IFeatureCollectionGE fList = node.GetChildren();
                    foreach (IFeatureGE item in fList)
                    {
                        IFeatureGE childFeature = findLayer(Name, item);
                        if (childFeature != null)
                        {
                            return childFeature;
                        }
                    }
                }
            }
            return null;
        }

        public IFeatureGE GetLayer(string Name)
        {
            IFeatureGE retVal = null;
            // My Places takes precedence: a layer with the same name in both trees is returned
            // from My Places and Temporary Places is searched only on a miss.
            retVal = findLayer(Name, GetMyPlaces());
            if (retVal == null)
            {
                retVal = findLayer(Name, GetTemporaryPlaces());
            }
            return retVal;
        }

        public IDictionary<string, IFeatureGE> getTempLayers(IEnumerable<string> names)
        {
            // Searches the children of Temporary Places, so the root folder's own name is never
            // matched.
            IFeatureGE root = GetTemporaryPlaces();
            IFeatureCollectionGE fc = root.GetChildren();
            IDictionary<string, IFeatureGE> list = new Dictionary<string, IFeatureGE>();
            foreach (string name in names)
            {
                // findLayers returns only a feature whose Name equals name, so the ContainsKey
                // check on f.Name skips repeated requests; for names A, A, B with only A present
                // the result holds one entry keyed A, and names that are not found are left out.
                IFeatureGE f = findLayers(name, (fc));
                if (f != null && !list.ContainsKey(f.Name))
                {
                    list.Add(name, f);
                }
            }
            return list;
        }

        /// <summary>
        /// Same pre-order, first-match search as findLayer, but it starts from a collection and
        /// skips children that come back null.
        /// </summary>
        private IFeatureGE findLayers(string name, IFeatureCollectionGE fc)
        {
            IEnumerable<IFeatureGE> ieFc = fc.OfType<IFeatureGE>();
            foreach (IFeatureGE f in ieFc)
            {
                if (f.Name == name)
                {
                    return f;
                }
                IFeatureCollectionGE children = f.GetChildren();
                if (children != null)
                {
                    IFeatureGE r = findLayers(name, children);
                    if (r != null)
                    {
                        return r;
                    }
                }
            }
            return null;
        }



        /// <summary>
        /// <seealso cref="GoogleEarth.GetHighlightedFeature"/>
        /// </summary>
        private EARTHLib.FeatureGE GetHighlightedFeature()
        {
            // Like the other private wrappers below, any COM exception is swallowed and a new
            // empty COM object is returned instead, so callers get a non-null value they cannot
            // tell from a real result.
            try
            {
                return GoogleEarth.GetHighlightedFeature();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            return new FeatureGEClass();
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetLayersDatabases"/>
        /// </summary>
        private IFeatureCollectionGE GetLayersDatabases()
        {
            try
            {
                return GoogleEarth.GetLayersDatabases();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            // Empty collection on failure, so the loops over it simply run zero times.
            return new FeatureCollectionGEClass();
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetTemporaryPlaces"/>
        /// </summary>
        private FeatureGE GetTemporaryPlaces()
        {
            try
            {
                return GoogleEarth.GetTemporaryPlaces();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            // On failure getTempLayers and GetLayer then search this empty feature instead of the
            // real Temporary Places folder.
            return new FeatureGEClass();

        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetMyPlaces"/>
        /// </summary>
        private FeatureGE GetMyPlaces()
        {
            try
            {
                return GoogleEarth.GetMyPlaces();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            return new FeatureGEClass();
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetLayersDatabases"/>
        /// </summary>
        public void ShowInDataBase(string Name)
        {
            // Only top-level layer databases are compared, and every one with that exact name
            // becomes visible; nested layers are not searched.
            IFeatureCollectionGE fcg = GetLayersDatabases();
            foreach (IFeatureGE item in fcg)
            {
                if (item.Name == Name)
                {
                    item.Visibility = 1;
                }
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetLayersDatabases"/>
        /// </summary>
        public void HideInDataBase(string Name)
        {
            IFeatureCollectionGE fcg = GetLayersDatabases();
            foreach (IFeatureGE item in fcg)
            {
                if (item.Name == Name)
                {
                    item.Visibility = 0;
                }
            }
        }
        public void HideDataBaseExcept(IDictionary<string, bool> ShownLayer)
        {
            // For each top-level database the whole subtree is walked by hideDataBaseExceptRek.
            IFeatureCollectionGE fcg = GetLayersDatabases();
            foreach (IFeatureGE item in fcg)
            {
                hideDataBaseExceptRek(ShownLayer, item);
            }
        }
        /// <summary>
        /// Names missing from ShownLayer are hidden, names mapped to true are shown and names
        /// mapped to false keep their current visibility; with {"Roads": true, "Borders": false},
        /// Roads is shown, Borders is untouched and every other layer is hidden.
        /// </summary>
        private void hideDataBaseExceptRek(IDictionary<string, bool> ShownLayer, IFeatureGE feature)
        {
            if (!ShownLayer.ContainsKey(feature.Name))
            {
                feature.Visibility = 0;
            }
            else if (ShownLayer[feature.Name])
            {
                feature.Visibility = 1;
            }
            // Children are visited even when the parent was just hidden, so a listed child under
            // an unlisted parent still gets Visibility 1.
            IFeatureCollectionGE child = feature.GetChildren();
            foreach (IFeatureGE item in child)
            {
                hideDataBaseExceptRek(ShownLayer, item);
            }
        }
        /// <summary>
        /// <seealso cref="LoadFile"/>
        /// </summary>
        /// <param name="filename"></param>
        public void PushFile(string filename)
        {
            // Any failure to open the file is swallowed inside LoadFile.
            LoadFile(filename);
        }
        /// <summary>
        /// <seealso cref="LoadFileNwLink"/>
        /// </summary>
        public void PushUpdate(string filename)
        {
            // Loads the file through a generated NetworkLink rather than opening it directly.
            LoadFileNwLink(filename);
        }

        /// <summary>
        /// <seealso cref="LoadData"/>
        /// </summary>
        public void PushString(string kml)
        {
            LoadData(kml);
        }
        /// <summary>
        /// <seealso cref="LoadData"/>
        /// </summary>
        public void PushXmlDocument(XmlDocument XmlDoc)
        {
            // The whole document, including any XML declaration it holds, is serialised into a
            // string before being passed on as KML text.
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            XmlDoc.WriteTo(xmlWriter);
            string xmlString = stringWriter.ToString();
            LoadData(xmlString);
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.LoadKmlData"/>
        /// </summary>
        private void LoadData(string KmlData)
        {
            try
            {
                // The interop signature takes the string by ref.
                GoogleEarth.LoadKmlData(ref KmlData);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }

        /// <summary>
        /// <seealso cref="GoogleEarth.OpenKmlFile"/>
        /// </summary>
        private void LoadFile(string Filename)
        {
            try
            {
                GoogleEarth.OpenKmlFile(Filename, 1);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.LoadKmlData"/>
        /// </summary>
        private void LoadFileNwLink(string Filename)
        {
            try
            {
                // Minimal KML holding one NetworkLink called Update whose href is filled in below.
                String LinkFile = "<kml><NetworkLink>"
                                   + "  <name>Update</name>"
                                   + "  <Link>"
                                   + "    <href>%Luenk%</href>"
                                   + "</Link></NetworkLink></kml>";
                LinkFile = LinkFile.Replace("%Luenk%", Filename);

                // While StopAndKillProcess is running or has run, the load is skipped and only
                // traced.
                if (!_bKilling)
                {
                    GoogleEarth.LoadKmlData(ref LinkFile);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(String.Format("Wants to LoadKmlData NetworkLink {0}, while _bKilling GE", Filename));
                }
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        private void ShowBalloon(FeatureGEClass Feature)
        {
            try
            {
                GoogleEarth.ShowDescriptionBalloon(Feature);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        private void HideBalloon()
        {
            try
            {
                GoogleEarth.HideDescriptionBalloons();
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.SetCamera"/>
        /// </summary>
        public void SetCameraPosition(double lat, double lon, double alt, double ran,
                                       double til, double spe)
        {
            try
            {
                // Azimuth is always 0 and the altitude is relative to ground here; spe is passed
                // as the speed argument of SetCamera.
                CameraInfoGEClass cam = new CameraInfoGEClass();
                cam.FocusPointLatitude = lat;
                cam.FocusPointLongitude = lon;
                cam.FocusPointAltitude = alt;
                cam.Tilt = til;
                cam.Range = ran; cam.Azimuth = 0.0;
                cam.FocusPointAltitudeMode = AltitudeModeGE.RelativeToGroundAltitudeGE;
                GoogleEarth.SetCamera(cam, spe);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        public void SetCameraPosition(ICameraInfoGE camPos, double speed)
        {
            try
            {
                // Values from any ICameraInfoGE are copied into a new CameraInfoGEClass because
                // the private SetCamera wrapper takes the class type.
                CameraInfoGEClass cam = new CameraInfoGEClass();
                cam.Azimuth = camPos.Azimuth;
                cam.FocusPointAltitude = camPos.FocusPointAltitude;
                cam.FocusPointAltitudeMode = camPos.FocusPointAltitudeMode;
                cam.FocusPointLatitude = camPos.FocusPointLatitude;
                cam.FocusPointLongitude = camPos.FocusPointLongitude;
                cam.Range = camPos.Range;
                cam.Tilt = camPos.Tilt;
                SetCamera(cam, speed);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }

        public void SetCameraPositionToFeatureview(FeatureGE feature)
        {
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetCamera"/>
        /// </summary>
        public CameraInfoGE GetCameraInfo()
        {
            try
            {
                return GoogleEarth.GetCamera(0);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
            return new CameraInfoGEClass(); ;
        }

        /// <summary>
        /// <seealso cref="GoogleEarth.SetCamera"/>
        /// </summary>
        private void SetCamera(CameraInfoGEClass cam, double speed)
        {
            try
            {
                GoogleEarth.SetCamera(cam, speed);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.SetCameraParams"/>
        /// </summary>
        private void SetCameraParams(double lat, double lon, double alt, double ran,
                                       double til, double hea, double speed)
        {
            try
            {
                // Unlike SetCameraPosition, this passes the altitude as absolute.
                GoogleEarth.SetCameraParams(lat, lon, alt,
                AltitudeModeGE.AbsoluteAltitudeGE, ran, til, hea, speed);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetPointOnTerrainFromScreenCoords"/>
        /// </summary>
        public GPSData GetPointOnTerrainFromScreenCoords(double x, double y)
        {
            // A default GPSData is returned when the screen point is projected onto the globe or
            // the call throws, so callers cannot tell those cases from a real point by the return
            // type alone.
            GPSData PointOnTerrain = new GPSData();
            try
            {
                EARTHLib.PointOnTerrainGE poT = GoogleEarth.GetPointOnTerrainFromScreenCoords(x, y);
                if (poT.ProjectedOntoGlobe == 0)
                {// momentane position ist auf Erde
                    PointOnTerrain.Lat = poT.Latitude;
                    PointOnTerrain.Lon = poT.Longitude; ;
                    PointOnTerrain.Alt = poT.Altitude; ;
                }
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
            return PointOnTerrain;
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetFeatureByHref"/>
        /// </summary>
        private FeatureGE GetFeatureByHref(string Href)
        {
            try
            {
                return GoogleEarth.GetFeatureByHref(Href);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
            return new FeatureGEClass();
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetFeatureByName"/>
        /// </summary>
        private FeatureGE GetFeatureByName(string name)
        {
            try
            {
                // An empty name skips the COM call and returns the empty fallback feature.
                if (name.Length > 0)
                    return GoogleEarth.GetFeatureByName(name);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
            return new FeatureGEClass();
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.SaveScreenShot"/>
        /// </summary>
        private void SaveScreenshot(string Filename, int quality)
        {
            try
            {
                GoogleEarth.SaveScreenShot(Filename, quality);
            }
            catch (Exception e)
            {
                String s = e.Message;
                e = null;
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.AutoPilotSpeed"/>
        /// </summary>
        private double AutoPilotSpeed
        {
            get { return GoogleEarth.AutoPilotSpeed; }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.StreamingProgressPercentage"/>
        /// </summary>
        private double StreamingProgress
        {
            get { return GoogleEarth.StreamingProgressPercentage; }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.ElevationExaggeration"/>
        /// </summary>
        private double Elavation
        {
            get
            {
                // Reads 0.0 while killing, without touching the COM object.
                if (_bKilling)
                    return 0.0;
                return GoogleEarth.ElevationExaggeration;
            }
            set
            {
                // Clamped to 0..MaxElevation: 3.5 writes 2.0, -1 writes 0.0 and 1.2 is written as
                // given.
                if (value > MaxElevation)
                {
                    GoogleEarth.ElevationExaggeration = MaxElevation;
                }
                else if (value < (double)0.0)
                {
                    GoogleEarth.ElevationExaggeration = (double)0.0;
                }
                else
                {
                    GoogleEarth.ElevationExaggeration = value;
                }
            }
        }

        /// <summary>
        /// <seealso cref="GoogleEarth.GetMainHwnd"/>
        /// </summary>
        public IntPtr MainWidget
        {
            get
            {
                // Zero is returned while killing, when Start has not produced an object, or before
                // the application reports it is initialised.
                if (_bKilling)
                    return new IntPtr(0);
                try
                {
                    if (GoogleEarth == null || GoogleEarth.IsInitialized() == 0)
                        return new IntPtr(0);
                    // GetMainHwnd returns an integer handle that is wrapped in an IntPtr.
                    return new IntPtr(GoogleEarth.GetMainHwnd());
                }
                catch (System.InvalidCastException)
                { // GoogleEarth is not available in RCP-App
                    return new IntPtr(0);
                }
            }
        }
        /// <summary>
        /// <seealso cref="GoogleEarth.GetRenderHwnd"/>
        /// </summary>
        public IntPtr RenderWidget
        {
            get
            {
                // Same guards and fallbacks as MainWidget, for the render window instead of the
                // main window.
                if (_bKilling)
                    return new IntPtr(0);
                try
                {
                    if (GoogleEarth == null || GoogleEarth.IsInitialized() == 0)
                        return new IntPtr(0);
                    return new IntPtr(GoogleEarth.GetRenderHwnd());
                }
                catch (System.InvalidCastException)
                { // GoogleEarth is not available in RCP-App
                    return new IntPtr(0);
                }
            }
        }



        #endregion

        #region Interop Methods

        /// <summary>
        /// Method waits for subprocess to initialize
        /// </summary>
        /// <returns>state of subprocess</returns>
        public GoogleEarthState WaitForProcess()
        {
            // Does not block: it checks once and only ever moves the state to Started_Ready, so
            // callers poll it repeatedly after Start.
            if (GoogleEarth != null && GoogleEarth.IsInitialized() == 1)
            {
                Trace.WriteLine("GoogleEarth is initialized");
                _State = GoogleEarthState.Started_Ready;
            }

            return _State;
        }

        /// <summary>
        /// Tries to stop process and kills it in worst case.
        /// </summary>
        public void StopAndKillProcess()
        {
            // Set first so getters and network-link loads stop using the COM object while
            // processes are being closed.
            _bKilling = true; // we are not allowed anymore to change things
            Process[] list = System.Diagnostics.Process.GetProcessesByName(googleearth);
            // Up to 10 rounds: each process is asked to close its main window, given 1 second,
            // then killed; the list is refreshed and the loop ends once none remain, else it
            // sleeps 1 second, so a stubborn process can hold the caller for more than 20 seconds.
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    foreach (Process p in list)
                    {
                        bool retVal = p.CloseMainWindow();
                        retVal = p.WaitForExit(1000);
                        if (retVal == false)
                        {
                            p.Kill();
                        }
                    }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }
                list = System.Diagnostics.Process.GetProcessesByName(googleearth);
                if (list.Count() < 1)
                    break;
                Thread.Sleep(1000);
            }
            // Set even when processes are still running after all ten rounds.
            _State = GoogleEarthState.NotAlive;
        }
        public long GetProcessPrivateMemorySize()
        {
            long privateMemorySize = 0;
            try
            {
                Process[] list = System.Diagnostics.Process.GetProcessesByName(googleearth);
                // With no process or more than one of that name, 0 is returned.
                if (list != null && list.Count() == 1)
                {
                    privateMemorySize = list[0].PrivateMemorySize64;
                }
            }
            catch (InvalidOperationException)
            { }
            return privateMemorySize;
        }

        private const long maxGoogleEarthPrivateBytes = 1073741250;

        /// <summary>
        /// Only reports whether private memory is above the limit; it does not restart anything.
        /// With no process or several processes the size is 0, so it returns false.
        /// </summary>
        public bool RestartOnTooMuchMemoryConsume()
        {
            if (GetProcessPrivateMemorySize() > maxGoogleEarthPrivateBytes)
            {
                return true;
            }
            return false;
        }
        #endregion



        #region Members

        /// <summary>
        /// Upper bound used by the Elavation setter.
        /// </summary>
        private double MaxElevation
        {
            get
            {
                return 2.0;
            }
        }
        private long CurrentSpeed
        {
            // Clamped to 0..200: 250 stores 200, -5 stores 0 and 120 stores 120.
            set
            {
                if (value < 0)
                    _currentSpeed = 0;
                else if (value > 200)
                    _currentSpeed = 200;
                else
                    _currentSpeed = value;
            }
            get { return _currentSpeed; }
        }

        #endregion

        #region Thread-Functions

        private void AutoCloseConnectionWarningPopups()
        {
            // Waits 1000 * 60 * 3 ms, that is 3 minutes, before looking for popups.
            System.Threading.Thread.Sleep(1000 * 60 * 3);

            Process[] list = null;
            list = System.Diagnostics.Process.GetProcessesByName(googleearth);

            // Does nothing unless exactly one process of that name exists.
            if (list.Length == 1)
            {
                const uint WM_IME_KEYDOWN = 0x0290;
                int hWnd;

                // hWnd is refreshed on every check, and the counter runs from 10 down to 0, so at
                // most 11 Tab and Enter pairs are sent before giving up.
                for (int counter = 10; (IsGoogleEarthMessageBoxOpen(list[0].Id, out hWnd) && (counter > -1)); counter--)
                {
                    NativeWin32.SendMessage(hWnd, WM_IME_KEYDOWN, 9, 0); // tab key
                    NativeWin32.SetForegroundWindow(hWnd);
                    System.Threading.Thread.Sleep(100); // give window time to respond (hope that it is the foreground window otherwise enter will be send to target window)

                    NativeWin32.SendMessage(hWnd, WM_IME_KEYDOWN, 13, 0); //Enter key
                }
            }

        }

        /// <summary>
        /// Any visible top-level window of the given process counts, the first one in enumeration
        /// order is returned, and outHwnd stays 0 when none is found.
        /// </summary>
        private bool IsGoogleEarthMessageBoxOpen(int geProcessId, out int outHwnd)
        {
            // Takes a fresh snapshot of all top-level windows at this moment.
            WindowHandleList wHandles = new WindowHandleList();
            outHwnd = 0;
            foreach (IntPtr hwnd in wHandles)
            {
                // Handles are narrowed to int because the NativeWin32 calls used here take int
                // handles.
                int hwndInt = (int)hwnd;
                uint processID = 0;
                NativeWin32.GetWindowThreadProcessId(hwndInt, out processID);
                if ((int)processID == geProcessId)
                {
                    if (NativeWin32.IsWindowVisible(hwndInt) != 0)
                    {
                        outHwnd = hwndInt;
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

    }


    /// <summary>
    /// Collects every top-level window handle once, in its constructor; later windows are not
    /// added, so a new instance is needed for a current list.
    /// </summary>
    public class WindowHandleList : System.Collections.Generic.IEnumerable<System.IntPtr>, System.Collections.IEnumerator
    {
        /// <summary>
        /// Filled only by EvaluateWindow during the EnumWindows call in the constructor.
        /// </summary>
        System.Collections.Generic.List<System.IntPtr> windowHandels;

        [DllImport("user32.dll")]
        static extern int EnumWindows(EnumWindowCallBackPtr callPtr, int lPar);
        public delegate bool EnumWindowCallBackPtr(IntPtr hwnd, Int32 lParam);

        /// <summary>
        /// Returning true tells EnumWindows to go on, so every top-level window is collected.
        /// </summary>
        bool EvaluateWindow(System.IntPtr hwnd, int lParam)
        {
            windowHandels.Add(hwnd);
            return true;
        }

        public WindowHandleList()
        {
            windowHandels = new System.Collections.Generic.List<IntPtr>();
            // EnumWindows calls back synchronously, so the local delegate only has to live until
            // the call returns.
            EnumWindowCallBackPtr callPtr = new EnumWindowCallBackPtr(EvaluateWindow);
            EnumWindows(callPtr, 0);
        }


        #region IEnumerable<IntPtr> Member

        /// <summary>
        /// foreach over the generic interface uses this iterator, which starts from the first
        /// handle every time.
        /// </summary>
        System.Collections.Generic.IEnumerator<System.IntPtr> System.Collections.Generic.IEnumerable<System.IntPtr>.GetEnumerator()
        {
            foreach (IntPtr hw in windowHandels)
            {
                yield return hw;
            }
        }

        #endregion

        #region IEnumerable Member

        /// <summary>
        /// The non-generic enumerator is the instance itself, so enumerations through this
        /// interface share _position, which starts at -1 and is set back only by Reset.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerator members

        int _position = -1;

        // Declare the MoveNext method required by IEnumerator:
        bool System.Collections.IEnumerator.MoveNext()
        {
            _position++;
            // Advancing past the end keeps returning false, because _position only grows until
            // Reset.
            return (_position < windowHandels.Count);
        }

        // Declare the Reset method required by IEnumerator:
        void System.Collections.IEnumerator.Reset()
        {
            _position = -1;
        }

        // Declare the Current property required by IEnumerator:
        object System.Collections.IEnumerator.Current
        {
            get
            {
                // Reading Current before the first MoveNext or after the end indexes the list out
                // of range and throws.
                return windowHandels[_position];
            }
        }

        #endregion
    }

}
