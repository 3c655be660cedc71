// Stand-in for CAB's application classes and module loading: CabApplication creates the root
// WorkItem, lets the shell application create its shell, registers the [Service] classes of the
// application's assembly, loads the modules named in the module catalog (ProfileCatalog.xml beside
// the program: <ModuleCatalog><Module Type="namespace.ModuleInitClass" /></ModuleCatalog>, loaded in
// the order written), raises Initialized and starts. FormShellApplication runs the shell form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace Microsoft.Practices.CompositeUI
{
    public class ModuleInit
    {
        public virtual void AddServices()
        {
        }

        public virtual void Load()
        {
        }
    }

    public abstract class CabApplication<TWorkItem> where TWorkItem : WorkItem, new()
    {
        public const string ModuleCatalogFile = "ProfileCatalog.xml";

        private TWorkItem _rootWorkItem;

        public TWorkItem RootWorkItem
        {
            get { return _rootWorkItem; }
        }

        public void Run()
        {
            _rootWorkItem = new TWorkItem();
            AfterRootWorkItemCreated();
            AddServices();
            RegisterServiceClasses(GetType().Assembly);
            LoadModules();
            _rootWorkItem.FinishInitialization();
            Start();
        }

        protected virtual void AfterRootWorkItemCreated()
        {
        }

        protected virtual void AddServices()
        {
        }

        protected abstract void Start();

        /// <summary>The module catalog that lists the ModuleInit classes to load.</summary>
        protected virtual string ModuleCatalogPath
        {
            get { return Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ModuleCatalogFile); }
        }

        /// <summary>
        /// Reads a flat list of Module elements naming ModuleInit classes by their Type attribute;
        /// CAB's own ProfileCatalog.xml is a SolutionProfile of ModuleInfo elements naming assembly
        /// files, which its loader loads and searches for module classes.
        /// </summary>
        private void LoadModules()
        {
            if (!File.Exists(ModuleCatalogPath))
                return;
            XmlDocument catalog = new XmlDocument();
            catalog.Load(ModuleCatalogPath);
            List<Assembly> registered = new List<Assembly> { GetType().Assembly };
            foreach (XmlElement e in catalog.GetElementsByTagName("Module"))
            {
                Type type = FindType(e.GetAttribute("Type"));
                if (!registered.Contains(type.Assembly))
                {
                    registered.Add(type.Assembly);
                    RegisterServiceClasses(type.Assembly);
                }
                ModuleInit module = (ModuleInit)Builder.Create(_rootWorkItem, type);
                _rootWorkItem.Items.Add(module);
                module.AddServices();
                module.Load();
            }
        }

        private Type FindType(string name)
        {
            Type type = GetType().Assembly.GetType(name) ?? Type.GetType(name);
            if (type == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    type = type ?? a.GetType(name);
            if (type == null || !typeof(ModuleInit).IsAssignableFrom(type))
                throw new TypeLoadException("The module catalog names no ModuleInit class " + name + ".");
            return type;
        }

        /// <summary>Registers the classes marked [Service]; each is created once all are registered,
        /// so that one may depend on another.</summary>
        private void RegisterServiceClasses(Assembly assembly)
        {
            List<Type> eager = new List<Type>();
            foreach (Type t in assembly.GetTypes())
            {
                foreach (ServiceAttribute a in t.GetCustomAttributes(typeof(ServiceAttribute), false))
                {
                    Type registerAs = a.RegisterAs ?? t;
                    _rootWorkItem.Services.AddOnDemand(t, registerAs);
                    eager.Add(registerAs);
                }
            }
            // Every [Service] class is built here at once; CAB's ServiceAttribute also has an
            // AddOnDemand setting that defers creation until first use, which this stub's
            // attribute lacks.
            foreach (Type registerAs in eager)
                _rootWorkItem.Services.Get(registerAs);
        }
    }

    public abstract class CabShellApplication<TWorkItem, TShell> : CabApplication<TWorkItem>
        where TWorkItem : WorkItem, new()
    {
        private TShell _shell;

        public TShell Shell
        {
            get { return _shell; }
        }

        protected override void AfterRootWorkItemCreated()
        {
            _shell = RootWorkItem.Items.AddNew<TShell>();
            AfterShellCreated();
        }

        protected virtual void AfterShellCreated()
        {
        }
    }
}

namespace Microsoft.Practices.CompositeUI.WinForms
{
    public abstract class WindowsFormsApplication<TWorkItem, TShell> : CabShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
    {
        protected WindowsFormsApplication()
        {
            Application.EnableVisualStyles();
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }
    }

    public abstract class FormShellApplication<TWorkItem, TShell> : WindowsFormsApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        protected override void Start()
        {
            Application.Run(Shell);
        }
    }
}
