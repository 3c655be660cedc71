namespace Siemens.Energy.Siguard.Engineer.DataDistributionModule
{
    /// <summary>
    /// The view that shows and edits the selected PDC server or PMU server and its measurement channels.
    /// </summary>
    public interface IDataDistributionDetail
    {
        void SetWaitCursor();

        void ShowInit();

        void ShowInitPDC();

        void ShowInitPMU();

        /// <summary>
        /// Every PDC value, ports and IDs included, is passed as text, while ShowPMU takes its IDs
        /// as numbers.
        /// </summary>
        void ShowPDC(string localip, string localport, string remoteport, string internalname, string pdcservername, string serverid, string remoteipaddress, string comtype, string reprate, string internalPDCServerID);

        void ShowPMU(string stationname, uint ID, int no, uint fnom);

        void ShowInformation4ThisMeasurementUsingNames(string cname, string type, string substmagn, string substangle, string MeasurementName, int No, uint MeasurementId);
    }
}
