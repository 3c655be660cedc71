using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.WinForms;

namespace Siemens.Energy.Siguard.UI.Infrastructure.Library
{
    /// <summary>
    /// The smart client application: a form shell application that can show a splash screen
    /// while the shell and the modules are loaded.
    /// </summary>
    public abstract class SmartClientApplication<TWorkItem, TShell> : FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        private Form _splash;

        /// <summary>
        /// True while a designer hosts the application.
        /// </summary>
        protected bool IsInDesignMode
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>
        /// Shows the splash image until the shell is shown, and runs the application.
        /// </summary>
        public void SplashRun(Bitmap splashImage)
        {
            _splash = new Form();
            _splash.FormBorderStyle = FormBorderStyle.None;
            _splash.StartPosition = FormStartPosition.CenterScreen;
            _splash.ShowInTaskbar = false;
            _splash.BackgroundImage = splashImage;
            _splash.ClientSize = splashImage.Size;
            _splash.Show();
            _splash.Update();
            Run();
        }

        protected override void AfterShellCreated()
        {
            base.AfterShellCreated();
            Shell.Shown += delegate
            {
                if (_splash != null)
                {
                    _splash.Close();
                    _splash = null;
                }
            };
        }
    }
}
