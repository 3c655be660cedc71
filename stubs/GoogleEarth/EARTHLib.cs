// Stand-in for EARTHLib, the COM interop library of Google Earth (its out-of-process server
// googleearth.exe). Google Earth does not exist on this machine: creating its application object fails
// as COM does for a class that is not registered, so the UI's Google Earth instance reports that Google
// Earth could not be started. The feature and camera objects are plain data holders, as the UI also
// creates them itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EARTHLib
{
    public enum AppTypeGE
    {
        UnknownAppGE = 0,
        FreeAppGE,
        ProAppGE,
        PlusAppGE,
        EnterpriseClientAppGE
    }

    public enum AltitudeModeGE
    {
        RelativeToGroundAltitudeGE = 1,
        AbsoluteAltitudeGE = 2
    }

    public interface IFeatureCollectionGE : IEnumerable
    {
        int Count { get; }
    }

    public interface IFeatureGE
    {
        string Name { get; }
        int Visibility { get; set; }
        IFeatureCollectionGE GetChildren();
    }

    public interface FeatureGE : IFeatureGE
    {
    }

    public class FeatureCollectionGEClass : IFeatureCollectionGE
    {
        private readonly List<IFeatureGE> _features = new List<IFeatureGE>();

        public int Count
        {
            get { return _features.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _features.GetEnumerator();
        }
    }

    public class FeatureGEClass : FeatureGE
    {
        private readonly FeatureCollectionGEClass _children = new FeatureCollectionGEClass();

        public string Name { get; set; }

        public int Visibility { get; set; }

        public IFeatureCollectionGE GetChildren()
        {
            return _children;
        }
    }

    public interface ICameraInfoGE
    {
        double FocusPointLatitude { get; set; }
        double FocusPointLongitude { get; set; }
        double FocusPointAltitude { get; set; }
        AltitudeModeGE FocusPointAltitudeMode { get; set; }
        double Range { get; set; }
        double Tilt { get; set; }
        double Azimuth { get; set; }
    }

    public interface CameraInfoGE : ICameraInfoGE
    {
    }

    public class CameraInfoGEClass : CameraInfoGE
    {
        public double FocusPointLatitude { get; set; }
        public double FocusPointLongitude { get; set; }
        public double FocusPointAltitude { get; set; }
        public AltitudeModeGE FocusPointAltitudeMode { get; set; }
        public double Range { get; set; }
        public double Tilt { get; set; }
        public double Azimuth { get; set; }
    }

    public interface PointOnTerrainGE
    {
        double Latitude { get; }
        double Longitude { get; }
        double Altitude { get; }
        int ProjectedOntoGlobe { get; }
    }

    /// <summary>Google Earth's application object: its COM class is not registered here.</summary>
    public class ApplicationGEClass
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public ApplicationGEClass()
        {
            throw new COMException("Google Earth is not installed: its COM class is not registered.", REGDB_E_CLASSNOTREG);
        }

        public AppTypeGE VersionAppType { get { throw NotRunning(); } }
        public double AutoPilotSpeed { get { throw NotRunning(); } }
        public double StreamingProgressPercentage { get { throw NotRunning(); } }
        public double ElevationExaggeration { get { throw NotRunning(); } set { throw NotRunning(); } }
        public int IsOnline() { throw NotRunning(); }
        public int IsInitialized() { throw NotRunning(); }
        public void Login() { throw NotRunning(); }
        public FeatureGE GetHighlightedFeature() { throw NotRunning(); }
        public IFeatureCollectionGE GetLayersDatabases() { throw NotRunning(); }
        public FeatureGE GetMyPlaces() { throw NotRunning(); }
        public void LoadKmlData(ref string kmlData) { throw NotRunning(); }
        public void OpenKmlFile(string fileName, int suppressMessages) { throw NotRunning(); }
        public void ShowDescriptionBalloon(FeatureGE feature) { throw NotRunning(); }
        public void HideDescriptionBalloons() { throw NotRunning(); }
        public void SetCamera(CameraInfoGE camera, double speed) { throw NotRunning(); }
        public CameraInfoGE GetCamera(int considerTerrain) { throw NotRunning(); }
        public void SetCameraParams(double lat, double lon, double alt, AltitudeModeGE altMode, double range, double tilt, double azimuth, double speed) { throw NotRunning(); }
        public PointOnTerrainGE GetPointOnTerrainFromScreenCoords(double screenX, double screenY) { throw NotRunning(); }
        public FeatureGE GetFeatureByHref(string href) { throw NotRunning(); }
        public FeatureGE GetFeatureByName(string name) { throw NotRunning(); }
        public void SaveScreenShot(string fileName, int quality) { throw NotRunning(); }
        public int GetMainHwnd() { throw NotRunning(); }
        public int GetRenderHwnd() { throw NotRunning(); }

        private static COMException NotRunning()
        {
            return new COMException("Google Earth is not running.");
        }
    }
}
