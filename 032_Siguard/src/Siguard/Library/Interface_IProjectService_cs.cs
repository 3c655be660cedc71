using System;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;
using System.Drawing.Printing;


namespace Siemens.Energy.Siguard.Engineer.Common.Interfaces
{
    /// <summary>
    /// just the things that are needed outside Project.cs and
    /// ProjectService.cs
    /// </summary>
    public interface IProjectService : IValidator
    {

        /// <summary>
        /// Invokes a confirmation message box before the application
        /// exits. If the project is modified, asks if it should also
        /// be saved before the user.
        /// </summary>
        /// <returns>True if the application should be closed, which
        /// is when the user confirms he wants to quit. False otherwise.</returns>
        bool CheckBeforeExit();

        /// <summary>
        /// Checks whether the project is ready to be started. It is ready
        /// if the PMUConfig & the Data Distribution are present. If not,
        /// then tries to update both controls from the project directory.
        /// </summary>
        /// <returns>Returns true if the project is ready to be started, else false.</returns>
        bool IsProjectReady();

        /// <summary>
        /// Method for obtaining a new unique ID. Every object inside the
        /// project's data should have a different id ranging from 1 .. 65535,
        /// 1 being the greatest and 65535 the smallest.
        /// </summary>
        /// <returns>An unique ID.</returns>
        UInt32 GetUniqueId();

        /// <summary>
        /// Frees an unused ID for reusing when needed.
        /// </summary>
        /// <param name="id">The ID to be freed up.</param>
        void FreeUniqueId(UInt32 id);

        /// <summary>
        /// Creates a new siguardproject
        /// </summary>
        /// <returns>True if the project was created successfully</returns>
        bool CreateProject(string ProjectName);

        /// <summary>
        /// Opens an existing siguard project
        /// </summary>
        /// <returns>True if the project was open successfully</returns>
        bool OpenProject(string ProjectFileName);

        /// <summary>
        /// Closes the existing siguard project
        /// </summary>
        bool CloseProject();

        /// <summary>
        /// Saves  the existing siguard project
        /// </summary>
        bool SaveProject();

        /// <summary>
        /// Activates the existing siguard project (copies all
        /// its files to the production path). If the project
        /// data is modified, then it will be saved before
        /// the actual activation.
        /// </summary>
        bool ActivateProject();

        /// <summary>
        /// The address of a function for a printDocument's PrintPage
        /// event. Here you specify what part of the form to print.
        /// Implement this method for the form to be printed.
        /// </summary>
        void printPage(object sender, PrintPageEventArgs ev);

        /// <summary>
        /// Sets the data when trying to print a document (a form),
        /// before actually printing it
        /// </summary>
        void PreparePrinting();

        /// <summary>
        /// True if the user can still undo changes.
        /// </summary>
        bool CanUndo();

        /// <summary>
        /// True if the user can still redo changes made before.
        /// </summary>
        bool CanRedo();

        /// <summary>
        /// Perform a consistency check ( may other users modify (preparation of us) the affected files at user, at pdp ,..., then the activate might not produce what you expect. 
        /// </summary>
        bool CanSave();


        /// <summary>
        ///   Tries to find errors in access rights to RT files on the machine. Also directs user how to remedy problem.
        /// </summary>
        bool RTmight_be_prevented_from_working();



        /// <summary>
        /// set access rights on Production files for user (developer). Why ( 1) keep the backup; 2) modifying the RT machine; copy means copy or move.
        /// </summary>
        void grant_access_2_production_files(bool copy);


        /// <summary>
        /// UndoProject and RedoProject return nothing. Whether a step was available must be learned
        /// from CanUndo and CanRedo.
        /// </summary>
        void UndoProject();

        void RedoProject();

        /// <summary>
        /// Holder of the current siguard project name.
        /// </summary>
        string ProjectName { get; }

        /// <summary>
        /// returns the directory possibly containing siguard projects - read from the Settings.
        /// </summary>
        string ProjectsDir { get; }

        /// <summary>
        /// This and the following members are read-only here. Only SavedMeasurementID,
        /// CalcTreeviewIndex and GeService can be assigned through this interface.
        /// </summary>
        string InstallPath { get; }

        string MyExtension { get; }

        string MyExtFilter { get; }

        string GraphicsFileName { get; }

        /// <summary>
        /// Measurement found in the DD Treeview
        /// </summary>
        UInt32 SavedMeasurementID { get; set; }
        /// <summary>
        /// Measurement found in the DD Treeview
        /// </summary>
        Int32 CalcTreeviewIndex { get; set; }

        /// <summary>
        /// The regular and the temporary PDP config file names are exposed separately, so callers
        /// must pick the one they mean to read or write.
        /// </summary>
        string PDPConfigFileName { get; }
        string PDPConfigTempFileName { get; }

        /// <summary>
        /// Set-only: the GE service is handed in here and cannot be read back through
        /// IProjectService.
        /// </summary>
        IGEService GeService { set; }



        /// <summary>
        /// Holds the siguard project's Data object for the graphics.
        /// </summary>
        IConfigData GraphicData { get; }

        /// <summary>
        /// Holds the siguard project's Data object for the pmu configuration.
        /// </summary>
        IConfigData PMUConfigData { get; }

        /// <summary>
        /// Holds the siguard project's Data object for the data
        /// distribution configuration.
        /// </summary>
        IConfigData DataDistributionData { get; }

        /// <summary>
        /// Holds the siguard project's Data object for the calculations.
        /// </summary>
        IConfigData CalculationConfigData { get; }

        /// <summary>
        /// Holds the siguard project's Data object for the application configuration.
        /// </summary>
        IConfigData ApplicationConfigData { get; }

        /// <summary>
        /// Called when any of the project configuration modules update their data
        /// so that the others can take action.
        /// </summary>
        /// <param name="module"></param>
        void ProjectDataUpdate(eProjectUpdateType module);


        string GetRTConfig();
    }

}
