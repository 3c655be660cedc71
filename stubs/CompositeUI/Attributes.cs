// Stand-in for the Composite UI Application Block (CAB) and its ObjectBuilder: the attributes the
// project's classes are marked with. Written from the project's callers; the behaviour behind them is
// in Builder.cs, EventBroker.cs and Commands.cs.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Marks the constructor the builder calls.</summary>
    [AttributeUsage(AttributeTargets.Constructor)]
    public sealed class InjectionConstructorAttribute : Attribute { }

    /// <summary>A property or parameter that receives a new object built in the same WorkItem.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class CreateNewAttribute : Attribute { }
}

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>A property or parameter that receives a service of the WorkItem (or of its parents).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
    public sealed class ServiceDependencyAttribute : Attribute { }

    /// <summary>A class registered as a service of the root WorkItem when its assembly is loaded.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public ServiceAttribute() { }

        public ServiceAttribute(Type registerAs)
        {
            RegisterAs = registerAs;
        }

        public Type RegisterAs { get; private set; }
    }

    /// <summary>Thrown when a required service is missing.</summary>
    public class ServiceMissingException : Exception
    {
        public ServiceMissingException(Type serviceType)
            : base("Service " + serviceType.FullName + " is not available in the current context.") { }
    }
}

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Marks a view class as a smart part.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SmartPartAttribute : Attribute { }
}

namespace Microsoft.Practices.CompositeUI.Commands
{
    /// <summary>Marks a method as the handler of the named command.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(string commandName)
        {
            CommandName = commandName;
        }

        public string CommandName { get; private set; }
    }
}

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum PublicationScope { Global, WorkItem, Descendants }

    public enum ThreadOption { Publisher, Background, UserInterface }

    /// <summary>Marks an event as a publication of a topic.</summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        public EventPublicationAttribute(string topic) : this(topic, PublicationScope.Global) { }

        public EventPublicationAttribute(string topic, PublicationScope scope)
        {
            Topic = topic;
            Scope = scope;
        }

        public string Topic { get; private set; }

        public PublicationScope Scope { get; private set; }
    }

    /// <summary>Marks a method as a subscriber of a topic; the callers name the thread option
    /// positionally or by either of the names Thread and ThreadOption.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topic) : this(topic, ThreadOption.Publisher) { }

        public EventSubscriptionAttribute(string topic, ThreadOption threadOption)
        {
            Topic = topic;
            Thread = threadOption;
        }

        public string Topic { get; private set; }

        public ThreadOption Thread { get; set; }

        public ThreadOption ThreadOption
        {
            get { return Thread; }
            set { Thread = value; }
        }
    }
}
