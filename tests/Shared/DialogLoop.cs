// Compiled into both program test assemblies (SiguardUI.Tests, SiguardEngineer.Tests): their harnesses close a
// program's shell the same way.
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Siguard.Tests.Shared
{
    /// <summary>
    /// A dialog that a test closed leaves its modal loop only at the next window message; a shell closed inside that
    /// loop (mono) loses the application's quit message, so a harness repaints the shell until the loop has ended.
    /// </summary>
    internal static class DialogLoop
    {
        /// <summary>Whether the calling UI thread runs a dialog's modal loop rather than the shell's (mono keeps the
        /// loop's context per thread).</summary>
        public static bool Runs(Form shell)
        {
            Type thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic);
            object current = thread.GetProperty("Current", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            ApplicationContext context = (ApplicationContext)thread.GetProperty("Context", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(current);
            return context != null && context.MainForm != shell;
        }
    }
}
