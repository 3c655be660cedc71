using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Siemens.Energy.Siguard.UI.Infrastructure.Shell;
using Siguard.Tests.Shared;

namespace SiguardUI.Tests
{
    /// <summary>
    /// Runs the SIGUARD UI as its Main does (ShellApplication on an STA thread) with a given command
    /// line, and lets a test act on its UI thread.
    /// </summary>
    internal sealed class UiHarness : IDisposable
    {
        /// <summary>
        /// __Internal resolves the function in the running Mono runtime; it sets the arguments the
        /// runtime reports as the program's.
        /// </summary>
        [DllImport("__Internal")]
        private static extern int mono_runtime_set_main_args(int argc, string[] argv);

        // mono's WindowsFormsSynchronizationContext marshals through one control made on the process's
        // first UI thread: every UI of a test run runs on that one STA thread, as a program's UI does.
        private static readonly BlockingCollection<Action> UiRuns = new BlockingCollection<Action>();
        /// <summary>
        /// Created once, by the first harness, and shared by every later one.
        /// </summary>
        private static Thread _uiThread;

        /// <summary>
        /// Set when the UI thread's run throws; rethrown by the constructor or by Close.
        /// </summary>
        private Exception _failure;

        public ShellApplication App { get; private set; }

        public bool Exited { get; private set; }

        /// <summary>Starts the UI as "SiguardUI.exe args..." and waits until its shell is shown.</summary>
        public UiHarness(params string[] args)
        {
            SetCommandLine(args);
            RunOnUiThread(delegate()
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
                // Set on failure too, so every wait on Exited ends.
                Exited = true;
            });
            // Waits up to 60 s for a shown shell with a handle, or for a failure or an early end.
            WaitFor(() => _failure != null || Exited || (App != null && App.Shell != null && App.Shell.IsHandleCreated && App.Shell.Visible), 60000);
            if (_failure != null)
                throw new Exception("The UI failed to start: " + _failure, _failure);
        }

        private static void RunOnUiThread(Action run)
        {
            // The lock keeps two harnesses from each starting a thread.
            lock (UiRuns)
            {
                if (_uiThread == null)
                {
                    // Runs queued actions one after another for the process's life; each action is
                    // a whole App.Run, so a UI starts only after the one before it has returned.
                    _uiThread = new Thread(delegate() { foreach (Action next in UiRuns.GetConsumingEnumerable()) next(); });
                    // WinForms needs an STA thread, and the state must be set before Start. As a
                    // background thread it does not keep the process alive.
                    _uiThread.SetApartmentState(ApartmentState.STA);
                    _uiThread.IsBackground = true;
                    _uiThread.Start();
                }
            }
            UiRuns.Add(run);
        }

        /// <summary>Starts the UI as ./run.sh ui does: on the PDP simulator, with the sample configuration
        /// (or the configuration file given).</summary>
        public static UiHarness Simulated(string configFile = null)
        {
            return new UiHarness("simu", "-xml:" + (configFile ?? SampleConfig));
        }

        /// <summary>The sample PDP configuration shipped beside the program.</summary>
        public static string SampleConfig
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(ShellApplication).Assembly.Location), "PDP_config.xml"); }
        }

        /// <summary>Sets the process's command line as the program would be started with.</summary>
        public static void SetCommandLine(params string[] args)
        {
            string[] argv = new string[args.Length + 1];
            // argv[0] is the assembly path, as when the program is started directly.
            argv[0] = typeof(ShellApplication).Assembly.Location;
            args.CopyTo(argv, 1);
            mono_runtime_set_main_args(argv.Length, argv);
        }

        public static void WaitFor(Func<bool> condition, int milliseconds)
        {
            // The condition is checked at least once even with 0 ms; between checks it sleeps 50
            // ms.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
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
            // The method is looked up by the exact type of e, so e must be of the On... method's
            // parameter type, not a subclass of it.
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
        }

        /// <summary>Runs an action on the UI thread and returns its result.</summary>
        public T OnUi<T>(Func<T> action)
        {
            // Invoke blocks until the action has run on the UI thread and rethrows what it throws.
            return (T)App.Shell.Invoke(action);
        }

        public void OnUi(Action action)
        {
            App.Shell.Invoke(action);
        }

        /// <summary>Closes the shell as its user would and waits until the application has ended.</summary>
        public void Close()
        {
            if (!Exited)
            {
                // a dialog closed by a test may still run its modal loop: let it end first (see DialogLoop)
                WaitFor(() => OnUi(() => { App.Shell.Invalidate(); return !DialogLoop.Runs(App.Shell); }), 10000);
                // Queued rather than invoked; the end is judged by Exited below.
                App.Shell.BeginInvoke((Action)delegate { App.Shell.Close(); });
                WaitFor(() => Exited, 60000);
                // what the ended program left (fonts, graphics, images) is finalized now, while none of its threads draws:
                // at a test process's exit on CI, libgdiplus aborted on a double free while deleting a font (not seen here)
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            if (_failure != null)
                throw new Exception("The UI failed: " + _failure, _failure);
        }

        public void Dispose()
        {
            // Closes only a UI that started and is still running; after Close it does nothing.
            if (!Exited && App != null && App.Shell != null && !App.Shell.IsDisposed)
                Close();
        }
    }
}
