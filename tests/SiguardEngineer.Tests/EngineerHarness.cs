using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Siemens.Energy.Siguard.Engineer.Common.Interfaces;
using Siemens.Energy.Siguard.Engineer.Infrastructure.Shell;
using Xunit;
using Siguard.Tests.Shared;

namespace SiguardEngineer.Tests
{
    /// <summary>
    /// Runs the SIGUARD Engineer as its Main does (ShellApplication on an STA thread) on a PDP folder of
    /// its own that holds the Engineer's project template, and lets a test act on its UI thread and
    /// answer the message boxes it shows.
    /// </summary>
    internal sealed class EngineerHarness : IDisposable
    {
        /// <summary>
        /// The Engineer finds its install, configuration and archive folders under this key of
        /// HKEY_LOCAL_MACHINE.
        /// </summary>
        private const string KeyName = @"SOFTWARE\Siemens\SIGUARD PDP";

        private readonly Thread _thread;
        private Exception _failure;

        static EngineerHarness()
        {
            // mono keeps HKEY_LOCAL_MACHINE in files under MONO_REGISTRY_PATH (read at the first registry use),
            // one per test process, as other test processes may set the same key at the same time
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "SiguardEngineer.Tests.registry." + System.Diagnostics.Process.GetCurrentProcess().Id));
        }

        /// <summary>Starts the Engineer on a new PDP folder (Root) and waits until its shell is shown.</summary>
        public EngineerHarness()
        {
            // A new folder for each harness, so projects of different tests never meet. Dispose
            // deletes it.
            Root = Path.Combine(Path.GetTempPath(), "SiguardEngineer.Tests." + Guid.NewGuid().ToString("N"));
            string template = TemplateDir;
            Directory.CreateDirectory(template);
            // The shipped template is copied, not used in place, because its GraphicConfig.xml is
            // changed below.
            foreach (string file in Directory.GetFiles(ShippedTemplate()))
                File.Copy(file, Path.Combine(template, Path.GetFileName(file)));
            // the geo web server of each Engineer listens on a free port of its own
            GeoPort = FreePort();
            XDocument graphics = XDocument.Load(Path.Combine(template, "GraphicConfig.xml"));
            graphics.Root.Add(new XElement("EngineerConfiguration", new XAttribute("Port", GeoPort), new XAttribute("ServiceName", "SiguardEngineer"), new XAttribute("Binding", "Local")));
            graphics.Save(Path.Combine(template, "GraphicConfig.xml"));
            // The Engineer is pointed at Root before it starts. CreateSubKey opens an existing
            // key, so a later harness in the same process overwrites these values.
            RegistryKey key = Registry.LocalMachine.CreateSubKey(KeyName);
            key.SetValue("InstallPath", Root);
            key.SetValue("ConfigPath", Root);
            key.SetValue("ArchivePath", Path.Combine(Root, "Archive"));
            key.Close();

            // Exited is set on every way out, including a failed start, so that the waits below
            // end.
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
            // WinForms UI runs on a single-threaded apartment, as the Engineer's Main gives it.
            _thread.SetApartmentState(ApartmentState.STA);
            // As a background thread, an Engineer that hangs does not keep the test process alive.
            _thread.IsBackground = true;
            _thread.Start();
            // mono has the handle before it notes the thread that owns it; until then Invoke runs on the caller's thread
            WaitFor(() => _failure != null || Exited || (App != null && App.Shell != null && App.Shell.IsHandleCreated && App.Shell.Visible && App.Shell.InvokeRequired), 60000);
            if (_failure != null)
                throw new Exception("The Engineer failed to start: " + _failure, _failure);
            // mono runs Invoke on the caller's thread until the shell's handle is created; its message loop,
            // which handles this call, starts once the shell and the views in it are shown and loaded
            OnUi(delegate { });
        }

        public string Root { get; private set; }

        /// <summary>The port of the Engineer's geo web server (its projects' GraphicConfig.xml names it).</summary>
        public int GeoPort { get; private set; }

        public ShellApplication App { get; private set; }

        public bool Exited { get; private set; }

        public IProjectService Project
        {
            get { return App.RootWorkItem.Services.Get<IProjectService>(); }
        }

        /// <summary>The Engineer's project template (PDP_Config.xml and .xsd, GraphicConfig.xml and .xsd).</summary>
        public string TemplateDir
        {
            get { return Path.Combine(Root, "Engineer", "_Template"); }
        }

        /// <summary>The unit types of the template's PDP_Config.xml.</summary>
        public XElement TemplateUnitTypes
        {
            get { return XDocument.Load(Path.Combine(TemplateDir, "PDP_Config.xml")).Root.Element("UnitTypes"); }
        }

        /// <summary>The folder of the named project.</summary>
        public string ProjectDir(string name)
        {
            return Path.Combine(Root, "Engineer", "Projects", name);
        }

        /// <summary>A new project folder as the Engineer's template has it (project file, PDP schema,
        /// graphic configuration) but without PDP_Config.xml, which the test writes.</summary>
        public string NewProjectDir(string name)
        {
            string dir = ProjectDir(name);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, name + ".sef"), "");
            foreach (string file in new[] { "PDP_Config.xsd", "GraphicConfig.xml", "GraphicConfig.xsd" })
                File.Copy(Path.Combine(TemplateDir, file), Path.Combine(dir, file));
            return dir;
        }

        /// <summary>A new project folder (see NewProjectDir) with the given PDP_Config.xml; returns its .sef file.</summary>
        public string WriteProject(string name, string config)
        {
            string dir = NewProjectDir(name);
            File.WriteAllText(Path.Combine(dir, "PDP_Config.xml"), config);
            return Path.Combine(dir, name + ".sef");
        }

        /// <summary>Opens the named project as File > Open does.</summary>
        public void OpenProject(string name)
        {
            // OpenProject's result is asserted, so a project that fails to load fails the test
            // here.
            Assert.True(OnUi(() => Project.OpenProject(Path.Combine(ProjectDir(name), name + ".sef"))));
        }

        /// <summary>Shows the main tab of that title as its user does and returns its view once the view is created.</summary>
        public T ShowTab<T>(string title) where T : Control
        {
            T view = OnUi(delegate
            {
                TabPage page = App.Shell.MainTabWorkspace.TabPages.Cast<TabPage>().Single(p => p.Text == title);
                App.Shell.MainTabWorkspace.SelectedTab = page;
                return page.Controls.OfType<T>().Single();
            });
            // Created is polled on the UI thread. The view may not be created until its tab has
            // been shown.
            WaitFor(() => OnUi(() => view.Created), 30000);
            return view;
        }

        /// <summary>A port of this machine that nothing listens on now.</summary>
        public static int FreePort()
        {
            // Port 0 has the system pick a free port. The listener is stopped at once so that the
            // Engineer can bind it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        private static string ShippedTemplate()
        {
            // Walks up from the test assembly's folder until a folder holds
            // SiguardEngineer/PDP/Engineer/_Template.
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
            // The condition is checked before the deadline, so a condition met on the last poll
            // still passes. It is polled every 50 ms.
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("Condition not met in " + milliseconds + " ms.");
                Thread.Sleep(50);
            }
        }

        /// <summary>A control's controls, and theirs.</summary>
        public static IEnumerable<Control> All(Control root)
        {
            // Depth first, each control before its own children, so FirstOrDefault gets the
            // outermost match.
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        /// <summary>Raises a control's event as Windows would (its protected On... method).</summary>
        public static void Raise(Control c, string method, EventArgs e)
        {
            // The method is looked up by the runtime type of e, so EventArgs.Empty finds
            // OnLeave(EventArgs) and a MouseEventArgs finds OnMouseDown(MouseEventArgs). A
            // subclass of the declared parameter type would not match.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>A field of an object, public or not.</summary>
        public static T Field<T>(object owner, string name)
        {
            // GetField searches the object's own type only. A private field declared in a base
            // class is not found and gives a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>Runs an action on the UI thread and returns its result.</summary>
        public T OnUi<T>(Func<T> action)
        {
            // Invoke blocks until the UI thread has run the action and passes its exception back
            // to the test.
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
            // Posted rather than invoked, because the message box blocks the action until it is
            // answered. The box's modal loop still handles the OnUi calls below.
            IAsyncResult pending = App.Shell.BeginInvoke(action);
            Form box = WaitForForm(f => f.GetType().Name == "MessageBoxForm");
            message = OnUi(() => Field<string>(box, "msgbox_text"));
            // Setting DialogResult on a modal form closes it, which lets the action go on.
            OnUi(() => box.DialogResult = answer);
            // EndInvoke waits for the action to finish and rethrows its exception.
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
                // a dialog closed by a test may still run its modal loop: let it end first (see DialogLoop)
                WaitFor(() => OnUi(() => { App.Shell.Invalidate(); return !DialogLoop.Runs(App.Shell); }), 10000);
                // Posted, not invoked. The test thread waits on Join with its own timeout while
                // the shell closes and Run returns.
                App.Shell.BeginInvoke((Action)delegate { App.Shell.Close(); });
                if (!_thread.Join(60000))
                    throw new TimeoutException("The Engineer did not end after its shell was closed.");
                // what the ended program left (fonts, graphics, images) is finalized now, while none of its threads draws:
                // at a test process's exit on CI, libgdiplus aborted on a double free while deleting a font (not seen here)
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            // A failure on the Engineer's thread is reported even when the Engineer had already
            // ended.
            if (_failure != null)
                throw new Exception("The Engineer failed: " + _failure, _failure);
        }

        public void Dispose()
        {
            try
            {
                // Close is skipped if the Engineer never came up or has already ended. The folder
                // is deleted in either case, and also if Close throws.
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
