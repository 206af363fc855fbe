using DevExpress.XtraBars;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq.Expressions;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Class that combines several <see cref="IMainFormPlugin"/>s into one
    /// object.
    /// </summary>
    public class AggregatePlugin<ProjectType> : IMainFormPlugin
        where ProjectType : class
    {
        /// <summary>
        /// <see cref="MainForm"/>
        /// </summary>
        public MainForm MainForm { get; private set; }

        /// <summary>
        /// The project object that backs this <see cref="AggregatePlugin{ProjectType}"/>.
        /// </summary>
        public ProjectType CurrentProject { get; set; }

        /// <summary>
        /// Plugins are registered, configured and assigned in the order they were added. Duplicates
        /// are kept, so a plugin added twice is handled twice.
        /// </summary>
        private readonly List<IMainFormPlugin> AllPlugins = new List<IMainFormPlugin>();

        /// <summary>
        /// Dummy components that return their own type for <see cref="BarItem.Id"/>.
        /// </summary>
        private readonly Dictionary<Type, Component> DummyComponents = new Dictionary<Type, Component>();

        /// <summary>
        /// Adds a new menu item to the supplied <see cref="BarLinksHolder"/>
        /// with associated action. If begin group is set to true, a horizontal
        /// bar is placed before the menu item.
        /// </summary>
        public void AddMenu<BoundType>(BarLinksHolder menu, Expression<Action<BoundType>> action, bool beginGroup = false)
        {
            var item = new BarButtonItem();
            // AddItem returns the link placed in the menu, and BeginGroup is set on that link, not
            // on the item.
            menu.AddItem(item).BeginGroup = beginGroup;
            Type referenceType = typeof(BoundType);
            // All menu items bound to the same BoundType share one dummy component, which
            // GetComponentForType returns.
            BindSupport.Bind(GetComponentForType(referenceType), item, action);
        }

        /// <summary>
        /// Adds a plugin to the aggregate.
        /// </summary>
        public void AddPlugin(IMainFormPlugin plugin)
        {
            AllPlugins.Add(plugin);
        }

        /// <summary>
        /// Adds plugins to the aggregate.
        /// </summary>
        public void AddPlugins(IEnumerable<IMainFormPlugin> plugins)
        {
            AllPlugins.AddRange(plugins);
        }

        /// <summary>
        /// Registers all plugins itself.
        /// </summary>
        /// <param name="mainForm"></param>
        public void RegisterAll(MainForm mainForm)
        {
            MainForm = mainForm;
            foreach (var plugin in AllPlugins)
            {
                mainForm.Register(plugin);
            }
        }

        /// <inheritdoc />
        public Component GetComponentForType(Type type)
        {
            // One dummy component per type is created on first request and reused after that, so
            // repeated calls with a type return the same instance.
            if (DummyComponents.ContainsKey(type))
            {
                return DummyComponents[type];
            }
            var dummyComponent = new Component();
            DummyComponents[type] = dummyComponent;
            return dummyComponent;
        }

        /// <inheritdoc />
        public virtual void Configure(MainForm mainForm)
        {
            MainForm = mainForm;
            foreach (var plugin in AllPlugins)
            {
                plugin.Configure(mainForm);
            }
        }

        /// <inheritdoc />
        public virtual void Assign(object source)
        {
            // A source that is not a ProjectType leaves CurrentProject null, but every child
            // plugin still receives the original source.
            CurrentProject = source as ProjectType;

            foreach (var plugin in AllPlugins)
            {
                plugin.Assign(source);
            }
        }
    }
}
