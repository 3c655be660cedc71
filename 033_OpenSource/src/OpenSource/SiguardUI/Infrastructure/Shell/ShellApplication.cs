using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;
using Siemens.Energy.Siguard.UI.Infrastructure.Interface.Services;
using Siemens.Energy.Siguard.UI.Infrastructure.Library;
using Siemens.Energy.Siguard.UI.Infrastructure.Library.CABExtension;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell.Services;
using System.Diagnostics;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Logging;


namespace Siemens.Energy.Siguard.UI.Infrastructure.Shell
{
    /// <summary>
    /// Entry point. A normal launch runs the shell. A launch with -restartui waits for the old
    /// instance to exit, then starts a new one.
    /// </summary>
    class ShellApplication: SmartClientApplication<WorkItem, ShellForm>
    {       

        #region Private Constants

        /// <summary>
        /// The leading space means the argument is matched only as a separate token.
        /// </summary>
        private const string RestartWatchdogArgument = " -restartui:";
        #endregion Private Constants


        [STAThread]
        static void Main()
        {
            if (Environment.CommandLine.ToLower().Contains(RestartWatchdogArgument.ToLower()))
            {
                StartInRestartWatchdogmode();
            }
            else
            {
                RunInReleaseMode();
            }
            
        }

        #region Private methods

        /// <summary>
        /// This method will restart the ui Application.
        /// This is needed if we change the <code>CultureInfo.CurrentUICulture</code>
        /// </summary>
        private static void StartInRestartWatchdogmode()
        {

            //wait to werite commands in log so other process has already exit.
            System.Threading.Thread.Sleep(1000);
            string commands = Environment.CommandLine;
            // The last occurrence is used, and everything after it is read as the process id.
            int index =  commands.ToLowerInvariant().LastIndexOf(RestartWatchdogArgument);

            // For example, " -restartui:=pid1234" leaves "=pid1234", which becomes "1234". Any
            // trailing text makes int.Parse throw.
            string processIdtoWaitFor = commands.Substring(index + RestartWatchdogArgument.Length);
            processIdtoWaitFor = processIdtoWaitFor.Replace("=pid", "");

            int pid = int.Parse(processIdtoWaitFor);

            try
            {
                Process process = Process.GetProcessById(pid);
                // The loop runs at most 300 × 100 ms, which is 30 s.
                for (int i = 0; i < 300 && !process.HasExited; i++) System.Threading.Thread.Sleep(100);//wait max 30 seconds (mono's WaitForExit returns at once for a process it did not start)
                if (!process.HasExited)
                {
                    Trace.WriteLine("process doesn't stop after 30 seconds wait for exit: " + pid);
                    //error no restart possible.                
                    return; 
                }
                
            }
            catch(ArgumentException)
            {
                //process doesn't excist we can attempt to restart, no return neccesary
            }

            
            //remove the command lines we don't need
            commands = commands.Remove(index);

            // The restart argument was cut off above. This also drops everything before " -xml",
            // which must be present or Remove throws. For example, "app.exe -xml s.xml
            // -restartui:=pid42" becomes " -xml s.xml".
            commands = commands.Remove(0, commands.IndexOf(" -xml"));
            Trace.WriteLine("Command Args" + commands);

            
            // The same executable is restarted with only the remaining arguments.
            Process.Start(Application.ExecutablePath,commands);            

        }


        private static void RunInDebugMode()
        {
            Application.SetCompatibleTextRenderingDefault(false);
          ShellApplication shellApp = new ShellApplication();
          shellApp.SplashRun(Siemens.Energy.Siguard.UI.Infrastructure.Shell.Properties.Resources.SIGUARDUI);
        }

       /// <summary>
       /// Exceptions from SplashRun, and unhandled exceptions on any thread, are logged, and then
       /// the application exits.
       /// </summary>
       private static void RunInReleaseMode()
        {
            // Add the event handler for handling UI thread exceptions to the event.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(AppDomainUnhandledException);

            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                ShellApplication shellApp = new ShellApplication();
                shellApp.SplashRun(Siemens.Energy.Siguard.UI.Infrastructure.Shell.Properties.Resources.SIGUARDUI);
            }
            catch (Exception ex)
            {
                HandleException(ex);

            }

        }
        #endregion


      
        /// <summary>
        /// The order matters. The skin service and the extension sites must exist before AddToolBar
        /// adds to "MainToolbar". The presenter needs its View before the toolbar is built.
        /// </summary>
        protected override void AfterShellCreated()
        {
            base.AfterShellCreated();

            // register our skin object with the RootWorkItems Services
            RootWorkItem.Services.Add<ISkinObject>(Shell.skinObject);
            
            //Register UIExtensions Sites
            RootWorkItem.UIExtensionSites.RegisterSite("MainMenu", Shell.MainMenuStrip);
            RootWorkItem.UIExtensionSites.RegisterSite("MainStatus", Shell.MainStatusStrip);
            RootWorkItem.UIExtensionSites.RegisterSite("MainToolbar", Shell.MainToolBar);

            RootWorkItem.Initialized += new EventHandler(RootWorkItem_Initialized);

            ShellLayoutViewPresenter _favmanager = new ShellLayoutViewPresenter();
            _favmanager.View = Shell;
            Shell.SetPresenter(_favmanager);


            RootWorkItem.Services.Add<IShellService>(_favmanager);
            _favmanager.AddToolBar();
            
        }

         /// <summary>
         /// If ExceptionObject is not an Exception, `as` gives null and nothing is logged.
         /// </summary>
         private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
                {
                    HandleException(e.ExceptionObject as Exception);             
                }


         private static void HandleException(Exception ex)
         {
             if (ex == null)
                 return;

             
                    LogEntry logEntry = new LogEntry();
                    logEntry.Message = ex.Message;
                    logEntry.Categories.Add("General");
                    logEntry.Severity = TraceEventType.Critical;

                    Logger.Write(logEntry);
                    Application.Exit();
             
         }



        private void RootWorkItem_Initialized(object sender, EventArgs args)
        {
            // When the root work item is initialized, check to see if we're in design time.
            // If we are, initialize the UI.
            if (IsInDesignMode)
            {
                //get the ActiveViewMonitorService
                IActiveViewMonitorService avMonitor = RootWorkItem.Services.Get<IActiveViewMonitorService>();

                //Foreach workspace add it to the service to monitor for active view changes
                foreach (global::System.Collections.Generic.KeyValuePair<string, Microsoft.Practices.CompositeUI.SmartParts.IWorkspace> workspace in RootWorkItem.Workspaces)
                {
                    avMonitor.AddWorkspaceToMonitor(workspace.Value);
                }

            }
        }





    }
}
