using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;

namespace Quarovan.Probabilistic.Calculation.RunModels
{
    /// <summary>
    /// This class contains methods to describe and run a deterministic model.
    /// </summary>
    public class RunModel : IVisibleEnabled, IDomain
    {
        /// <summary>
        /// When set, "Model.Factor" with base value 1.0 is added as the last input parameter.
        /// </summary>
        private bool applyModelFactor;
        private int progress;
        private ProgressDelegate? progressFunc;

        [XmlIgnore]
        public RunModelData ModelData { get; set; } = new RunModelData();

        /// <summary>
        /// A single factor applied to the output response. This can accomodate model uncertainty.
        /// </summary>
        public bool ApplyModelFactor
        {
            get => applyModelFactor;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(ApplyModelFactor));
                applyModelFactor = value;

                DataEventPublisher.AfterChange(this, nameof(ApplyModelFactor));
            }
        }

        /// <summary>
        /// Defines whether the input and output files are stored in memory or on disk.
        /// </summary>
        public virtual bool MemoryModelData => true;

        /// <summary>
        /// Flag that indicates that model can do preparation runs as opposed 
        /// to the usual runs, using <see cref="GetResponse"/>. 
        /// </summary>
        public virtual bool CanPrepareRun => false;

        [XmlIgnore]
        public virtual string[]? SelectedInputParameters { get; set; }

        /// <summary>
        /// Indication whether the properties are set and the model can be ran.
        /// </summary>
        /// <returns>Whether the model can be ran.</returns>
        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Gets a list of input parameters. These are all parameters that can be used as input.
        /// </summary>
        /// <returns>Array of all possible input parameters.</returns>
        public string[] GetInputParametersIncludingModelFactor()
        {
            if (ApplyModelFactor)
            {
                // The factor is always the last entry, matching
                // GetDefaultValuesIncludingModelFactor.
                return new List<string>(GetInputParameters())
                    {
                        "Model.Factor"
                    }.ToArray();
            }

            return GetInputParameters();
        }

        /// <summary>
        /// Determines the values of the base cases.
        /// If a model factor is applied, it is added to the end.
        /// </summary>
        /// <returns>Array of base cases.</returns>
        public double[] GetDefaultValuesIncludingModelFactor()
        {
            if (ApplyModelFactor)
            {
                return new List<double>(GetDefaultValues())
                    {
                        1.0
                    }.ToArray();
            }

            return GetDefaultValues();
        }

        /// <summary>
        /// Gets a list of all response parameters. These are all parameters that can be used in limit state functions.
        /// </summary>
        /// <returns>Array of response parameters.</returns>
        public virtual string[] GetResponseParameters()
        {
            return ModelData.GetResponseParameters();
        }

        /// <summary>
        /// Gets a list of input parameters. Subset of <see cref="GetResponseParameters"/>
        /// </summary>
        /// <returns>Array of input parameters.</returns>
        public virtual string[] GetInputParameters()
        {
            return ModelData.GetInputParameters();
        }

        /// <summary>
        /// Returns the base cases for all distinct input parameters.
        /// </summary>
        public virtual double[] GetDefaultValues()
        {
            var parameters = GetInputParameters();
            var basecases = new double[parameters.Length];
            // Base values follow the order of GetInputParameters, one per parameter.
            for (var i = 0; i < basecases.Length; i++)
            {
                basecases[i] = GetBasecase(parameters[i]);
            }

            return basecases;
        }

        /// <summary>
        /// Returns the base case for the given parameter.
        /// </summary>
        /// <param name="parameter">The parameter to determine the base case from .</param>
        /// <returns>The value of the parameter in the basecase situation</returns>
        public virtual double GetBasecase(string parameter)
        {
            return ModelData.GetBasecase(parameter);
        }

        /// <summary>
        /// Prepares the model for a run.
        /// </summary>
        /// <param name="x">Values of distinct input parameters.</param>
        public virtual void PrepareRun(double[] x) { }

        /// <summary>
        /// Performs some actions after all parallel threads have used <see cref="PrepareRun"/>
        /// </summary>
        public virtual void AfterPrepare() { }

        /// <summary>
        /// Determines the response values of the model, given a set of input parameters.
        /// </summary>
        /// <param name="x">Array of values for the distinct input parameters.</param>
        /// <param name="location">Response location, probably useless.</param>
        /// <returns>The resulting responses, given a set of input parameters.</returns>
        public virtual double[] GetResponse(double[] x, ref string? location)
        {
            return new double[0];
        }

        /// <summary>
        /// Stop and release resources of a model server process
        /// </summary>
        public virtual void StopServer()
        {
        }

        public void RegisterProgress(ProgressDelegate progressDelegate)
        {
            progressFunc = progressDelegate;
        }

        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(GetType(), "Model");
        }

        public virtual ICollection? GetDomain(string property)
        {
            return null;
        }

        public virtual bool IsVisible(string property)
        {
            return property switch
            {
                "LimitStateFunctions" => true,
                nameof(ModelData) => !MemoryModelData,
                _ => true
            };
        }

        public virtual bool IsEnabled(string property) => true;

        /// <summary>
        /// List of tasks that the user needs to perform before the run starts.
        /// Relevant tasks can be: loading geometries, meshes, define output-locations, etc...
        /// </summary>
        [XmlOmit(0)]
        public List<ModelTask> ManualTasks { get; } = new();

        protected bool IsValidFileName(string fileName)
        {
            // Accepts only non-blank names without invalid path characters; the file need not
            // exist.
            return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidPathChars()) < 0;
        }

        protected void DoProgress()
        {
            // The counter only goes up and is never reset, so the reported value is a running
            // total over the model's life.
            progressFunc?.Invoke(++progress);
        }
    }
}
