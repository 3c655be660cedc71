// Stand-in for CAB's commands: a named command that runs its [CommandHandler] methods when it is
// executed, and that any event of an invoker (a menu item's Click, a combo box's
// SelectedIndexChanged, ...) can execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>
    /// Holds a named command that raises ExecuteAction only while its status is Enabled. AddInvoker
    /// finds the named event on the invoker by reflection and hooks it to OnInvoked, which calls
    /// Execute. Setting Status updates Enabled and Visible on every hooked tool strip item or
    /// control.
    /// </summary>
    public enum CommandStatus { Enabled, Disabled, Unavailable }

    public class Command
    {
        private static readonly MethodInfo OnInvokedMethod =
            typeof(Command).GetMethod("OnInvoked", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly List<object> _invokers = new List<object>();
        private CommandStatus _status = CommandStatus.Enabled;

        public Command()
        {
        }

        public Command(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public event EventHandler ExecuteAction;

        public CommandStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                foreach (object invoker in _invokers)
                {
                    ToolStripItem item = invoker as ToolStripItem;
                    Control control = invoker as Control;
                    if (item != null)
                    {
                        item.Enabled = value == CommandStatus.Enabled;
                        item.Visible = value != CommandStatus.Unavailable;
                    }
                    else if (control != null)
                    {
                        control.Enabled = value == CommandStatus.Enabled;
                        control.Visible = value != CommandStatus.Unavailable;
                    }
                }
            }
        }

        public virtual void Execute()
        {
            if (_status == CommandStatus.Enabled && ExecuteAction != null)
                ExecuteAction(this, EventArgs.Empty);
        }

        public void AddInvoker(object invoker, string eventName)
        {
            EventInfo ev = invoker.GetType().GetEvent(eventName);
            if (ev == null)
                throw new ArgumentException("The invoker has no event " + eventName + ".");
            Delegate handler = Delegate.CreateDelegate(ev.EventHandlerType, this, OnInvokedMethod);
            ev.AddEventHandler(invoker, handler);
            _invokers.Add(invoker);
        }

        private void OnInvoked(object sender, EventArgs e)
        {
            Execute();
        }
    }
}
