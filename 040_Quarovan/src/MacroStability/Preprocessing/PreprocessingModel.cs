using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    ///     Model holding the conditions for stability preprocessing prior to addition of stability calculations.
    /// </summary>
    public class PreprocessingModel
    {
        #region fields
        private readonly DelegatedList<PreprocessingConstructionStage> preProcessingConstructionStages = new DelegatedList<PreprocessingConstructionStage>();

        private PreprocessingModelValidator validator;
        private PreprocessingConstructionStage lastStage;
        private Data.StabilityModel stabilityModel = new Data.StabilityModel(false);

        /// <summary>
        /// Gets or sets the search area conditions.
        /// </summary>
        /// <value>
        /// The search area conditions.
        /// </value>
        public SearchAreaConditions SearchAreaConditions { get; set; } = new SearchAreaConditions();
        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="PreprocessingModel"/> class.
        /// </summary>
        public PreprocessingModel()
        {
            validator = new PreprocessingModelValidator(this);
            // Each added stage shares this model's stability model and gets a back-reference to
            // this model, which IsLastStage and NeedsCharacteristicPoint rely on.
            preProcessingConstructionStages.AddMethod = (p) =>
            {
                p.StabilityModel = stabilityModel;
                p.PreprocessingModel = this;
            };
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the stability model.
        /// </summary>
        /// <value>
        /// The stability model.
        /// </value>
        public Data.StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set
            {
                stabilityModel = value;
                // Pushes the new model to existing stages so that all stages keep referring to the
                // same stability model.
                foreach (var stage in preProcessingConstructionStages)
                {
                    stage.StabilityModel = stabilityModel;
                }
                // The validator reads StabilityModel only in its constructor, so it is rebuilt
                // here to see the new one.
                validator = new PreprocessingModelValidator(this);
            }
        }

        /// <summary>
        /// Gets or sets the pre-processing construction stages.
        /// </summary>
        /// <value>
        /// The pre-processing construction stages.
        /// </value>
        [Validate]
        public IList<PreprocessingConstructionStage> PreProcessingConstructionStages => preProcessingConstructionStages;

        /// <summary>
        /// Gets the last stage.
        /// </summary>
        /// <value>
        /// The last stage.
        /// </value>
        public PreprocessingConstructionStage LastStage
        {
            get
            {
                // A read on an empty list adds a default stage, so reading this property
                // can change PreProcessingConstructionStages. lastStage is refreshed whenever the
                // final stage in the list differs from it.
                if (preProcessingConstructionStages.Count == 0 || lastStage != preProcessingConstructionStages[preProcessingConstructionStages.Count - 1])
                {
                    if (preProcessingConstructionStages.Count == 0)
                    {
                        preProcessingConstructionStages.Add(new PreprocessingConstructionStage());
                    }

                    lastStage = preProcessingConstructionStages[preProcessingConstructionStages.Count - 1];
                }

                return lastStage;
            }
        }

        /// <summary>
        /// Gets the log messages.
        /// </summary>
        /// <value>
        /// The log messages.
        /// </value>
        public List<LogMessage> LogMessages { get; } = new List<LogMessage>();
        #endregion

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
        /// Validates the characteristic points.
        /// </summary>
        /// <returns></returns>
        [Validate]
        public IValidationResult[] ValidateCharacteristicPoints()
        {
            return validator.ValidateCharacteristicPoints();
        }

        /// <summary>
        /// Validates the waternet.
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
