using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Constants;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Interface.Services;

namespace Siemens.Energy.Siguard.Engineer.Infrastructure.Shell
{
    /// <summary>
    /// The SIGUARD Engineer: creates the shell, its sites and shell service, then loads the modules
    /// of ProfileCatalog.xml (their [Service] classes registered) and runs the shell.
    /// </summary>
    class ShellApplication : FormShellApplication<WorkItem, ShellForm>
    {
        [STAThread]
        static void Main()
        {
            new ShellApplication().Run();
        }

        protected override void AfterShellCreated()
        {
            base.AfterShellCreated();

            RootWorkItem.UIExtensionSites.RegisterSite(UIExtensionSiteNames.MainMenu, Shell.MainMenuStrip);
            RootWorkItem.UIExtensionSites.RegisterSite(UIExtensionSiteNames.MainToolbar, Shell.MainToolBar);
            RootWorkItem.UIExtensionSites.RegisterSite(UIExtensionSiteNames.MainStatus, Shell.MainStatusStrip);

            RootWorkItem.Services.Add<IShellService>(new ShellService(Shell));
        }
    }
}
