/*
 * Wraps the EARTHLib COM automation object of a Google Earth process in a lazily created
 * singleton. The constructor looks for running "googleearth" processes and asks the user whether
 * to kill them, and the finalizer kills the process unless
 * goolgeearth_already_run_by_other_application is true. Start creates the COM object in the
 * GoogleEarth field and logs in for some app types. WaitForProcess then polls IsInitialized to
 * report readiness. The other members search the layer trees, switch layer visibility, load KML
 * from files, strings, XML or a network link, and drive the camera. Most private COM wrappers
 * catch exceptions, report them through ErrorInfoHandler.Show, and return a new empty COM object
 * instead of null.
 */
using System;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using System.Collections.Generic;
using System.Diagnostics;
using EARTHLib;
using System.Windows.Forms;
using System.Xml;
using System.Linq;
using System.IO;

namespace Siemens.Energy.Siguard.Engineer.Domain.Services
{
    public class GoogleEarthInstance
    {
        /// <summary>
        /// Process.GetProcessesByName matches the process name without its ".exe" extension, so
        /// this name is used as it stands for every lookup and kill.
        /// </summary>
        public const string googleearth = "googleearth";
        /// <summary>
        /// Filled on the first read of Instance, with no locking around the check. The Push methods
        /// also use it as their lock object.
        /// </summary>
        static GoogleEarthInstance m_Instance = null; 
        /// <summary>
        /// Lifecycle values returned by WaitForProcess. In the shown code only Started_Ready is
        /// ever assigned, so until then _State keeps its default NotAlive (0).
        /// </summary>
        public enum GoogleEarthState
        {
            NotAlive = 0,
            Started_WaitForInitializing= 1,
            Started_Ready=2,
            Started_Stopping=3,
            Started_FailedToStart = 4
        }

        /// <summary>
        /// The first access runs the private constructor, which queries processes and may block on
        /// a Yes/No message box before returning.
        /// </summary>
        public static GoogleEarthInstance Instance
        {
            get
            {
                if (m_Instance== null)
                {   
                    m_Instance = new GoogleEarthInstance();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Read only by the finalizer: when false, the finalizer kills every process named
        /// googleearth.
        /// </summary>
        public bool goolgeearth_already_run_by_other_application;
        public static void FreeInstance()
        {
            GoogleEarthInstance dummy = m_Instance;
        }

        /// <summary>
        /// Private, so the only way to get an instance is through Instance. With no matching
        /// process, the flag ends false. Otherwise the user chooses: Yes kills the processes and
        /// checks again, and No leaves them running and sets the flag to true.
        /// </summary>
        private GoogleEarthInstance()
        {
            Process[] pList = null;
            int numberRunningGoogleEarth = 0;
            pList = Process.GetProcessesByName(googleearth);

            foreach (var p in pList)
            {
                // The loop only counts, so the result equals pList.Length.
                numberRunningGoogleEarth++;
            }
            if (numberRunningGoogleEarth > 0)
            {
                if (MessageBox.Show(
                      "Googleearth is already run (by another application). Shall we kill it?  ",
                      "Press 'Yes' (Kill it. Reserve a new instance for us. ) or 'No' (do not touch the other application's Googleearth. ) ",
                          MessageBoxButtons.YesNo,
                          MessageBoxIcon.Question) == DialogResult.Yes)
                { 
                    StopAndKillProcess();
                    // A fresh query is needed because StopAndKillProcess gives up after its retry
                    // loop without reporting whether processes are still alive.
                    pList = Process.GetProcessesByName(googleearth);
                    if (pList.Count() > 0)
                    {
                        MessageBox.Show( " could not kill Googleearth. So we cannot get an instance of Googleearth. You will not be able to use Grpahics. ");
                    }
                    else
                    {
                        goolgeearth_already_run_by_other_application = true;
                    }

                }
                else
                {
                    goolgeearth_already_run_by_other_application = true;
                }
            }
            else
            {
                goolgeearth_already_run_by_other_application = false;
            }
        }


        /// <summary>
        /// Runs when the garbage collector finalizes the singleton, usually at process shutdown.
        /// StopAndKillProcess targets every process named googleearth, not just one started through
        /// this class.
        /// </summary>
        ~GoogleEarthInstance()
        {
            if  (goolgeearth_already_run_by_other_application == false )
                 StopAndKillProcess();
        }
        /// <summary>
        /// Creating ApplicationGEClass starts Google Earth or attaches to it through COM. Every
        /// other wrapper dereferences GoogleEarth, so Start has to succeed before they are useful.
        /// On failure the exception is traced and shown, GoogleEarth stays null, and the method
        /// returns early.
        /// </summary>
        public void Start()
        {
            try
            {
                GoogleEarth = new EARTHLib.ApplicationGEClass();
            }
            catch (System.Exception ex)
            {
                Trace.WriteLine("GoogleEarth exception: " + ex.Message + ", " + ex.StackTrace + "\n GoogleEarth =" + (GoogleEarth == null ? "null" : GoogleEarth.IsOnline().ToString()));
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "Start()");
            }

            if (GoogleEarth == null)
            {
                Trace.WriteLine("GoogleEarth = null");
                return;
            }

            // Locks on the COM object while reading the edition type. Login is called only for the
            // Enterprise client and Pro types, and all other types skip it.
            lock (GoogleEarth)
            {
                GoogleEarthAppType = GoogleEarth.VersionAppType;
                if (GoogleEarthAppType == EARTHLib.AppTypeGE.EnterpriseClientAppGE)
                {
                    GoogleEarth.Login();
                }
                else if (GoogleEarthAppType == EARTHLib.AppTypeGE.ProAppGE)
                {
                    GoogleEarth.Login();
                }
            }

        }
        /// <summary>
        /// Depth-first search that checks a node before its children, using an exact,
        /// case-sensitive name match and returning the first hit. A null node yields null. For
        /// example, searching "A" in a tree with root "X" whose children are "A" and a subtree that
        /// also holds "A" returns the first child "A".
        /// </summary>
        private IFeatureGE findLayer(String Name, IFeatureGE node)
        {
            if (node == null)
                return null;
            if (node.Name == Name)
                return node;

            IFeatureCollectionGE children = node.GetChildren();
            foreach (IFeatureGE child in children)
            {
                IFeatureGE res = findLayer(Name, child);
                if (res != null)
                    return res;
            }
            return null;
        }

        /// <summary>
        /// My Places is searched before Temporary Places, so a name present in both resolves to the
        /// My Places feature. When a getter fails, it returns an empty FeatureGEClass, so the
        /// search runs over an empty node instead of failing on null.
        /// </summary>
        public IFeatureGE GetLayer(String Name)
        {
            IFeatureGE res = null;
            res = findLayer(Name, GetMyPlaces());
            if (res == null)
                res = findLayer(Name, GetTemporaryPlaces());
            return res;
        }
        /// <summary>
        /// Looks each requested name up under Temporary Places only. Names that are not found are
        /// simply absent from the returned dictionary.
        /// </summary>
        public IDictionary<string, IFeatureGE> getTempLayers(IEnumerable<string> names)
        {
            IFeatureGE temporary = GetTemporaryPlaces();
            IFeatureCollectionGE ch = temporary.GetChildren();
            Dictionary<string, IFeatureGE> dd= new Dictionary<string, IFeatureGE>();
            
            foreach (string name in names)
            {
                // findLayers starts from the child collection, so a name matching the Temporary
                // Places node itself is not returned.
                IFeatureGE tmp = findLayers(name, ch);
                if ( tmp != null && !dd.ContainsKey(tmp.Name))
                {
              
                    dd.Add(name, tmp);
                }
          }
            return dd;
        }

        /// <summary>
        /// Same first-match, node-before-children search as findLayer, but it starts from a
        /// collection and skips null child collections. OfType drops items that do not implement
        /// IFeatureGE.
        /// </summary>
        IFeatureGE findLayers(string name, IFeatureCollectionGE fc)
        {
            IEnumerable<IFeatureGE> l1 = fc.OfType<IFeatureGE>();
            foreach (IFeatureGE f1 in l1)
            {
                if (f1.Name == name)
                    return f1;
                IFeatureCollectionGE fc2 = f1.GetChildren();
                if (fc2 != null)
                {
                    IFeatureGE res = findLayers(name, fc2);
                    if (res != null)
                        return res;

                }

            }
            return null;
        }


        /// <summary>
        /// Like the other private getters below, it returns a new empty COM object when the call
        /// throws, so the catch path never returns null.
        /// </summary>
        private FeatureGE GetHighlightedFeature()
        {
            try
            {
                return GoogleEarth.GetHighlightedFeature();
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetHighlightedFeature()");
            }
            return new FeatureGEClass();
        }
        private IFeatureCollectionGE GetLayersDatabases()
        {
            try
            {
                return GoogleEarth.GetLayersDatabases();
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetLayersDatabases()");
            }
            return new FeatureCollectionGEClass();
        }
        private FeatureGE GetTemporaryPlaces()
        {
            try
            {
                return GoogleEarth.GetTemporaryPlaces();
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetTemporaryPlaces()");
            }
            return new FeatureGEClass();
        }
        private FeatureGE GetMyPlaces()
        {
            try
            {
                return GoogleEarth.GetMyPlaces();
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetMyPlaces()");
            }
            return new FeatureGEClass();
        }
        /// <summary>
        /// Only the top-level entries of the layer databases are compared, not their descendants.
        /// Every entry with the given name is made visible (Visibility 1).
        /// </summary>
        public void ShowInDataBase(string Name)
        {
            IFeatureCollectionGE tmpcollection = GetLayersDatabases();
            foreach (IFeatureGE cF in tmpcollection)
            {
                if (cF.Name == Name)
                    cF.Visibility = 1;
            }
        }
        /// <summary>
        /// Mirror of ShowInDataBase: sets Visibility 0 on each top-level database entry whose name
        /// matches.
        /// </summary>
        public void HideInDataBase(string Name)
        {
            IFeatureCollectionGE tmpcollection = GetLayersDatabases();
            foreach (IFeatureGE cF in tmpcollection)
            {
                if (cF.Name == Name)
                    cF.Visibility = 0;
            }
        }
        /// <summary>
        /// Applies hideDataBaseExceptRek to each top-level database layer and its whole subtree.
        /// Example: given {"Roads": true, "Borders": false}, Roads is shown, Borders keeps its
        /// current visibility, and every other layer is hidden.
        /// </summary>
        public void HideDataBaseExcept(IDictionary<string, bool> ShownLayer)
        {
            IFeatureCollectionGE tmpcollection = GetLayersDatabases();
            foreach (IFeatureGE cF in tmpcollection)
            {
                hideDataBaseExceptRek(ShownLayer, cF);
            }
        }
        /// <summary>
        /// Recursion continues into the children even after a parent is hidden, so each descendant
        /// gets its own decision from the dictionary.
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

            IFeatureCollectionGE children = feature.GetChildren();
            foreach (IFeatureGE child in children)
            {
                hideDataBaseExceptRek(ShownLayer, child);
            }
        }

        public void PushFile(string filename)
        {
            // Loads are serialized through the singleton's monitor. Calling this before Instance
            // has ever been read would lock on null and throw.
            lock (m_Instance)
            {
                LoadFile(filename);
            }
        }
        public void PushUpdate(string filename)
        {
            lock (m_Instance)
            {
                LoadFileNwLink(filename);
            }
        }
        public void PushString(string kml)
        {
            lock (m_Instance)
            {
                LoadData(kml);
            }
        }
        /// <summary>
        /// Serializes the document to a string with XmlTextWriter and passes it to LoadData as KML
        /// text. Unlike the Push methods above, it takes no lock.
        /// </summary>
        public void PushXmlDocument(XmlDocument XmlDoc)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            XmlDoc.WriteTo(xw);
            string str = sw.ToString();
            LoadData(str);
        }

        private void LoadData(string KmlData)
        {
            try
            {
                // LoadKmlData takes its string by ref, so the parameter itself is passed with ref.
                GoogleEarth.LoadKmlData(ref KmlData);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "LoadData");
                ex = null;
            }
        }

        private void LoadFile(string Filename)
        {
            try
            {
                GoogleEarth.OpenKmlFile(Filename, 0);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "LoadFile");
                ex = null;
            }
        }

        /// <summary>
        /// Wraps the file path in a minimal NetworkLink KML named "Update" whose href is the path.
        /// Google Earth then loads the file through that link instead of opening it directly.
        /// </summary>
        private void LoadFileNwLink(string Filename)
        {
            try
            {
                string kml = "<kml><NetworkLink><name>Update</name><Link><href>%L%</href></Link></NetworkLink></kml>";
                // The path is substituted literally for the %L% marker, for example "C:\a.kml"
                // gives <href>C:\a.kml</href>.
                kml = kml.Replace("%L%", Filename);
                GoogleEarth.LoadKmlData(ref kml);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "LoadFileNwLink");
                ex = null;
            }
        }


        private void ShowBalloon(EARTHLib.FeatureGEClass Feature)
        {
            try
            {
                GoogleEarth.ShowDescriptionBalloon(Feature);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "ShowBalloon");
                ex = null;
            }
        }

        private void HideBalloon()
        {
            try
            {
                GoogleEarth.HideDescriptionBalloons();
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "HideBalloon");
                ex = null;
            }
        }


        /// <summary>
        /// Builds a camera with azimuth fixed at 0 and an altitude relative to the ground. ran is
        /// the range, til the tilt, and spe is passed through as the SetCamera speed.
        /// </summary>
        public void SetCameraPosition(double lat, double lon, double alt, double ran, double til, double spe)
        {
            try
            {
                EARTHLib.CameraInfoGEClass cam = new CameraInfoGEClass();
                cam.FocusPointLatitude = lat;
                cam.FocusPointLongitude = lon;
                cam.FocusPointAltitude = alt;
                cam.Tilt = til;
                cam.Range = ran;
                cam.Azimuth = 0;
                cam.FocusPointAltitudeMode = EARTHLib.AltitudeModeGE.RelativeToGroundAltitudeGE;
                GoogleEarth.SetCamera(cam, spe);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "SetCameraPosition");
                ex = null;
            }
        }
        /// <summary>
        /// Copies every field of camPos into a new CameraInfoGEClass, because SetCamera takes the
        /// concrete class rather than the interface. Errors are caught by both this method and
        /// SetCamera.
        /// </summary>
        public void SetCameraPosition(EARTHLib.ICameraInfoGE camPos, double speed)
        {
            try
            {
                EARTHLib.CameraInfoGEClass cam = new CameraInfoGEClass();
                cam.Azimuth = camPos.Azimuth;
                cam.FocusPointAltitude = camPos.FocusPointAltitude;
                cam.FocusPointAltitudeMode = camPos.FocusPointAltitudeMode;
                cam.FocusPointLatitude = camPos.FocusPointLatitude;
                cam.FocusPointLongitude = camPos.FocusPointLongitude;
                cam.Range = camPos.Range;
                cam.Tilt = camPos.Tilt;
                SetCamera(cam, speed);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "SetCameraPosition");
                ex = null;
            }
        }
        public void SetCameraPositionToFeatureview(EARTHLib.FeatureGE feature)
        {
        }

        public EARTHLib.CameraInfoGE GetCameraInfo()
        {
            try
            {
                // On failure, this returns a new, default CameraInfoGEClass instead of null.
                return GoogleEarth.GetCamera(0);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetCameraInfo");
                ex = null;
            }
            return new CameraInfoGEClass();
        }

        private void SetCamera(EARTHLib.CameraInfoGEClass cam, double speed)
        {
            try
            {
                GoogleEarth.SetCamera(cam, speed);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "SetCamera");
                ex = null;
            }
        }

        /// <summary>
        /// Uses absolute altitude, unlike the first SetCameraPosition overload, which uses
        /// relative-to-ground.
        /// </summary>
        private void SetCameraParams(double lat, double lon, double alt, double ran, double til, double hea, double speed)
        {
            try
            {
                GoogleEarth.SetCameraParams(
                   lat,
                   lon,
                   alt,
                   AltitudeModeGE.AbsoluteAltitudeGE,
                   ran,
                   til,
                   hea,
                   speed);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "SetCameraParams");
                ex = null;
            }
        }
        /// <summary>
        /// Starts from a default GPSData and fills Lat, Lon and Alt only when ProjectedOntoGlobe is
        /// 0. A point projected onto the globe, or a COM error, returns the default values.
        /// </summary>
        public GPSData GetPointOnTerrainFromScreenCoords(double x, double y)
        {
            GPSData gpsData1 = new GPSData();
            try
            {
                PointOnTerrainGE TerrainPoint = GoogleEarth.GetPointOnTerrainFromScreenCoords(x, y);
                if (TerrainPoint.ProjectedOntoGlobe == 0) // So the mesh is displayed and we get a Point
                {
                    gpsData1.Lat = TerrainPoint.Latitude;
                    gpsData1.Lon = TerrainPoint.Longitude;
                    gpsData1.Alt = TerrainPoint.Altitude;
                }

            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetPointOnTerrainFromScreenCoords");
                ex = null;
            }
            return gpsData1;
        }


        private FeatureGE GetFeatureByHref(string Href)
        {
            try
            {
                return GoogleEarth.GetFeatureByHref(Href);

            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetFeatureByHref");
                ex = null;
            }
            return new FeatureGEClass();
        }
        private FeatureGE GetFeatureByName(string name)
        {
            try
            {
                // An empty name skips the COM call and falls through to the empty feature. A null
                // name throws on Length, which is caught and shown.
                if (name.Length > 0)
                    return GoogleEarth.GetFeatureByName(name);

            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "GetFeatureByName");
                ex = null;
            }
            return new FeatureGEClass();
        }

        private void SaveScreenshot(string Filename, int quality)
        {
            try
            {
                GoogleEarth.SaveScreenShot(Filename, quality);
            }
            catch (System.Exception ex)
            {
                String dummy = ex.Message;
                ErrorInfoHandler.Show((ex.Message.ToString() + ex.StackTrace.ToString()), "SaveScreenshot");
                ex = null;
            }
        }
     

        /// <summary>
        /// Read-only pass-through to the COM property, so it fails with NullReferenceException when
        /// read before Start has set GoogleEarth.
        /// </summary>
        double AutoPilotSpeed
        {
            get
            {
                return (GoogleEarth.AutoPilotSpeed);
            }
        }
        double StreamingProgress
        {
            get
            {
                return GoogleEarth.StreamingProgressPercentage;
            }
        }
        double Elavation
        {
            get
            {
                return GoogleEarth.ElevationExaggeration;
            }
            set
            {
                // Clamps to the range 0 to MaxElevation, so 3.5 becomes 2, -1 becomes 0, and 1.5
                // is set unchanged.
                double maxEv = MaxElevation;
                if (value > maxEv)
                {
                    GoogleEarth.ElevationExaggeration = maxEv;
                }
                else if (value < 0)
                {
                    GoogleEarth.ElevationExaggeration = 0;
                }
                else
                {
                    GoogleEarth.ElevationExaggeration = value;
                }
            }
        }

        private double MaxElevation
        {
            get
            {
                return 2;
            }
        }

        private long m_CurrentSpeed;
        /// <summary>
        /// The setter clamps to 0 to 200: -5 becomes 0, 250 becomes 200, and 120 is stored as is.
        /// </summary>
        private long CurrentSpeed
        {
            get
            {
                return this.m_CurrentSpeed;
            }
            set
            {
                if (value < 0)
                {
                    this.m_CurrentSpeed = 0;
                }
                else if (value > 200)
                {
                    this.m_CurrentSpeed = 200;
                }
                else
                {
                    this.m_CurrentSpeed = value;
                }
            }
        }
        private EARTHLib.ApplicationGEClass GoogleEarth;
        private EARTHLib.AppTypeGE GoogleEarthAppType;
        /// <summary>
        /// Returns the render window handle once IsInitialized is non-zero, and IntPtr.Zero before
        /// that.
        /// </summary>
        public System.IntPtr RenderWidget
        {
            get
            {
                if (GoogleEarth.IsInitialized() != 0)
                    return new System.IntPtr( GoogleEarth.GetRenderHwnd());
                else
                    return new System.IntPtr(0);
            }
        }
        /// <summary>
        /// Same rule as RenderWidget, but for the main window handle.
        /// </summary>
        public System.IntPtr MainWidget
        {
            get
            {
                if (GoogleEarth.IsInitialized() != 0)
                    return new System.IntPtr( GoogleEarth.GetMainHwnd());
                else
                    return new System.IntPtr(0);
            }
        }


        //Make this volatile so that we don't need lock
        volatile GoogleEarthState _State;

        ///* Queries GoogleEarthInstance to see whether it is up and running */
        public GoogleEarthState WaitForProcess()
        {
            // A single non-blocking check: without a COM object, or before IsInitialized returns
            // 1, the previous _State is returned unchanged. Nothing in the shown code resets the
            // Ready state.
            if (GoogleEarth != null)
            {
                if (GoogleEarth.IsInitialized() == 1)
                {
                    Trace.WriteLine("GoogleEarth is initialized");
                    _State = GoogleEarthState.Started_Ready;
                }
            }
            return _State;
        }
        /// <summary>
        /// Makes at most 10 rounds, each killing every live googleearth process, sleeping one
        /// second and querying again. It returns as soon as none remain, so it can block for about
        /// 10 seconds.
        /// </summary>
        public void StopAndKillProcess()
        {
            Process[] pList = Process.GetProcessesByName(googleearth);
            for (int i = 0; i < 10; i++)
            {
                if (pList.Count() < 1)
                {
                    return;
                }
                try
                {
                    foreach (var p in pList)
                    {
                        if ( p.HasExited == false )
                          p.Kill();
                    }
                }
                catch (System.Exception ex)
                {
                    // An exception from Kill or HasExited, for example when a process exits in
                    // between, ends that round's foreach. The next round tries again.
                    String dummy = ex.Message;
                }
                // Gives the killed processes time to exit before the list is queried again.
                System.Threading.Thread.Sleep(1000);
                pList = Process.GetProcessesByName(googleearth);
            }

        }

    }
}
