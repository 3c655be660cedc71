/*
 * Wraps a raw window handle so it can serve wherever an IWin32Window owner is expected, and
 * declares the members that the snapshot delete, import and export dialogs and the CSV save dialog
 * expose to their callers.
 */
namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    using System;
    using System.Windows.Forms;

    public class WindowHandleWrapper : IWin32Window
    {
        #region Implementation of IWin32Window

        /// <summary>
        /// Stores the handle exactly as passed, with no validation.
        /// </summary>
        public WindowHandleWrapper(IntPtr ip)
        {
            Handle = ip;
        }

        public IntPtr Handle
        {
            get;
            // The private setter means only the constructor can set the handle.
            private set;
        }


        #endregion
    }

    public interface IDeleteSnapShotDialog
    {
        void SetTimeSlices(System.Collections.Generic.List<TimeslicepInfo> TimeSlices);
        string TimeSlice { get; }
        void Close();
    }


    public interface ISaveToCsvDialog
    {
        string CsvName { get; set; }
        void SetLocator(string LocLeft, string LocRight);
        void Close();
    }

    public interface IExportSnapShotDialog
    {
        string SnapShotName { get; set; }
        void SetLocator(string Loc1, string Loc2);
        void Close();
    }


    public interface IImportSnapShotDialog
    {
        void SetTimeSlices(System.Collections.Generic.List<TimeslicepInfo> TimeSlices);
        string TimeSlice { get; }
        void EnableOk(bool Enable);
        void Close();
    }
}
