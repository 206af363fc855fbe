/*
 * Loads a DLL picked by file, gathers every type in it that is assignable to T, and creates an
 * instance of the type named by ClassName, which subclasses reach through Model. Setting
 * AssemblyFileInfo reloads the assembly and then re-runs model creation with the current
 * ClassName. Setting ClassName only re-creates the model from the types already gathered. Both
 * setters publish BeforeChange before the reload and AfterChange after it. GetDomain offers the
 * gathered type names as the choices for ClassName, and IsVisible hides ClassName until an
 * assembly is loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using System.IO;

namespace Quarovan.Probabilistic.Calculation
{
    public class AssemblyClass<T> : IVisibleEnabled, IDomain
    {
        private Assembly assembly;
        private FileInfo assemblyFileInfo;
        private string className = string.Empty;
        /// <summary>
        /// Filled by LoadAssembly and searched by LoadModel, so ClassName can only resolve to a
        /// type collected from the current assembly.
        /// </summary>
        private readonly List<Type> allowedTypes = new List<Type>();
        private T model;

        [Format("Assembly file|*.dll")]
        [Exists]
        [NotClear]
        public FileInfo AssemblyFileInfo
        {
            get { return assemblyFileInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { "AssemblyFileInfo" });
                assemblyFileInfo = value;
                LoadAssembly();
                DataEventPublisher.AfterChange(this, new object[] { "AssemblyFileInfo" });
            }
        }

        [Domain]
        [NotClear]
        public String ClassName
        {
            get
            {
                return className;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, new object[] { "ClassName" });
                className = value;
                LoadModel();
                DataEventPublisher.AfterChange(this, new object[] { "ClassName" });
            }
        }

        /// <summary>
        /// Offers short names, which LoadModel accepts alongside full names; any other property
        /// yields null.
        /// </summary>
        public virtual ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "ClassName": return allowedTypes.Select(p => p.Name).ToList();
            }
            return null;
        }

        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        public virtual bool IsVisible(string property)
        {
            switch (property)
            {
                case "ClassName": return assembly != null;
            }
            return true;
        }

        protected T Model { get { return model; } }

        private void LoadAssembly()
        {
            // A missing file or any failure while loading or reflecting clears the assembly, which
            // hides ClassName. A failure also clears the model from an earlier assembly.
            if (assemblyFileInfo != null && File.Exists(assemblyFileInfo.FullName))
            {
                try
                {
                    assembly = Assembly.LoadFile(assemblyFileInfo.FullName);
                    // Cleared before refilling so types from a previously loaded assembly cannot
                    // be selected after a reload.
                    allowedTypes.Clear();
                    foreach (var type in assembly.GetTypes())
                    {
                        // IsAssignableFrom also admits interfaces and abstract classes assignable
                        // to T; choosing one makes CreateInstance throw, which LoadModel logs,
                        // leaving Model at its default.
                        if (typeof(T).IsAssignableFrom(type))
                        {
                           allowedTypes.Add(type);
                        }
                    }
                    // Re-creates the model with the ClassName chosen earlier, so a name that also
                    // exists in the new assembly keeps its model after a reload.
                    LoadModel();
                }
                catch
                {
                    assembly = null;
                    model = default(T);
                }
            }
            else
            {
                assembly = null;
            }
        }

        private void LoadModel()
        {
            // Reset first so a ClassName with no matching type leaves Model at default(T), null
            // for interface T.
            model = default(T);
            foreach (var type in allowedTypes)
            {
                // Either the short or the full name matches, so "Foo" selects "Ns.Foo"; the first
                // match in GetTypes order wins and the loop stops there whether creation succeeds
                // or fails.
                if (type.Name.Equals(className) || type.FullName.Equals(className))
                {
                    try
                    {
                        model = (T)Activator.CreateInstance(type);
                        break;
                    }
                    catch (Exception exception)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Error, type, "Could not load type: " + exception.Message));
                        break;
                    }
                }
            }
        }
    }
}
