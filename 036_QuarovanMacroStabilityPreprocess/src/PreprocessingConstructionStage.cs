using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Object to hold the model that will be sent.
    /// </summary>
    public class PreprocessingConstructionStage : IValidateProperty
    {
        /// <summary>
        /// The AddMethod set in the constructor fills in each location added to this list from the
        /// state of this stage.
        /// </summary>
        private readonly DelegatedList<MacroStabilityWaternetModelInput> locations = new DelegatedList<MacroStabilityWaternetModelInput>();

        /// <summary>
        /// Get the Stability model, which holds the physical side of the model.
        /// </summary>
        public StabilityModel StabilityModel { get; set; } = new StabilityModel(false);

        /// <summary>
        /// Get the locations that will be evaluated and used to create waternets.
        /// </summary>
        [Validate]
        public IList<MacroStabilityWaternetModelInput> Locations
        {
            get
            {
                return locations;
            }
        }

        /// <summary>
        /// Get the preprocessing model
        /// </summary>
        public PreprocessingModel PreprocessingModel { get; set; } = new PreprocessingModel();

        #region Profile
        /// <summary>
        /// Holds all the surface line information.
        /// </summary>
        [Validate]
        public SurfaceLine2 SurfaceLine { get; set; } = new SurfaceLine2();
        #endregion

        /// <summary>
        /// Determines how to create new locations.
        /// </summary>
        public PreprocessingConstructionStage()
        {
            // Each added location takes the soil profile of the stability model's last stage and
            // this stage's surface line. Only a grid along the dike gives waternetalongdijk; every
            // other orientation gives the default scenario. Reassigning SurfaceLine or
            // StabilityModel later does not update locations already added.
            locations.AddMethod = (p) =>
                {
                    p.SoilProfile2D = StabilityModel.LastStage.SoilProfile;
                    p.Surfaceline = this.SurfaceLine;
                    p.WaternetScenario = StabilityModel.GridOrientation != GridOrientation.GridAlongDike ?
                        WaternetCreator.Creator.WaternetScenario.Default :
                        WaternetCreator.Creator.WaternetScenario.waternetalongdijk;
                };
        }

        /// <summary>
        /// Determines whether this automation stage is the last available.
        /// </summary>
        /// <returns></returns>
        public bool IsLastStage()
        {
            // Compares by reference with the final entry of the owning model's list.
            // PreprocessingModel must be set, and an empty stage list gives index -1.
            return this == PreprocessingModel.PreProcessingConstructionStages[PreprocessingModel.PreProcessingConstructionStages.Count - 1];
        }

        /// <summary>
        /// Should support the need for a characteristic point.
        /// </summary>
        /// <param name="characteristicPointType">Type of the characteristic point.</param>
        /// <returns></returns>
        public bool NeedsCharacteristicPoint(CharacteristicPointType characteristicPointType)
        {
            switch (characteristicPointType)
            {
                case CharacteristicPointType.SurfaceLevelOutside:
                case CharacteristicPointType.DikeToeAtRiver:
                case CharacteristicPointType.DikeTopAtRiver:
                case CharacteristicPointType.DikeToeAtPolder:
                case CharacteristicPointType.SurfaceLevelInside:
                    // These five points are needed when any location creates a waternet, or when
                    // this is the last stage and the search area is automatic.
                    return locations.Any(p => p.CreateWaternet) || (IsLastStage() && PreprocessingModel.SearchAreaConditions.AutoSearchArea);
                case CharacteristicPointType.DikeTopAtPolder:
                    // Also needed on the last stage when the uplift c-phi factor list has entries;
                    // a null or empty list adds nothing. This condition includes every case of the
                    // five points above.
                    return locations.Any(p => p.CreateWaternet) || (IsLastStage() && PreprocessingModel.SearchAreaConditions.AutoSearchArea) || (IsLastStage() && StabilityModel.LastStage.MultiplicationFactorsCPhiForUpliftList != null && StabilityModel.LastStage.MultiplicationFactorsCPhiForUpliftList.Count > 0);
            }
            // Any other point type, such as the traffic load points, is never required here.
            return false;
        }

        #region IValidateProperty Members

        /// <summary>
        /// Determines whether a property should be validated or not.
        /// </summary>
        /// <param name="property">Name of the property. </param>
        /// <returns>
        /// 	<c>true</c> if this instance should validate; otherwise, <c>false</c>.
        /// </returns>
        public bool ShouldValidate(string property)
        {
            switch (property)
            {
                case "Locations":
                    // Locations are only validated when at least one of them creates a waternet,
                    // so an empty list is skipped.
                    return locations.Any(p => p.CreateWaternet);
                // DikeTopAtPolder is used because its condition covers every case in which the
                // other profile points are needed.
                case "SurfaceLine":
                    // validate always if needed, no matter the stage.
                    return NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder);
                default:
                    return true;
            }
        }

        #endregion
    }
}
