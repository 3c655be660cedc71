using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Timers;
using System.Drawing.Printing;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;

using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Common.Library;
using Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces;


namespace Siemens.Energy.Siguard.Engineer.ProjectService
{
    /// <summary>
    /// The Project Service
    /// This is the main SMART Client service class
    /// </summary>
    [Service(typeof(IProjectService))]
    public class ProjectService :
                IProjectService,
                IValidator
    {

        /// <summary>
        /// Appended directly to rootPath. "D:\Data\" plus this gives "D:\Data\Engineer\Projects\".
        /// </summary>
        public static readonly string _StandardProjectsDir = Path.Combine("Engineer", "Projects") + Path.DirectorySeparatorChar;
        public static readonly string _RuntimeProjectDir = "RT" + Path.DirectorySeparatorChar;
        public const string _MyExtension = ".sef";
        /// <summary>
        /// Completed by MyExtFilter to "SIGUARD Engineering File |*.sef", a file-dialog filter in
        /// description|pattern form.
        /// </summary>
        public const string _MyExtFilter = "SIGUARD Engineering File |*";
        public const string _GraphicsConfigFileName = "GraphicConfig.xml";
        public const string _GraphicsSchemaFileName = "GraphicConfig.xsd";
        public const string _PDPConfigFileName  = "PDP_Config.xml";
        public const string _PDPSchemaFileName = "PDP_Config.xsd";
        public const string _PDPConfigTempFileName = "PDP_ConfigTemp.xml";
        public static readonly string _TemplateProjectDir = Path.Combine("Engineer", "_Template") + Path.DirectorySeparatorChar;
        /// <summary>
        /// These template names equal the project file names, so a template file copies under the
        /// same name.
        /// </summary>
        public const string _TemplateXmlFileName = "PDP_Config" + ".xml";
        public const string _TemplateXsdFileName = "PDP_Config" + ".xsd";
        public const string _TemplateGraphicsXmlFileName = "GraphicConfig" + ".xml";
        public const string _TemplateGraphicsXsdFileName = "GraphicConfig" + ".xsd";
        public const string _TemplateSefFileName = "_Template" + _MyExtension;

        /// <summary>
        /// Set by a successful open validation and cleared by CloseProject. Validate reports from
        /// it.
        /// </summary>
        private bool _bProjectLoaded = false;

        // XML Handler to convert our SIGUARD PDP Config format from and into XML
        private ConfigDataUndoWrapper _HistoryDecorator;
        private XMLConfigHandler xmlHandler = new XMLConfigHandler();
        /// <summary>
        /// Stays null until a project file is opened.
        /// </summary>
        private IDHandler idhandler = null;

        //------------------------------------------------------------
        // These data have to be saved here!
        // Otherwise after an UNDO NO will be confused!
        private uint _SavedMeasurementID;

        /// <summary>
        /// Set true by edits, undo and redo. Set false by a successful save or a close.
        /// </summary>
        private bool can_save = false;                    // Indicates whether the project can be saved or not
        /// <summary>
        /// Returns true only when there are no unsaved changes.
        /// </summary>
        public bool CheckBeforeExit()
        {
            return (can_save == false);     // may exit!
        }

        //--------------------------------------------
        #region Events
        [EventPublication("Titlebar")]  // Update the title
        public event EventHandler<EventArgs> Titlebar;

        [EventPublication("ProjectEventDataReady")]            // Project is defined
        public event EventHandler<EventArgs> ProjectReady;

        [EventPublication("ProjectEventDataEmpty")]            //Project invalidated
        public event EventHandler<EventArgs> ProjectEmpty;

        [EventPublication("ProjectUpdate", PublicationScope.Global)]          // Project has been changed
        public event EventHandler<DataEventArgs<sProjectUpdateData>> ProjectUpdate;

        [EventPublication("ProjectLoad")]            // Project Load
        public event EventHandler<EventArgs> ProjectLoad;

        [EventPublication("ProjectSave")]            // Project Save
        public event EventHandler<EventArgs> ProjectSave;

        [EventPublication("StartValidation")]            // start Validation
        public event EventHandler<EventArgs> StartValidation;
        #endregion


        #region Properties
        public string ProjectDir
        {
            get
            {
                return projectPath;
            }
        }
        public string ProjectName
        {
            get
            {
                return projectName;
            }
        }
        public string ProjectsDir
        {
            get
            {
                return rootPath + _StandardProjectsDir;
            }
        }
        public string InstallPath
        {
            get
            {
                return installpath;
            }
        }
        public string TemplateDir
        {
            get
            {
                return rootPath + _TemplateProjectDir;
            }
        }
        public string RuntimeDir
        {
            get
            {
                return rootPath + _RuntimeProjectDir;
            }
        }
        public string MyExtension
        {
            get
            {
                return _MyExtension;
            }
        }
        public string MyExtFilter
        {
            get
            {
                return _MyExtFilter + _MyExtension;
            }
        }
        public string GraphicsFileName
        {
            get
            {
                return graphicConfigPath;
            }
        }
        public string PDPConfigFileName
        {
            get
            {
                return _PDPConfigFileName;
            }
        }
        public string PDPConfigTempFileName
        {
            get
            {
                return _PDPConfigTempFileName;
            }
        }
        public uint SavedMeasurementID
        {
            get
            {
                return _SavedMeasurementID;
            }
            set
            {
                _SavedMeasurementID = value;
            }
        }
        private int _CalcTreeviewIndex = -1;
        public int CalcTreeviewIndex
        {
            get
            {
                return _CalcTreeviewIndex;
            }
            set
            {
                _CalcTreeviewIndex = value;
            }
        }




        // This is the graphic configuration part of the PDP Station Config - an instance of ConfigData
        public Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData GraphicData
        {
            // All five IConfigData properties return the same undo wrapper, so every edit goes
            // through the undo history.
            get
            {
                return _HistoryDecorator;
            }
        }
        public Siemens.Energy.Siguard.Engineer.Domain.Services.Interfaces.IGEService GeService
        {
            set
            {
                // Forwarded to the wrapper; the service is stored there, not here.
                _HistoryDecorator.GraphicService = value;
            }
        }

        // This is the PMU configuration part of the PDP Station Config - an instance of ConfigData
        public Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData PMUConfigData
        {
            get
            {
                return _HistoryDecorator;
            }
        }
        // This is the data distribution configuration part of the PDP Station Config - an instance of ConfigData
        public Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData DataDistributionData
        {
            get
            {
                return _HistoryDecorator;
            }
        }
        // This is the calculation configuration part of the PDP Station Config - an instance of ConfigData
        public Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData CalculationConfigData
        {
            get
            {
                return _HistoryDecorator;
            }
        }
        // This is the application configuration part of the PDP Station Config - an instance of ConfigData
        public Siemens.Energy.Siguard.Engineer.Common.Interfaces.IConfigData ApplicationConfigData
        {
            get
            {
                return _HistoryDecorator;
            }
        }
        #endregion


        /// <summary>
        /// Started by ActivateProject from the folder of this assembly.
        /// </summary>
        private const string _pgm2restart_UI = "restart.exe";

        // We need local versions of fields which get changed if we open different projects.
        private string projectName = "";
        private string projectPath = "";
        private string rootPath = "";
        private string archivePath = "";
        private string runtimePath = "";
        private string sefPath = "";
        private string pdpConfigPath = "";
        private string pdpConfigRTPath = "";
        private string pdpSchemaPath = "";
        private string pdpSchemaRTPath = "";
        private string pdpTempConfigPath = "";
        private string pdpTempConfigRTPath = "";
        private string graphicConfigPath = "";
        private string graphicConfigRTPath = "";
        private string graphicSchemaPath = "";
        private string graphicSchemaRTPath = "";
        private string installpath = "";


        /// <summary>
        /// All paths come from the registry and are joined by plain concatenation, so each registry
        /// path needs a trailing separator.
        /// </summary>
        public ProjectService()
        {
            // Read information regarding the location of the config file
            // from the registry
            rootPath = RegistryHandler.getPath(RegistryHandler.KeySelector.EngineerProject);
            installpath = RegistryHandler.getPath(RegistryHandler.KeySelector.PDPInstallPath);
            archivePath = RegistryHandler.getPath(RegistryHandler.KeySelector.Archive);

            ConfigData theStartConfig = new ConfigData();

            // archivePath is concatenated without a separator, so "D:\Archive\" gives
            // "D:\Archive\ArchiveRing".
            theStartConfig.Common.Archive.PathToRingBuffer = archivePath + "ArchiveRing";
            theStartConfig.Common.Archive.PathToPermanentBuffer = archivePath + "ArchivePerm";

            // To observe how many changes are done, we decorate our PDPConfigData.
            // When we want to save our data, we access these data via the decorator
            // and get the information about how many changes are saved until now,
            // build the new config data and store them.
            // The decorator is a wrapper around ConfigData to administrate calls to ConfigData
            // which have side effects (e.g. change the data).
            _HistoryDecorator = new ConfigDataUndoWrapper(theStartConfig, this);

        }




        // we cache the interface to our validation service here if we have one
        private IValidationService _ValidatorService;
        /// <summary>
        /// Injected by the CompositeUI container. Each assignment also registers this service as a
        /// validator, so Validate is called with the others.
        /// </summary>
        [ServiceDependency]
        public IValidationService ValidationService
        {
            set
            {
                _ValidatorService = value;
                // register ourselves with the service
                _ValidatorService.AddValidator(this);
            }
        }


        /// <summary>
        /// Is the current project ready to be configured (beyond template)?
        /// </summary>
        /// <returns></returns>
        public bool IsProjectReady()
        {
            // Always false.
            return false;
        }


        #region UniqueId
        /// <summary>
        /// Obtains a unique graphical object ID within the project..
        /// </summary>
        public uint GetUniqueId()
        {
            // test whether there are unused IDs
            // yes-> take one (ordered by number!)
            // no-> take the next

            if (idhandler != null)
            {
                // Without an opened project there is no handler, and 1 is returned for every
                // request.
                return idhandler.getNextID();
            }
            // just in case something is wrong...
            return 1;
        }
        /// <summary>
        /// Frees a graphical object ID.
        /// </summary>
        public void FreeUniqueId(uint Id)
        {
            // add ID to idle Ids
            idhandler.delID(Id);
        }
        #endregion

        #region Native project handling

        /// <summary>
        /// Starts creation of new Project.
        /// The new project will be created with respect to the name and the directories selected in the dialog..
        /// </summary>
        public bool CreateProject(string projName)
        {
            // createProjectFiles sets all paths, so sefPath is valid here only after it succeeded.
            bool bRet = createProjectFiles(projName);
            if (bRet)
            {
                // Subscribers clear their data before the new project is loaded.
                ProjectEmpty(this, new EventArgs());
                // ProjectReady is raised only if the open succeeded.
                bRet = openProjectFile(sefPath);
                if (bRet)
                {
                    ProjectReady(this, new EventArgs());
                }
                // For test purposes we save our PerformanceTest over and over again
                if (projectName.IndexOf("PerformanceTest") >= 0)
                {
                    // Any project whose name contains "PerformanceTest" is saved right after
                    // creation, which regenerates test data.
                    SaveProject();
                }
                string aStatusText = String.Format("  {0}   \"{1}\" ",
                                                   " SIGUARD PDP Engineer Project: ",
                                                   ProjectName.ToString());

                // The title is updated even when opening the new project failed.
                Titlebar.Invoke(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(aStatusText));
            }
            return bRet;
        }



        public void PreparePrinting()
        {
            int maxCharacters = 90;

            // pdpConfigPath is empty until a project path has been set, so printing does nothing
            // before that.
            if (String.IsNullOrEmpty(pdpConfigPath)) { return; }

            StreamReader sr = new StreamReader(pdpConfigPath);
            // breakLines
            printFileName = pdpConfigPath.Replace(Path.GetFileNameWithoutExtension(PDPConfigFileName), "Print");
            // The print file sits beside the config. "...\Grid\PDP_Config.xml" becomes
            // "...\Grid\Print.xml", and an old one is deleted first.
            if (File.Exists((printFileName)))
            {
                File.Delete(printFileName);
            }
            StreamWriter sw = new StreamWriter(printFileName);
            string inn = String.Empty;
            while ((inn = sr.ReadLine()) != null)
            {
                if (inn.Length > maxCharacters)
                {
                    // perform word Wrap?
                    string outt = String.Empty;
                    // Long lines are split into 90-character pieces. A 200-character line prints
                    // as 90, 90 and 20 characters.
                    outt = inn.Substring(0, Math.Min(inn.Length, maxCharacters));
                    do
                    {
                        sw.WriteLine(outt);
                        inn = inn.Replace(outt, "");
                        if (inn.Length < 1) { break; }
                        outt = inn.Substring(0, Math.Min(inn.Length, maxCharacters));
                    } while (true);
                }
                else
                {
                    sw.WriteLine(inn);
                }
            }
            sw.Close();
            sr.Close();
        }

        private Font printFont = null;
        private StreamReader streamToPrint = null;
        private string printFileName = null;
        public void printPage(object sender, PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            float xpos;
            float ypos;
            float yPosPerLine = 0;
            int count = 0;
            string line = null;

            xpos = ev.MarginBounds.Left;
            ypos = ev.MarginBounds.Top;
            if (printFont == null)
            {
                printFont = new System.Drawing.Font("Arial", 10);
            }
            if (streamToPrint == null)
            {
                // The reader is kept in a field because PrintDocument calls this once per page,
                // and each page continues where the last one stopped.
                streamToPrint = new StreamReader(printFileName);
            }

            // Example: a margin height of 800 with a line height of 16 gives 50 lines per page.
            linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);

            while (count < linesPerPage && ((line = streamToPrint.ReadLine()) != null))
            {
                yPosPerLine = ypos + (count * printFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(line, printFont, Brushes.Black,
                   xpos, yPosPerLine, new StringFormat());

                count++;
            }

            // A non-null line means the loop ended on the page limit rather than at end of file.
            if (line != null)
            {
                ev.HasMorePages = true;
            }
            else
            {
                // Closing and nulling the reader makes the next print job reopen the file from the
                // start.
                ev.HasMorePages = false;
                streamToPrint.Close();
                streamToPrint = null;
            }
        }

        public string GetRTConfig()
        {
            return pdpConfigPath;
        }

        // Read only wenn in der nächsten Ebene bereits ein Projekt mit dem Namen liegt.
        public bool RTmight_be_prevented_from_working()
        {
            // Returns true only when the runtime config exists, names the current project in its
            // root attribute, and is read-only. That is the state OpenProject leaves after copying
            // it.
            string movementstopper = pdpConfigRTPath;
            if (File.Exists(movementstopper))  // There is an active config
            {
                XElement curPConfig = XElement.Load(movementstopper);
                if ((from x in curPConfig.Attributes()
                     where x.Name == XMLConfigHandler.kaProjectName
                              && x.Value == projectName
                     select new { Project = x })
                     .Count() > 0)
                {
                    // Any attribute match is enough; without the read-only flag the result stays
                    // false.
                    if ((File.GetAttributes(movementstopper) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Starts elaboration of PDP-Configuration.
        /// A new project will be opened (or modified).
        /// In dependency of the selected project in the dialog, some source files will be updated by
        /// the PDP-Configuration.
        /// </summary>
        public bool OpenProject(string FileName)
        {
            // Project name and Folder name shall be identical - as SVN is functioning that way.
            string dirName = Path.GetDirectoryName(FileName);
            if (dirName.IndexOf(Path.DirectorySeparatorChar) >= 0)
            {
                // Keeps only the last folder segment. "D:\P\Grid\Grid.sef" compares "Grid" with
                // "Grid". A path without any separator in its folder part skips the check.
                dirName = dirName.Substring(dirName.LastIndexOf(Path.DirectorySeparatorChar) + 1, dirName.Length - dirName.LastIndexOf(Path.DirectorySeparatorChar) - 1);
                string projectname = Path.GetFileNameWithoutExtension(FileName);
                if (dirName != projectname)
                {
                    if (MessageBox.Show("The name of the project does not match the name of the directory.  You will never be able to save such a project.  Do you want that? ", "Press 'Yes' (changes will not be permanent) or 'No' (do not load this project) ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }



            // We clear all data and tell the client that he should do so too!
            _HistoryDecorator.Clear();
            ProjectEmpty(this, new EventArgs());
            setProjectNameFromFileName(FileName);
            
            // Valid only after setProjectNameFromFileName has run, since that sets
            // pdpConfigRTPath.
            string checkConfig = pdpConfigRTPath;
            if (File.Exists(checkConfig))  // There is an active config
            {

                // Only the root element's attributes are searched for the project name.
                XElement curPConfig = XElement.Load(checkConfig);

                if ((from x in curPConfig.Attributes()
                     where x.Name == XMLConfigHandler.kaProjectName
                              && x.Value == projectName
                     select new { Project = x })
                     .Count() > 0)
                {
                    // We found the file


                    if ((File.GetAttributes(checkConfig) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {
                        // Try to set it read-only if it is rw!

                        try
                        {
                            // Read-only is cleared on the project config first, because File.Copy
                            // with overwrite fails on a read-only target.
                            FileAttributes fa = File.GetAttributes(pdpConfigPath);
                            fa &= ~FileAttributes.ReadOnly;       // Clear bit 'ReadOnly' and
                            File.SetAttributes(pdpConfigPath, fa);               // set attributes!

                            // Give user a hint that she is working on file which is going to be used in 
                            // runtime.
                            MessageBox.Show(" By opening the project which is in use by SIGUARD PDP Server the SIGUARD PDP UI is not able to do changes (e.g. limit settings) until you activate your changes done in Engineer.  ", "Changes of SIGUARD PDP UI are blocked",MessageBoxButtons.OK,MessageBoxIcon.Information );
                            // The runtime copy replaces the project's own config, so the Engineer
                            // starts from what the server is actually running.
                            File.Copy(checkConfig, pdpConfigPath, true);
                            RevisionTrace.Write(String.Format(" Copied {0} to {1} . Reason: Same Project is in use in Runtime. ", checkConfig, pdpConfigPath));

                            // This read-only flag is the marker that
                            // RTmight_be_prevented_from_working detects. activateProject clears it
                            // again.
                            File.SetAttributes(checkConfig, FileAttributes.ReadOnly);
                        }
                        catch (Exception ee)
                        {
                            ErrorInfoHandler.Show(" Cannot set Read-Only Attribute on Project in Runtime " + ee.ToString(), " OpenProject ");
                        }
                    }
                }

                // Runs whenever a runtime config exists, even one from another project. It needs
                // pdpConfigPath to exist, and this call is not inside a try.
                FileAttributes faProject = File.GetAttributes(pdpConfigPath);
                faProject &= ~FileAttributes.ReadOnly;       // Clear bit 'ReadOnly' and
                File.SetAttributes(pdpConfigPath, faProject);               // set attributes!
            }

            bool bRet = openProjectFile(FileName);
            if (bRet == true)
            {

                ProjectReady(this, new EventArgs());

                string aStatusText = String.Format("  {0}   \"{1}\" ",
                                                   " SIGUARD PDP Engineer Project: ",
                                                   ProjectName.ToString());

                Titlebar.Invoke(this, new Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.EventArgs<string>(aStatusText));
            }
            return bRet;
        }


        /// <summary>
        /// Saves the current project to XML files.
        /// </summary>
        public bool SaveProject()
        {
            // Validators run before the files are written.
            StartValidation(this, new EventArgs());

            bool bRet = saveProjectFiles();
            if (bRet == true)
            {
                // Unsaved-changes state is cleared only when the write succeeded.
                can_save = false;
                ProjectReady(this, new EventArgs());
            }
            return bRet;
        }

        /// <summary>
        /// Activates the current project to the SIGUARD PDP Runtime settings.
        /// </summary>
        public bool ActivateProject()
        {
            // Anything but Yes returns false and copies nothing.
            if (MessageBox.Show("You are going to activate your changes to SIGUARD PDP Server. This needs a restart of the SIGUARD PDP Services. Are you sure you want to do this? Yes: the SIGUARD PDP Services will be restarted and the Engineer will be closed No: the SIGUARD PDP UI is not able to do changes (e.g. limit settings) furthermore. ",
                                "Restart of SIGUARD PDP Server is needed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return false;
            }
            bool bRet = activateProject();
            if (bRet == true)
            {
                // restart.exe is expected in the same folder as this assembly.
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string command = Path.Combine(location, _pgm2restart_UI);
                // The whole argument is quoted so a path with spaces stays one argument. Example:
                // "-xml:D:\Data\Engineer\Projects\Grid\PDP_Config.xml" in quotes.
                string args = "\"" + "-xml:";
                args += pdpConfigPath;
                args += "\"";
                ProcessStartInfo psi = new ProcessStartInfo(command, args);
                psi.WindowStyle = ProcessWindowStyle.Normal;

                try
                {
                    Process.Start(psi);
                }
                catch (Exception ex)
                {
                    ErrorInfoHandler.Show(ex.Message + ex.StackTrace, String.Concat(new string[]{ "Error starting restart.exe" }));
                }
            }
            return bRet;
        }

        /// <summary>
        /// Closes the current project.
        /// All changes will be deleted.
        /// </summary>
        public bool CloseProject()
        {
            // CloseProject only clears state and never touches files. Unsaved changes are dropped.
            _HistoryDecorator.Clear();
            _bProjectLoaded = false;
            can_save = false;

            ProjectEmpty(this, new EventArgs());
            // Validation runs after _bProjectLoaded is cleared, so it reports "Currently No
            // Project Loaded".
            StartValidation(this, new EventArgs());

            return true;
        }
        #endregion


        #region UNDO

        public void UndoProject()
        {
            // A false result means there was nothing to undo. Then no event is raised and can_save
            // keeps its value.
            bool bNotEmpty = _HistoryDecorator.Undo();

            if (bNotEmpty == true)
            {
                can_save = true;
                sProjectUpdateData aUpdateData = new sProjectUpdateData();
                aUpdateData.Reason = eProjectUpdateReason.UndoRedo;
                // Subscribers use the update type to decide which part of the configuration to
                // refresh.
                aUpdateData.UpdateType = _HistoryDecorator.CurrentUpdateType;

            	ProjectUpdate.Invoke(this, new DataEventArgs<sProjectUpdateData>(aUpdateData));
            }

        }

        public void RedoProject()
        {
            bool bNotEmpty = _HistoryDecorator.Redo();

            if (bNotEmpty == true)
            {
                can_save = true;
                sProjectUpdateData aUpdateData = new sProjectUpdateData();
                aUpdateData.Reason = eProjectUpdateReason.UndoRedo;
                aUpdateData.UpdateType = _HistoryDecorator.CurrentUpdateType;

            	ProjectUpdate.Invoke(this, new DataEventArgs<sProjectUpdateData>(aUpdateData));


              }
        }


        #endregion


        #region Control the data distribution module
        /// <summary>
        /// Used as the count passed to ConfigTestGenerator for PerformanceTest projects.
        /// </summary>
        private const int _MaxUndoSteps = 100;
        #endregion

        public bool CanSave()
        {
            return can_save;
        }
        public bool CanUndo()
        {
            return _HistoryDecorator.CanUndo();
        }
        public bool CanRedo()
        {
            return _HistoryDecorator.CanRedo();
        }

        public void ProjectDataUpdate(Siemens.Energy.Siguard.Engineer.Common.Interfaces.eProjectUpdateType module)
        {
            // Every user edit marks the project as unsaved before subscribers are told.
            can_save = true;
            sProjectUpdateData aUpdateData = new sProjectUpdateData();
            aUpdateData.Reason = eProjectUpdateReason.UserEdit;
            aUpdateData.UpdateType = module;

            ProjectUpdate.Invoke(this, new DataEventArgs<sProjectUpdateData>(aUpdateData));
        }

        public void Print()
        {
        }

        #region Internal methods

        private bool createProjectFiles(string ProjectName)
        {
            try
            {
                // Creates the project directory with project name under 
                // \Engineer\Projects
                // also creates the files
                // *.sef, PDP_Config.xml, PDP_Config.xsd, GraphicConfig.xml and GraphicConfig.xsd
                // in this directory by copying the 
                // corresponding template files from
                // Engineer\_Template

                bool bret = false;
                // Build a path name with the given project name
                string filename = rootPath + _StandardProjectsDir + ProjectName + Path.DirectorySeparatorChar + ProjectName + _MyExtension;

                FileStream fs;

                #region Build local Template file names
                // The file name built above resolves to, e.g.,
                // "D:\Data\Engineer\Projects\Grid\Grid.sef" for rootPath "D:\Data\" and name
                // "Grid".
                string sTemplatePath = TemplateDir;
                string sTemplateXmlPath = (sTemplatePath + _TemplateXmlFileName);
                string sTemplateXsdPath = (sTemplatePath + _TemplateXsdFileName);
                string sTemplateGraphicsXmlPath = (sTemplatePath + _TemplateGraphicsXmlFileName);
                string sTemplateGraphicsXsdPath = (sTemplatePath + _TemplateGraphicsXsdFileName);
                #endregion

                #region Actually make files and set permissions to write
                // Check whether Proj.Dir. does not exist - If not create it
                // else error message => this Project is already there and 
                // Project is not saved under different name thus

                if (!Directory.Exists(Path.GetDirectoryName(filename)))
                {
                    // Paths must be set first, because CreateDirectory uses projectPath.
                    setProjectNameFromFileName(filename);
                    Directory.CreateDirectory(projectPath);
                }
                else
                {
                    // An existing folder refuses creation. A folder left behind by a failed copy
                    // below therefore blocks that name afterwards.
                    MessageBox.Show(" You cannot create the same project for a second time. ", "CreateProject");
                    return false;
                }
                // Create .sef file and copy data from template file
                // delete old files, to avoid confusion !!
                try
                {
                    if (File.Exists(sefPath))
                    {
                        File.Delete(sefPath);
                    }
                    // The .sef file is created empty; only its existence is checked when opening.
                    fs = File.Create(sefPath);
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    grant_access_2_this_file(sefPath);

                    // create PDP_Config.xml and the actual PDP_Config.xsd file
                    File.Copy(sTemplateXmlPath, pdpConfigPath, true);
                    // Copies may keep a read-only flag from the template, so each target is made
                    // writable.
                    grant_access_2_this_file(pdpConfigPath);

                    File.Copy(sTemplateXsdPath, pdpSchemaPath, true);
                    grant_access_2_this_file(pdpSchemaPath);

                    File.Copy(sTemplateGraphicsXmlPath, graphicConfigPath, true);
                    grant_access_2_this_file(graphicConfigPath);

                    File.Copy(sTemplateGraphicsXsdPath, graphicSchemaPath, true);
                    grant_access_2_this_file(graphicSchemaPath);

                 }
                 catch (Exception ex)
                 {
                     // On failure the files copied so far stay in place.
                     ErrorInfoHandler.Show("Exception in createProjectFile: " +
                                           ex.ToString(),
                                           "ProjectService.createProjectFiles");
                     bret = false;
                     return bret;
                 }
                #endregion

                bret = true;
                return bret;
            }
            catch (Exception ee)
            {
                ErrorInfoHandler.Show(" Severe Error in createProjectFiles " + ee.Message, ("ProjectService"));
                return false;
            }
        }


        private bool openProjectFile(string projectFile)
        {
            try
            {
                /*
                 * The projectFile is a SiGuard Engineering File (.sef) which
                 * is located under:
                 * Engineer/Projects/{ProjectName}/ and
                 * is named {ProjectName}.sef
                 * 
                 * The other configuration files of one project are:
                 * 
                 * PDP_Config.xml    - PDP-Config for PDP-Server
                 * PDP_Config.xsd    - XML schema definition (used for validation)
                 * 
                 */
                bool bret = false;
                // Check for existence of the files and set local path names
                if (!File.Exists(projectFile))
                {
                    return bret;
                }
                // Paths must be set before the existence checks below, which test pdpConfigPath
                // and pdpSchemaPath.
                setProjectNameFromFileName(projectFile);

                // The IDHandler is bound to the .sef file of the project just opened and replaces
                // any previous one.
                idhandler = new IDHandler(projectFile);

                // Check existence of the Config XML File
                if (!File.Exists(pdpConfigPath))
                {
                    ErrorInfoHandler.Show("Config file not found: " + pdpConfigPath,
                                      "ProjectService.openProjectFile");
                    return bret;
                }
                // Check existence of the Config Schema File file
                if (!File.Exists(pdpSchemaPath))
                {
                    ErrorInfoHandler.Show("Schema file not found: " + pdpSchemaPath,
                                          "ProjectService.openProjectFile");
                    return bret;
                }
                // Read & Validate configuration data
                bret = xmlHandler.Validate(pdpConfigPath, pdpSchemaPath);
                if (bret == true)
                {
                    // Read the XML file content into the ConfigData & clear old undo history
                    IConfigData theInitData = xmlHandler.Read(pdpConfigPath);
                    // Clearing before adding leaves the freshly read data as the only history
                    // entry, so undo cannot step back into a previous project.
                    _HistoryDecorator.Clear();
                    _HistoryDecorator.AddNewGeneration(theInitData);
                    _HistoryDecorator.CurrentUpdateType = eProjectUpdateType.STATION;

                    // Raised after the data sits in the wrapper and before AddFirstGeoGeneration.
                    ProjectLoad(this, new EventArgs());
                    _HistoryDecorator.AddFirstGeoGeneration();

                    // Write ID file
                    try
                    {
                        // IDs are refreshed from the loaded data before anything is written.
                        if (!UpdateIDFile(idhandler))
                        {
                            ErrorInfoHandler.Show("Trouble in writing IDFile. Check file access rights", "ProjectService.openProjectFile");
                        }
                    }
                    catch (Exception ee)
                    {
                        ErrorInfoHandler.Show("Cannot Update the ID File for " + projectFile +
                                ee.Message + ee.StackTrace, "openProjectFile");
                        // An exception while updating the ID file ends the whole application, not
                        // just the open.
                        Application.Exit();
                    }
                    // the file which had been loaded old, is now different
                    // due to the changes done by the IDs -> save it!
                    bret = xmlHandler.Write(_HistoryDecorator, pdpTempConfigPath);

                    // Success of the open is judged on the copy written to PDP_ConfigTemp.xml.
                    // PDP_Config.xml itself is not rewritten on open.
                    if (bret == true)
                    {
                        bret = xmlHandler.Validate(pdpTempConfigPath, pdpSchemaPath);
                    }

                    // Marks the project loaded once schema validation passed, even if the temp
                    // write or its validation failed.
                    _bProjectLoaded = true;
                }
                // Runs also after a failed validation, so the project name is set whenever the
                // paths were set.
                ApplicationConfigData.ProjectName = ProjectName;
                return bret;
            }
            catch (Exception ee)
            {
                ErrorInfoHandler.Show(" Severe Error in OpenProjectFile " + ee.Message + ee.StackTrace.ToString(),
                                        (" ProjectService "));
                return false;
            }
        }

        private bool saveProjectFiles()
        {
            try
            {
                bool bret = false;

                // Raised before any file check, so subscribers run even when the save is then
                // refused.
                ProjectSave(this, new EventArgs());

                #region Backup old files
                if (!File.Exists(sefPath))
                {
                    MessageBox.Show(String.Format("File  {0} does not exist. Cannot save Project. ",
                                                  sefPath));
                    return bret;
                }
                if (!File.Exists(pdpConfigPath))
                {
                    // this should be no problem. Please create a project first! - So create project
                    MessageBox.Show(String.Format("File  {0} does not exist. Cannot save Project. ",
                                                  pdpConfigPath));
                    bret = false;
                }
                #endregion

                //
                // provide a PerformanceTest using the selected project name From Template
                //
                if (projectName.IndexOf("PerformanceTest") >= 0)
                {
                    MessageBox.Show(String.Format("Keep in mind that you are using the Project 'PerformanceTest'. Your data will not be saved. Each time you save the program will generate new test data for you. "),"Information");
                    _HistoryDecorator.ConfigTestGenerator( (uint)_MaxUndoSteps );
                }

                // Write ID file
                if (!UpdateIDFile(idhandler))
                {
                    MessageBox.Show(String.Format("Trouble in writing IDFile. Check file access rights. ",
                                                  pdpConfigPath));
                }
                // Before overwriting, the current config is copied to PDP_ConfigTemp.xml in the
                // same folder. "...\Grid\PDP_Config.xml" becomes "...\Grid\PDP_ConfigTemp.xml", so
                // the previous version survives a failed write.
                string backUpTempFile = pdpConfigPath.Replace(PDPConfigFileName, PDPConfigTempFileName);
                File.Copy(pdpConfigPath, backUpTempFile, true);

                // The save result is only the result of this write; ID-file trouble above only
                // shows a message.
                bret = xmlHandler.Write(_HistoryDecorator, pdpConfigPath);

                return bret;
            }
            catch (Exception ee)
            {
                ErrorInfoHandler.Show(" Severe Error in saveProjectFiles " + ee.Message, " ProjectService ");
                return false;
            }
        }

        private static bool closeProjectFile()
        {
            bool bret = true;
            return bret;
        }

        /// <summary>
        /// Grant access wherever it is needed !
        /// </summary>
        /// <param name="fn"></param>

        private static void grant_access_2_this_file(string fn)
        {
            // A missing file is skipped silently.
            if (!File.Exists(fn)) return;

            FileAttributes fa = File.GetAttributes(fn);
            fa &= ~FileAttributes.ReadOnly;       // Clear bit 'ReadOnly' and
            File.SetAttributes(fn, fa);               // set attributes!
        }

        /// <summary>
        /// With copy false, only the read-only flags on the runtime files are cleared.
        /// </summary>
        public void grant_access_2_production_files(bool copy)
        {
            // Write access should be given to all relevant files!
            grant_access_2_this_file(pdpConfigRTPath);
            grant_access_2_this_file(pdpSchemaRTPath);
            grant_access_2_this_file(graphicConfigRTPath);
            grant_access_2_this_file(graphicSchemaRTPath);


            if (copy)
            {
                // Order of copies is config, schema, graphics config, graphics schema. An
                // exception stops at the failing file and leaves earlier copies done.
                File.Copy(pdpConfigPath, pdpConfigRTPath, true);
                RevisionTrace.Write(String.Format("Activate: File {0} has been copied to {1}", pdpConfigPath, pdpConfigRTPath));

                File.Copy(pdpSchemaPath, pdpSchemaRTPath, true);
                RevisionTrace.Write(String.Format("Activate: File {0} has been copied to {1}", pdpSchemaPath, pdpSchemaRTPath));

                File.Copy(graphicConfigPath, graphicConfigRTPath, true);
                RevisionTrace.Write(String.Format("Activate: File {0} has been copied to {1}", graphicConfigPath, graphicConfigRTPath));

                File.Copy(graphicSchemaPath, graphicSchemaRTPath, true);
                RevisionTrace.Write(String.Format("Activate: File {0} has been copied to {1}", graphicSchemaPath, graphicSchemaRTPath));

            }
        }

        private bool activateProject()
        {
            try
            {
                bool bret = false;

                // Create the path if it does not exist
                try
                {
                    // The runtime folder is created on first activation. A failure here returns
                    // false before any file is copied.
                    if (!Directory.Exists(runtimePath))
                    {
                        RevisionTrace.Write(String.Format("Trying to create RT-Path {0} ", runtimePath));
                        Directory.CreateDirectory(runtimePath);
                    }
                }
                catch (Exception ee)
                {
                    ErrorInfoHandler.Show("Exception! " + ee.ToString(), "ProjectService.activateProject 1");
                    return bret;
                }

                // Copy files to RT-Tree
                try
                {
                    // Clears read-only on all four runtime files before overwriting them.
                    // File.Copy with overwrite fails on read-only targets, including the one
                    // OpenProject marked.
                    grant_access_2_production_files(true);
                    // Clears read-only again after the copy, so the runtime config ends writable
                    // whatever attributes came with it.
                    grant_access_2_this_file(pdpConfigRTPath);
                }
                catch (Exception ee)
                {
                    ErrorInfoHandler.Show("Exception! " + ee.ToString(), "ProjectService.activateProject 2");
                    return bret;
                }

                bret = true;
                return bret;
            }
            catch (Exception ee)
            {
                ErrorInfoHandler.Show(" Severe Error in activateProject " + ee.Message, (" ProjectService "));
                return false;
            }
        }

        private bool UpdateIDFile(IDHandler idh)
        {
            try
            {
                // The loops include index No*, so these values are used as the last valid index,
                // not as counts. An out-of-range access lands in the catch and returns false.
                bool _bRet = true;

                // entries in configuration (config data) includes used IDs - take the ids to provide an updated list!
                // first store all ids used
                for (int i = 0; i <= _HistoryDecorator.NoMeasurements; i++)
                    idh.checkID(_HistoryDecorator.Measurements[i].ID);
                for (int i = 0; i <= _HistoryDecorator.NoCalculations; i++)
                    idh.checkID(_HistoryDecorator.Calculations[i].ID);
                for (int i = 0; i <= _HistoryDecorator.NoNoseCurves; i++)
                    idh.checkID(_HistoryDecorator.NCs[i].ID);
                idh.checkID(_HistoryDecorator.PSS.ID);

                // second: substract all used ids from totallist, left is unused ids-list
                idh.delUnusedIDs(_HistoryDecorator);

                // Every used ID must be recorded before delUnusedIDs, which works out the free
                // list from them.
                if (idh.WriteIDFile() == false)
                {
                    _bRet = false;
                }
                return _bRet;
            }
            catch (Exception ee)
            {
                ErrorInfoHandler.Show(" Severe Error in UpdateIDFile " + ee.Message, ("ProjectService"));
                return false;
            }
        }


        /// <summary>
        /// Derives every path from a file inside the project folder. The name must contain at least
        /// one directory separator, or Substring(0, -1) throws. Example:
        /// "D:\Data\Engineer\Projects\Grid\Grid.sef" gives projectPath
        /// "D:\Data\Engineer\Projects\Grid\" and projectName "Grid".
        /// </summary>
        private void setProjectNameFromFileName(string fileName)
        {
            // szDir is the actual project directory
            //    .substring : up to (and excluding) the last occurence of '\'
            projectPath = fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar));
            // bring the path name back to absolute path: (-.Length - blanks included )
            int end = projectPath.LastIndexOf(Path.DirectorySeparatorChar) + 1 ;

            // The project name is the folder name, not the file name, so "Grid\Other.sef" still
            // yields projectName "Grid".
            projectName = projectPath.Substring(end, projectPath.Length - end);


            projectPath += Path.DirectorySeparatorChar;
            // setup the file names optimistically. check their existence during reading!
            sefPath = getSEFPath(fileName);
            pdpConfigPath = getPDPConfigPath(fileName);
            pdpSchemaPath = getPDPSchemaPath(fileName);
            // temprorary file, in case the normal file gets destroyed
            pdpTempConfigPath = getPDPConfigTempPath(fileName);
            graphicConfigPath = getGraphicConfigPath(fileName);
            graphicSchemaPath = getGraphicSchemaPath(fileName);
            // RT directory path
            runtimePath = rootPath + _RuntimeProjectDir;
            // config files in RT directory
            pdpConfigRTPath = getPDPConfigPath(runtimePath);
            pdpSchemaRTPath = getPDPSchemaPath(runtimePath);
            graphicConfigRTPath = getGraphicConfigPath(runtimePath);
            graphicSchemaRTPath = getGraphicSchemaPath(runtimePath);
        }

        #region Utility methods to get full path filenames from a given project path
        private string getSEFPath(string fileName)
        {
            // Keeps everything up to and including the last separator, then appends
            // "<projectName>.sef". Example: "D:\P\Grid\x.sef" becomes "D:\P\Grid\Grid.sef".
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + projectName + _MyExtension;
        }


        /// <summary>
        /// Same folder-plus-fixed-name rule as getSEFPath. "D:\P\Grid\Grid.sef" gives
        /// "D:\P\Grid\PDP_Config.xml".
        /// </summary>
        private static string getPDPConfigPath(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + _PDPConfigFileName;
        }
        private static string getPDPSchemaPath(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + _PDPSchemaFileName;
        }
        private static string getGraphicConfigPath(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + _GraphicsConfigFileName;
        }
        private static string getGraphicSchemaPath(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + _GraphicsSchemaFileName;
        }
        private static string getPDPConfigTempPath(string fileName)
        {
            return fileName.Substring(0, fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1) + _PDPConfigTempFileName;
        }
        #endregion

        #endregion

        #region IValidator Members

        /// <summary>
        /// The result is empty, or holds one entry: a warning when no project is loaded, otherwise
        /// the schema check result when InfoValidate returns one.
        /// </summary>
        public IEnumerable<ValidationInfo> Validate()
        {
            // see other validate-Methods (e.g. network ) - to find the content!
            // this is the reason why ProjectService implements IValidator!
            List<ValidationInfo> myList = new List<ValidationInfo>();

            if (_bProjectLoaded == false)
            {
                myList.Add(new ValidationInfo(eValidationMsgType.Warning, eValidationTopic.eProject, "Currently No Project Loaded"));
            }
            else
            {// check the data for the validator
                // The check runs against the saved PDP_Config.xml, not against unsaved in-memory
                // data.
                ValidationInfo info = xmlHandler.InfoValidate(pdpConfigPath, pdpSchemaPath);
                if (info != null) myList.Add(info);
                
            }
            return myList;

        }

        #endregion
    }
}
