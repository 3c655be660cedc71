// Stand-in for CAB's ObjectBuilder strategies: creates objects through their [InjectionConstructor],
// fills [ServiceDependency] and [CreateNew] parameters and properties, registers [EventPublication]
// and [EventSubscription] members with the event broker, joins [CommandHandler] methods to their
// commands, and registers the workspaces, smart parts and placeholders a control holds.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;

namespace Microsoft.Practices.CompositeUI
{
    internal static class Builder
    {
        private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Create(WorkItem workItem, Type type)
        {
            ConstructorInfo chosen = null;
            ConstructorInfo[] ctors = type.GetConstructors();
            foreach (ConstructorInfo c in ctors)
                if (c.IsDefined(typeof(InjectionConstructorAttribute), true))
                    chosen = c;
            if (chosen == null)
                chosen = ctors.Length == 1 ? ctors[0] : type.GetConstructor(Type.EmptyTypes);
            if (chosen == null)
                throw new InvalidOperationException("No constructor to build " + type.FullName + ".");

            ParameterInfo[] parameters = chosen.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
                args[i] = Resolve(workItem, parameters[i].ParameterType, parameters[i]);
            try
            {
                return chosen.Invoke(args);
            }
            catch (TargetInvocationException ex)
            {
                throw Unwrap(ex);
            }
        }

        internal static Exception Unwrap(TargetInvocationException ex)
        {
            return ex.InnerException ?? ex;
        }

        private static object Resolve(WorkItem workItem, Type type, ICustomAttributeProvider member)
        {
            // Every [ServiceDependency] member is resolved here as required, and by its own
            // declared type; CAB's attribute can also name a Type or set Required to false, and
            // this stub reads neither.
            if (member.IsDefined(typeof(ServiceDependencyAttribute), true))
                return workItem.Services.Get(type, true);
            if (member.IsDefined(typeof(CreateNewAttribute), true))
                return workItem.Items.AddNew(type);
            return workItem.Services.Get(type, false);
        }

        public static void BuildUp(WorkItem workItem, object item, List<Action> tearDown)
        {
            foreach (PropertyInfo p in item.GetType().GetProperties(Instance))
            {
                if (!p.CanWrite || p.GetIndexParameters().Length > 0)
                    continue;
                if (!p.IsDefined(typeof(ServiceDependencyAttribute), true) && !p.IsDefined(typeof(CreateNewAttribute), true))
                    continue;
                object value = Resolve(workItem, p.PropertyType, p);
                try
                {
                    p.SetValue(item, value, null);
                }
                catch (TargetInvocationException ex)
                {
                    throw Unwrap(ex);
                }
            }

            workItem.Broker.Register(workItem, item, tearDown);

            for (Type t = item.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Instance | BindingFlags.DeclaredOnly))
                {
                    foreach (CommandHandlerAttribute a in m.GetCustomAttributes(typeof(CommandHandlerAttribute), true))
                    {
                        Command command = workItem.Commands[a.CommandName];
                        EventHandler handler = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), item, m);
                        command.ExecuteAction += handler;
                        tearDown.Add(delegate { command.ExecuteAction -= handler; });
                    }
                }
            }

            Control control = item as Control;
            if (control != null)
                RegisterChildren(workItem, control);
        }

        private static void RegisterChildren(WorkItem workItem, Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                IWorkspace workspace = child as IWorkspace;
                SmartPartPlaceholder placeholder = child as SmartPartPlaceholder;
                if (workspace != null)
                {
                    if (!workItem.Workspaces.ContainsObject(workspace))
                        workItem.Workspaces.Add(workspace, string.IsNullOrEmpty(child.Name) || workItem.Items.Get(child.Name) != null ? null : child.Name);
                }
                else if (placeholder != null)
                {
                    object smartPart = FindSmartPart(workItem, placeholder.SmartPartName);
                    if (smartPart != null)
                        placeholder.SmartPart = smartPart;
                }
                else if (child.GetType().IsDefined(typeof(SmartPartAttribute), true))
                {
                    if (!workItem.Items.ContainsObject(child))
                        workItem.SmartParts.Add(child);
                }
                else
                {
                    RegisterChildren(workItem, child);
                }
            }
        }

        private static object FindSmartPart(WorkItem workItem, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            for (WorkItem w = workItem; w != null; w = w.Parent)
            {
                object found = w.Items.Get(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
