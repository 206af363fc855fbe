/*
 * Acts as a run model backed by an IModel class taken from a user-chosen .dll. Setting the file
 * scans the assembly for IModel types and then tries the current ClassName, while setting
 * ClassName re-creates the model from the types already found. Parameter lists and responses are
 * passed to that instance, and IsValid requires both that the file still exists and that an
 * instance was created.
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
    public class AssemblyRunModel : RunModel
    {
        private Assembly assembly;
        private FileInfo assemblyFileInfo;
        /// <summary>
        /// IModel types of the last loaded assembly; the choice list for ClassName and the search
        /// list of LoadModel.
        /// </summary>
        private readonly List<Type> allowedTypes = new List<Type>();
        private IModel model;
        private string className = string.Empty;

        [Format("Assembly file|*.dll")]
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

        public override bool IsValid()
        {
            // Rechecks the file on disk on each call, so a model created earlier still counts as
            // invalid once the file is gone.
            return AssemblyFileInfo != null && File.Exists(AssemblyFileInfo.FullName) && model != null;
        }

        public override string[] GetInputParameters()
        {
            if (model == null)
                return new string[] { };
            return model.GetInputParameters();
        }

        public override string[] GetResponseParameters()
        {
            if (model == null)
                return new string[] { };
            return model.GetResponseParameters();
        }

        public override double[] GetResponse(double[] x, ref string location)
        {
            return model.ComputeSolicitation(x).Values;
        }

        /// <summary>
        /// Left empty, as the model is a plain object created in this process with no server behind
        /// it.
        /// </summary>
        public override void StopServer()
        {
        }

        public override bool IsVisible(string property)
        {
            switch (property)
            {
                case "ClassName":
                    return assembly != null;
                default:
                    // Other properties fall back to the RunModel rules.
                    return base.IsVisible(property);
            }
        }

        public override ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "ClassName":
                    return allowedTypes.Select(p => p.Name).ToList();
                default:
                    return base.GetDomain(property);
            }
        }

        /// <summary>
        /// Rebuilds the list of IModel types on each load; any failure is logged, leaves assembly
        /// null and ClassName hidden, and clears the type list and model.
        /// </summary>
        private void LoadAssembly()
        {
            if (assemblyFileInfo != null && File.Exists(assemblyFileInfo.FullName))
            {
                try
                {
                    // LoadFile loads from the exact path given; a failure here or in GetTypes
                    // lands in the catch below.
                    assembly = Assembly.LoadFile(assemblyFileInfo.FullName);
                    allowedTypes.Clear();
                    Type[] types = assembly.GetTypes();
                    foreach (Type type in types)
                    {
                        if (typeof(IModel).IsAssignableFrom(type))
                        {
                            allowedTypes.Add(type);
                        }
                    }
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
                // A missing file only clears the assembly, which hides ClassName; IsValid still
                // reports false because it checks the file on disk itself.
                assembly = null;
            }
        }

        private void LoadModel()
        {
            // Cleared first so that a name with no match, or a failed creation, leaves no model
            // from an earlier choice.
            model = null;
            foreach (Type type in allowedTypes)
            {
                // Only the short name is matched here, which is exactly what GetDomain offers.
                if (type.Name.Equals(className))
                {
                    try
                    {
                        // The as cast yields null rather than throwing, though every listed type
                        // already passed the IModel test.
                        model = Activator.CreateInstance(type) as IModel;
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
