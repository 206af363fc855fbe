using Quarovan.Geo.Common.Standard;
using System.Collections.Generic;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Holds the construction stages and settings used for preprocessing.
    /// </summary>
    public class PreprocessingModel
    {
        private PreprocessingModelValidator validator;
        /// <summary>
        /// Holds the final stage, refreshed on every read of LastStage.
        /// </summary>
        private PreprocessingConstructionStage lastStage;
        /// <summary>
        /// List of construction stages
        /// </summary>
        private readonly DelegatedList<PreprocessingConstructionStage> preProcessingConstructionStages = new DelegatedList<PreprocessingConstructionStage>();

        /// <summary>
        /// One shared instance, handed to every stage that is added, so all stages use the same
        /// stability model.
        /// </summary>
        private StabilityModel stabilityModel = new StabilityModel(false);


        /// <summary>
        /// Get the search area conditions.
        /// </summary>
        ///  
        public SearchAreaConditions SearchAreaConditions { get; set; } = new SearchAreaConditions();

        /// <summary>
        /// Preprocessing model
        /// </summary>
        public PreprocessingModel()
        {
            // Field initializers have already run, so the validator picks up the initial stability
            // model.
            validator = new PreprocessingModelValidator(this);
            // Each added stage gets this model's stability model and a back reference. IsLastStage
            // and NeedsCharacteristicPoint depend on that back reference.
            preProcessingConstructionStages.AddMethod = (p) =>
                {
                    p.StabilityModel = stabilityModel;
                    p.PreprocessingModel = this;
                };
        }
        
        /// <summary>
        /// Gets or sets the stability model.
        /// </summary>
        /// <value>
        /// The stability model.
        /// </value>
        public StabilityModel StabilityModel
        {
            get
            {
                return stabilityModel;
            }
            set
            {
                this.stabilityModel = value;

                // Keeps the stages already added in step with the new model.
                foreach (var preprocessingConstructionStage in preProcessingConstructionStages)
                {
                    preprocessingConstructionStage.StabilityModel = this.stabilityModel;
                }

                // The validator keeps the stability model it was built with, so it is rebuilt to
                // check the new model's grid orientation and geometry.
                validator = new PreprocessingModelValidator(this);
            }
        }

        /// <summary>
        /// Get the log messages generated during a run.
        /// </summary>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();

        /// <summary>
        /// Get the pre processing construction stages
        /// </summary>
        [Validate]
        public IList<PreprocessingConstructionStage> PreProcessingConstructionStages
        {
            get
            {
                return this.preProcessingConstructionStages;
            }
        }
        
        /// <summary>
        /// Get the last stage.
        /// </summary>
        public PreprocessingConstructionStage LastStage
        {
            get
            {
                // Refreshed whenever the final stage in the list differs from the held one.
                if (this.preProcessingConstructionStages.Count == 0 || this.lastStage != this.preProcessingConstructionStages[this.preProcessingConstructionStages.Count - 1])
                {
                    if (this.preProcessingConstructionStages.Count == 0)
                    {
                        // With no stages, reading creates one, so callers always get a stage; the
                        // add also links it to this model.
                        this.preProcessingConstructionStages.Add(new PreprocessingConstructionStage());
                    }
                    this.lastStage = this.preProcessingConstructionStages[this.preProcessingConstructionStages.Count - 1];
                }
                return this.lastStage;
            }
        }
        #region validation
        /// <summary>
        /// Validates the traffic load.
        /// </summary>
        /// <returns></returns>
        [Validate]
        public IValidationResult[] ValidateTrafficLoad()
        {
            return validator.ValidatePresenceOfTrafficLoad();
        }


        /// <summary>
        /// Validates the presence and correctness of the characteristic points.
        /// </summary>
        /// <returns></returns>
        [Validate]
        public IValidationResult[] ValidateCharacteristicPoints()
        {
            return validator.ValidateCharacteristicPoints();
        }


        /// <summary>
        /// Validates the waternet creation.
        /// </summary>
        /// <returns></returns>
        [Validate]
        public IValidationResult[] ValidateWaternet()
        {
            return validator.ValidateWaternetInfo();
        }
        #endregion
    }
}
