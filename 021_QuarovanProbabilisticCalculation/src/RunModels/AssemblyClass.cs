/*
 * Loads a .dll chosen through AssemblyFileInfo, keeps every type in it that can be assigned to T,
 * and creates an instance of the one named by ClassName, which derived handlers reach through the
 * protected Model property. Setting the file reloads the assembly and then retries the current
 * ClassName, while setting ClassName picks again from the types already found, so the two may be
 * set in either order. ClassName is offered as a choice among the short names of the found types
 * and stays hidden until an assembly has loaded.
 */
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Validation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    public class AssemblyClass<T> : IVisibleEnabled, IDomain
    {
        private Assembly assembly;
        private FileInfo assemblyFileInfo;
        /// <summary>
        /// Types from the last loaded assembly that can be assigned to T; rebuilt on each
        /// successful load and read by both GetDomain and LoadModel.
        /// </summary>
        private readonly List<Type> allowedTypes = new List<Type>();
        private string className = string.Empty;

        [Format("Assembly file|*.dll")]
        [Exists]
        [NotClear]
        public FileInfo AssemblyFileInfo
        {
            get { return assemblyFileInfo; }
            set
            {
                DataEventPublisher.BeforeChange(this, "AssemblyFileInfo");
                assemblyFileInfo = value;
                LoadAssembly();
                DataEventPublisher.AfterChange(this, "AssemblyFileInfo");
            }
        }

        [NotClear]
        [Domain]
        public string ClassName
        {
            get { return className; }
            set
            {
                DataEventPublisher.BeforeChange(this, "ClassName");
                className = value;
                LoadModel();
                DataEventPublisher.AfterChange(this, "ClassName");
            }
        }

        public virtual ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "ClassName":
                    // Offers short names only, though LoadModel also accepts a full name.
                    return allowedTypes.Select(p => p.Name).ToList();
                default:
                    return null;
            }
        }

        public virtual bool IsEnabled(string property)
        {
            return true;
        }

        public virtual bool IsVisible(string property)
        {
            switch (property)
            {
                case "ClassName":
                    return assembly != null;
                default:
                    return true;
            }
        }

        protected T Model { get; private set; }


        private void LoadAssembly()
        {
            if (assemblyFileInfo != null && File.Exists(assemblyFileInfo.FullName))
            {
                try
                {
                    assembly = Assembly.LoadFile(assemblyFileInfo.FullName);
                    allowedTypes.Clear();
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        // Interfaces and abstract types that derive from T also pass this test;
                        // creating one of them fails later in LoadModel and is logged there.
                        if (typeof(T).IsAssignableFrom(type))
                        {
                            allowedTypes.Add(type);
                        }
                    }
                    // Retries the ClassName already set, so a name chosen before the file resolves
                    // as soon as the assembly loads.
                    LoadModel();
                }
                catch
                {
                    assembly = null;
                    Model = default(T);
                }
            }
            else
            {
                assembly = null;
            }
        }

        private void LoadModel()
        {
            Model = default(T);
            foreach (Type type in allowedTypes)
            {
                // Only the first type matching by short or full name is tried, in the order
                // GetTypes returned them.
                if (type.Name.Equals(className) || type.FullName.Equals(className))
                {
                    try
                    {
                        // Model stays unset when no type matches or creation fails.
                        Model = (T)Activator.CreateInstance(type);
                        break;
                    }
                    catch (Exception e)
                    {
                        LogManager.Add(new LogMessage(LogMessageType.Error, type, "Could not load type: " + e.Message));
                        break;
                    }
                }
            }
        }
    }
}
