using System;

using Quarovan.Probabilistic.Calculation.RunModels;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Container to save XML-file with all data together
    /// </summary>
    public class RunModelContainer : IVisibleEnabled
    {
        /// <summary>
        /// The type of model as mentioned by <see cref="RunModelType"/>
        /// </summary>
        private RunModelType runModelType;

        /// <summary>
        /// Model data for all run models
        /// </summary>
        private RunModelData modelData = new RunModelData();

        /// <summary>
        /// Assembly-based run model
        /// </summary>
        private AssemblyRunModel assemblyRunModel = new AssemblyRunModel();

        /// <summary>
        /// Model data for all run models
        /// </summary>
        public RunModelData ModelData
        {
            get
            {
                return modelData;
            }

            set
            {
                // The same data object is handed to all five models, so they stay shared and a
                // change through one is seen by all.
                modelData = value;
                pythonRunModel.ModelData = value;
                assemblyRunModel.ModelData = value;
                compiledRunModel.ModelData = value;
                executableRunModel.ModelData = value;
                manualRunModel.ModelData = value;
            }
        }

        /// <summary>
        /// Gets the run model depending on the type <see cref="RunModelType"/>
        /// </summary>
        [ValidateAttribute]
        public RunModel RunModel
        {
            get
            {
                // Only the model of the chosen type is returned; the other four keep their
                // settings but are not used.
                switch (RunModelType)
                {
                    case RunModelType.Python:
                        return pythonRunModel;
                    case RunModelType.Assembly:
                        return assemblyRunModel;
                    case RunModelType.Executable:
                        return executableRunModel;
                    case RunModelType.Manual:
                        return manualRunModel;
                    case RunModelType.Compiled:
                        return compiledRunModel;
                    default:
                        // Thrown for any type value not listed, for instance a bad number read
                        // from a saved file.
                        throw new NotSupportedException(RunModelType.ToString());
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the run model
        /// </summary>
        public RunModelType RunModelType
        {
            get
            {
                return runModelType;
            }

            set
            {
                // The change is wrapped in BeforeChange and AfterChange so listeners see the old
                // and the new value.
                DataEventPublisher.BeforeChange(this, "RunModelType");
                runModelType = value;
                // Parallel runs are held to the number of processors for every type except Manual.
                Parallel.LimitToAvailableProcessors = runModelType != RunModelType.Manual;
                DataEventPublisher.AfterChange(this, "RunModelType");
            }
        }

        /// <summary>
        /// Gets or sets the python run model <see cref="PythonRunModel"/>
        /// </summary>
        [XmlOldName("RunModel")]
        public PythonRunModel PythonRunModel
        {
            get
            {
                return pythonRunModel;
            }

            // Each setter links the new model to the current shared data, so a model read from a
            // saved file does not keep its own copy.
            set
            {
                pythonRunModel = value;
                pythonRunModel.ModelData = modelData;
            }
        }

        /// <summary>
        /// Gets or sets the assembly run model <see cref="AssemblyRunModel"/>
        /// </summary>
        public AssemblyRunModel AssemblyRunModel
        {
            get
            {
                return assemblyRunModel;
            }

            set
            {
                assemblyRunModel = value;
                assemblyRunModel.ModelData = modelData;
            }
        }

        /// <summary>
        /// Executable run model <see cref="ExecutableRunModel"/>
        /// </summary>
        private ExecutableRunModel executableRunModel = new ExecutableRunModel();

        /// <summary>
        /// Gets or sets the executable run model <see cref="ExecutableRunModel"/>
        /// </summary>
        public ExecutableRunModel ExecutableRunModel
        {
            get
            {
                return executableRunModel;
            }

            set
            {
                executableRunModel = value;
                executableRunModel.ModelData = modelData;
            }
        }

        /// <summary>
        /// Gets or sets the compiled run model <see cref="CompiledRunModel"/>
        /// </summary>
        public CompiledRunModel CompiledRunModel
        {
            get
            {
                return compiledRunModel;
            }

            set
            {
                compiledRunModel = value;
                compiledRunModel.ModelData = modelData;
            }
        }

        /// <summary>
        /// Compiled run model
        /// </summary>
        private CompiledRunModel compiledRunModel = new CompiledRunModel();

        /// <summary>
        /// Python run model
        /// </summary>
        private PythonRunModel pythonRunModel = new PythonRunModel();

        /// <summary>
        /// Manual run model <see cref="ManualRunModel"/>
        /// </summary>
        private ManualRunModel manualRunModel = new ManualRunModel();

        /// <summary>
        /// Gets or sets the manual run model <see cref="ManualRunModel"/>
        /// </summary>
        public ManualRunModel ManualRunModel
        {
            get
            {
                return manualRunModel;
            }

            set
            {
                manualRunModel = value;
                manualRunModel.ModelData = modelData;
            }
        }

        /// <summary>
        /// Finish by stopping all servers
        /// </summary>
        public void Finish()
        {
            // All five are stopped, not just the chosen one, since any of them may have started a
            // server before the type was changed.
            assemblyRunModel.StopServer();
            pythonRunModel.StopServer();
            executableRunModel.StopServer();
            manualRunModel.StopServer();
            compiledRunModel.StopServer();
        }

        /// <summary>
        /// Check if a property is visible
        /// </summary>
        /// <param name="property">The name of the property to check</param>
        /// <returns>True if visible</returns>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "PythonRunModel":
                    return RunModelType == RunModelType.Python;
                case "AssemblyRunModel":
                    return RunModelType == RunModelType.Assembly;
                case "ExecutableRunModel":
                    return RunModelType == RunModelType.Executable;
                case "ManualRunModel":
                    return RunModelType == RunModelType.Manual;
                case "CompiledRunModel":
                    return RunModelType == RunModelType.Compiled;
                case "ModelData":
                    // These two depend on the chosen model, so RunModel throws here for an unknown
                    // type.
                    return RunModel.IsVisible(property);
                case "MaxParallelThreads":
                    return RunModel.IsVisible(property);
                default:
                    return true;
                
            }
        }

        /// <summary>
        /// Check if a property is enabled
        /// </summary>
        /// <param name="property">The name of the property to check</param>
        /// <returns>True if enabled</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
