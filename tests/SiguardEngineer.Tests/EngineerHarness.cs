using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Shell;

namespace SiguardEngineer.Tests
{
    /// <summary>
    /// Runs the SIGUARD Engineer as its Main does (ShellApplication on an STA thread) on a PDP folder of
    /// its own that holds the Engineer's project template, and lets a test act on its UI thread and
    /// answer the message boxes it shows.
    /// </summary>
    internal sealed class EngineerHarness : IDisposable
    {
        private const string KeyName = @"SOFTWARE\Siemens\SIGUARD PDP";

        private readonly Thread _thread;
        private Exception _failure;

        static EngineerHarness()
        {
            // mono keeps HKEY_LOCAL_MACHINE in files under MONO_REGISTRY_PATH (read at the first registry use)
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "SiguardEngineer.Tests.registry"));
        }

        /// <summary>Starts the Engineer on a new PDP folder (Root) and waits until its shell is shown.</summary>
        public EngineerHarness()
        {
            Root = Path.Combine(Path.GetTempPath(), "SiguardEngineer.Tests." + Guid.NewGuid().ToString("N"));
            string template = Path.Combine(Root, "Engineer", "_Template");
            Directory.CreateDirectory(template);
            foreach (string file in Directory.GetFiles(ShippedTemplate()))
                File.Copy(file, Path.Combine(template, Path.GetFileName(file)));
            RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName);
            key.SetValue("InstallPath", Root);
            key.SetValue("ConfigPath", Root);
            key.SetValue("ArchivePath", Path.Combine(Root, "Archive"));
            key.Close();

            _thread = new Thread(delegate()
            {
                try
                {
                    App = new ShellApplication();
                    App.Run();
                }
                catch (Exception ex)
                {
                    _failure = ex;
                }
                Exited = true;
            });
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.IsBackground = true;
            _thread.Start();
            // mono marks the shell's handle created before it records the thread that owns it (InvokeRequired)
            WaitFor(() => _failure != null || Exited || (App != null && App.Shell != null && App.Shell.IsHandleCreated && App.Shell.Visible && App.Shell.InvokeRequired), 60000);
            if (_failure != null)
                throw new Exception("The Engineer failed to start: " + _failure, _failure);
        }

        public string Root { get; private set; }

        public ShellApplication App { get; private set; }

        public bool Exited { get; private set; }

        public IProjectService Project
        {
            get { return App.RootWorkItem.Services.Get<IProjectService>(); }
        }

        /// <summary>The folder of the named project.</summary>
        public string ProjectDir(string name)
        {
            return Path.Combine(Root, "Engineer", "Projects", name);
        }

        private static string ShippedTemplate()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Path.GetDirectoryName(typeof(EngineerHarness).Assembly.Location)); dir != null; dir = dir.Parent)
            {
                string template = Path.Combine(dir.FullName, "SiguardEngineer", "PDP", "Engineer", "_Template");
                if (Directory.Exists(template))
                    return template;
            }
            throw new DirectoryNotFoundException("SiguardEngineer/PDP/Engineer/_Template");
        }

        public static void WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Condition not met in " + milliseconds + " ms.");
                Thread.Sleep(50);
            }
        }

        /// <summary>Runs an action on the UI thread and returns its result.</summary>
        public T OnUi<T>(Func<T> action)
        {
            return (T)App.Shell.Invoke(action);
        }

        public void OnUi(Action action)
        {
            App.Shell.Invoke(action);
        }

        /// <summary>Runs an action on the UI thread that asks through a message box, gives the box the
        /// answer and returns the action's result; message receives the box's text.</summary>
        public T Answering<T>(Func<T> action, DialogResult answer, out string message)
        {
            IAsyncResult pending = App.Shell.BeginInvoke(action);
            Form box = WaitForForm(f => f.GetType().Name == "MessageBoxForm");
            message = OnUi(() => (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
            OnUi(() => box.DialogResult = answer);
            return (T)App.Shell.EndInvoke(pending);
        }

        /// <summary>Waits until the Engineer shows a window that matches.</summary>
        public Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            WaitFor(() => (found = OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(match))) != null, 30000);
            return found;
        }

        /// <summary>Closes the shell as its user would and waits until the Engineer has ended.</summary>
        public void Close()
        {
            if (!Exited)
            {
                App.Shell.BeginInvoke((Action)delegate { App.Shell.Close(); });
                if (!_thread.Join(60000))
                    throw new TimeoutException("The Engineer did not end after its shell was closed.");
            }
            if (_failure != null)
                throw new Exception("The Engineer failed: " + _failure, _failure);
        }

        public void Dispose()
        {
            try
            {
                if (!Exited && App != null && App.Shell != null && !App.Shell.IsDisposed)
                    Close();
            }
            finally
            {
                Directory.Delete(Root, true);
            }
        }
    }
}
