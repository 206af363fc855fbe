using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    ///     class holding the settings of a construction stage
    /// </summary>
    /// <seealso cref="IValidateProperty" />
    public class PreprocessingConstructionStage : IValidateProperty
    {
        #region fields
        private readonly DelegatedList<MacroStabilityWaternetModelInput> locations = new DelegatedList<MacroStabilityWaternetModelInput>();

        /// <summary>
        ///     Gets or sets the stability model.
        /// </summary>
        /// <value>
        ///     The stability model.
        /// </value>
        public Quarovan.MacroStability.Data.StabilityModel StabilityModel { get; set; } = new StabilityModel(false);

        /// <summary>
        ///     Gets or sets the preprocessing model.
        /// </summary>
        /// <value>
        ///     The preprocessing model.
        /// </value>
        public PreprocessingModel PreprocessingModel { get; set; } = new PreprocessingModel();
        #endregion

        #region Properties
        /// <summary>
        ///     Gets or sets the surface line.
        /// </summary>
        /// <value>
        ///     The surface line.
        /// </value>
        [Validate]
        public SurfaceLine2 SurfaceLine { get; set; } = new SurfaceLine2();

        /// <summary>
        ///     Gets or sets the locations.
        /// </summary>
        /// <value>
        ///     The locations.
        /// </value>
        [Validate]
        public IList<MacroStabilityWaternetModelInput> Locations => locations;
        #endregion

        #region constructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="PreprocessingConstructionStage" /> class.
        /// </summary>
        public PreprocessingConstructionStage()
        {
            // Each location added through this hook gets this stage's current last-stage soil
            // profile and surface line, so the stage should already belong to a model before
            // locations are added.
            locations.AddMethod = (p) =>
            {
                p.SoilProfile2D = StabilityModel.LastStage.SoilProfile;
                p.Surfaceline = SurfaceLine;
                // An inward grid uses the Both waternet scenario; every other orientation uses
                // Standard.
                p.WaternetScenario = StabilityModel.GridOrientation == GridOrientation.Inwards ? WaternetCreator.Creator.WaternetScenario.Both : WaternetCreator.Creator.WaternetScenario.Standard;
            };
        }
        #endregion

        #region methods
        /// <summary>
        ///     Determines whether this is the last stage.
        /// </summary>
        /// <returns></returns>
        public bool IsLastStage()
        {
            // Compares by reference with the current last entry of the owning model's list. A
            // stage that was never added to a model has an empty default model, so the index here
            // is -1.
            return this == PreprocessingModel.PreProcessingConstructionStages[PreprocessingModel.PreProcessingConstructionStages.Count - 1];
        }

        /// <summary>
        ///     Determines whether the given characteristic point is needed
        /// </summary>
        /// <returns><c>true</c> if the characteristic point is needed</returns>
        public bool NeedsCharacteristicPoint(CharacteristicPointType characteristicPointType)
        {
            switch (characteristicPointType)
            {
                case CharacteristicPointType.SurfaceLevelOutside:
                case CharacteristicPointType.DikeToeAtRiver:
                case CharacteristicPointType.DikeTopAtRiver:
                case CharacteristicPointType.DikeToeAtPolder:
                case CharacteristicPointType.SurfaceLevelInside:

                    // These five points are required as soon as any location creates a waternet,
                    // or on the last stage only when the search area is automatic.
                    return locations.Any(p => p.CreateWaternet) ||
                           (IsLastStage() && PreprocessingModel.SearchAreaConditions.AutoSearchArea);

                // DikeTopAtPolder is also required on the last stage when a non-empty uplift c-phi
                // factor list exists, so its conditions include those of the five points above.
                case CharacteristicPointType.DikeTopAtPolder:
                    if (!locations.Any(p => p.CreateWaternet))
                    {
                        return (IsLastStage() && PreprocessingModel.SearchAreaConditions.AutoSearchArea)
                          || (IsLastStage() && StabilityModel.LastStage.MultiplicationFactorsCPhiForUpliftList != null && StabilityModel.LastStage.MultiplicationFactorsCPhiForUpliftList.Count > 0);
                    }
                    return true;

                // Any other point type, such as the traffic loads, is never required by this
                // check.
                default:
                    return false;
            }
        }
        #endregion

        /// <summary>
        ///     Should validate.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///     <c>true</c> if the property should be validated.
        /// </returns>
        public bool ShouldValidate(string property)
        {
            switch (property)
            {
                case nameof(Locations):
                    // Locations are validated only when at least one of them creates a waternet.
                    return locations.Any(p => p.CreateWaternet);

                case nameof(SurfaceLine):
                    // DikeTopAtPolder is required whenever any of the other characteristic points
                    // is, so this also covers those cases.
                    return NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder);

                default:
                    return true;
            }
        }
    }
}
