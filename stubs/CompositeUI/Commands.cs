// Stand-in for CAB's commands: a named command that runs its [CommandHandler] methods when it is
// executed, and that any event of an invoker (a menu item's Click, a combo box's
// SelectedIndexChanged, ...) can execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.Commands
{
    public enum CommandStatus { Enabled, Disabled, Unavailable }

    public class Command
    {
        private sealed class Invoker
        {
            public object Target;
            public EventInfo Event;
            public Delegate Handler;
        }

        private static readonly MethodInfo OnInvokedMethod =
            typeof(Command).GetMethod("OnInvoked", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly List<Invoker> _invokers = new List<Invoker>();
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
                foreach (Invoker i in _invokers)
                {
                    ToolStripItem item = i.Target as ToolStripItem;
                    Control control = i.Target as Control;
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
            _invokers.Add(new Invoker { Target = invoker, Event = ev, Handler = handler });
        }

        public void RemoveInvoker(object invoker, string eventName)
        {
            foreach (Invoker i in _invokers.ToArray())
            {
                if (ReferenceEquals(i.Target, invoker) && i.Event.Name == eventName)
                {
                    i.Event.RemoveEventHandler(invoker, i.Handler);
                    _invokers.Remove(i);
                }
            }
        }

        private void OnInvoked(object sender, EventArgs e)
        {
            Execute();
        }
    }
}
