/*
 * Runs a model taken from a user DLL. Setting AssemblyFileInfo loads the assembly, gathers the
 * types implementing IModel and instantiates the one whose short name equals ClassName. Setting
 * ClassName re-instantiates from the gathered list. Both setters publish BeforeChange before the
 * reload and AfterChange after it. Parameter queries and responses are forwarded to that instance,
 * with empty arrays when none exists. IsValid requires the file to still exist on disk and an
 * instance to be present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Logging;
using System.IO;

namespace Quarovan.Probabilistic.Calculation
{
    public class AssemblyRunModel : RunModel
    {
        private Assembly assembly;
        private FileInfo assemblyFileInfo;
        /// <summary>
        /// Filled by LoadAssembly and searched by LoadModel; GetDomain offers its short names as
        /// the choices for ClassName.
        /// </summary>
        private readonly List<Type> allowedTypes = new List<Type>();
        private string className = string.Empty;
        private IModel model;

        [Format("Assembly file|*.dll")]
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

        public override bool IsValid()
        {
            // The file is checked at call time, so deleting the DLL after loading makes the model
            // invalid even though the instance still exists.
            return AssemblyFileInfo != null && File.Exists(AssemblyFileInfo.FullName) && model != null;
        }

        public override string[] GetInputParameters()
        {
            if (model == null) return new string[] { };
            return model.GetInputParameters();
        }

        public override string[] GetResponseParameters()
        {
            if (model == null) return new string[] { };
            return model.GetResponseParameters();
        }

        /// <summary>
        /// Requires IsValid to be true: with no model the call throws NullReferenceException. The
        /// location argument is not read.
        /// </summary>
        public override double[] GetResponse(double[] x, ref string location)
        {
            return model.ComputeSolicitation(x).Values;
        }

        /// <summary>
        /// Does nothing; responses come from direct calls on the loaded instance.
        /// </summary>
        public override void StopServer()
        {
        }


        public override bool IsVisible(string property)
        {
            switch (property)
            {
                // ClassName is hidden until an assembly is loaded; every other property is decided
                // by the base class.
                case "ClassName": return assembly != null;
            }
            return base.IsVisible(property);
        }

        public override ICollection GetDomain(string property)
        {
            switch (property)
            {
                // Short names only, which is exactly what LoadModel compares against, so every
                // offered name resolves.
                case "ClassName": return allowedTypes.Select(p => p.Name).ToList();
            }
            return base.GetDomain(property);
        }

        private void LoadAssembly()
        {
            // On a load failure the error is logged and the assembly reference, type list and model
            // are cleared.
            if (assemblyFileInfo != null && File.Exists(assemblyFileInfo.FullName))
            {
                try
                {
                    // Replaces the previous assembly reference before the type list is rebuilt;
                    // GetTypes can throw for a DLL with unloadable types, which reaches the catch
                    // below.
                    assembly = Assembly.LoadFile(assemblyFileInfo.FullName);
                    allowedTypes.Clear();
                    foreach (var type in assembly.GetTypes())
                    {
                        if (typeof(IModel).IsAssignableFrom(type))
                        {
                           allowedTypes.Add(type);
                        }
                    }
                    // Re-selects the model with the existing ClassName against the new type list.
                    LoadModel();
                }
                catch (Exception exception)
                {
                    assembly = null;
                    allowedTypes.Clear();
                    model = null;
                    LogManager.Add(new LogMessage(LogMessageType.Error, GetType(), "Could not load assembly: " + exception.Message));
                }
            }
            else
            {
                assembly = null;
            }
        }

        private void LoadModel()
        {
            model = null;
            foreach (var type in allowedTypes)
            {
                // Only the short name is compared; with two types sharing a short name in
                // different namespaces, the first in GetTypes order is taken.
                if (type.Name.Equals(className))
                {
                    try
                    {
                        // The filter in LoadAssembly guarantees the type is assignable to IModel;
                        // a type without a public parameterless constructor throws and is logged,
                        // leaving model null.
                        model = Activator.CreateInstance(type) as IModel;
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
