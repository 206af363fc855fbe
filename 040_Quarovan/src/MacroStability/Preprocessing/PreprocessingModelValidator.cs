/*
 * Checks a PreprocessingModel and returns warnings or errors as arrays of validation results,
 * which the model's own validation methods pass on unchanged. Each check reads the construction
 * stages from the model, together with the stability model that was captured when the validator
 * was built. Nothing is cached between calls, so each call reflects the current stages, surface
 * lines and locations.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    ///     Class for validating a <see cref="PreprocessingModel" /> model.
    /// </summary>
    public class PreprocessingModelValidator
    {
        private readonly PreprocessingModel automationModel;
        /// <summary>
        /// This is captured once, in the constructor. PreprocessingModel creates a new validator
        /// whenever its StabilityModel is replaced, which keeps this reference current.
        /// </summary>
        private readonly StabilityModel stabilityModel;

        /// <summary>Initializes a new instance of the <see cref="PreprocessingModelValidator" /> class.</summary>
        /// <param name="model">The model.</param>
        public PreprocessingModelValidator(PreprocessingModel model)
        {
            stabilityModel = model.StabilityModel;
            automationModel = model;
        }

        /// <summary>
        ///     Validates the waternet information.
        /// </summary>
        /// <returns>
        ///     validation results
        /// </returns>
        public IValidationResult[] ValidateWaternetInfo()
        {
            var result = new List<IValidationResult>();
            // Reading LastStage on a model with no stages adds a default stage, and that stage has
            // no locations, so this warning is then raised.
            if (automationModel.LastStage.Locations.Count == 0)
            {
                string message = LocalizationManager.GetTranslatedText(this, "LocationMissing");
                result.Add(new ValidationResult(ValidationResultType.Warning, message, "Location", this));
            }

            return result.ToArray();
        }

        /// <summary>
        ///     Validates the presence of traffic load (if necessary in all construction stages).
        /// </summary>
        /// <returns>
        ///     validation results
        /// </returns>
        public IValidationResult[] ValidatePresenceOfTrafficLoad()
        {
            var result = new List<IValidationResult>();
            // Each stage is checked on its own, so a model can collect one traffic-load error per
            // stage.
            foreach (var constructionStage in automationModel.PreProcessingConstructionStages)
            {
                SurfaceLine2 surfaceLine = constructionStage.SurfaceLine;
                bool containsTrafficLoad = surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadInside) || surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadOutside);

                bool containsCompleteTrafficLoad = surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadInside) && surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadOutside);

                // The error is raised only for an outward grid when exactly one of the two
                // traffic-load points is set. For example, if TrafficLoadInside is defined and
                // TrafficLoadOutside is not, the load counts as present but incomplete, so an
                // error is raised.
                if (stabilityModel.GridOrientation == GridOrientation.Outwards && containsTrafficLoad && !containsCompleteTrafficLoad)
                {
                    string message = LocalizationManager.GetTranslatedText(typeof(SurfaceLine2), "TrafficLoadNotComplete");
                    result.Add(new ValidationResult(ValidationResultType.Error, message, this));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        ///     Validates the characteristic points.
        /// </summary>
        /// <returns>
        ///     validation results
        /// </returns>
        public IValidationResult[] ValidateCharacteristicPoints()
        {
            var result = new List<IValidationResult>();
            foreach (var constructionStage in automationModel.PreProcessingConstructionStages)
            {
                // DikeTopAtPolder must be present whenever the stage needs it, which
                // NeedsCharacteristicPoint decides from the stage's locations, the auto search
                // area setting and the uplift factor list.
                if (constructionStage.NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder) && !constructionStage.SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder))
                {
                    if (constructionStage.NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder))
                    {
                        string message = LocalizationManager.GetTranslatedText(this, "NoDikeTopAtPolderPhiForUpliftList");
                        result.Add(new ValidationResult(ValidationResultType.Error, message, this));
                    }
                }

                // NeedsCharacteristicPoint gives the same answer for SurfaceLevelInside and
                // SurfaceLevelOutside, so this single test covers both edge checks below.
                if (constructionStage.NeedsCharacteristicPoint(CharacteristicPointType.SurfaceLevelInside))
                {
                    SurfaceLine2 surfaceLine2 = constructionStage.SurfaceLine;
                    // Every construction stage is compared with the geometry of the stability
                    // model's last stage.
                    GeometryData box = stabilityModel.LastStage.GeometryData;

                    // SurfaceLevelInside must lie on the right edge of the geometry, within 1e-3.
                    // For example, with Right = 50, X = 50.0005 passes, while X = 49.9 differs by
                    // 0.1 and gives an error.
                    if (surfaceLine2.IsDefined(CharacteristicPointType.SurfaceLevelInside) &&
                        Math.Abs(surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).X - box.Right) > 1e-3)
                    {
                        string message = LocalizationManager.GetTranslatedText(this, "InvalidPointSurfaceLevelInside");
                        result.Add(new ValidationResult(ValidationResultType.Error, message, this));
                    }

                    // In the same way, SurfaceLevelOutside must lie within 1e-3 of the left edge
                    // of the geometry. A point that is not defined is not checked.
                    if (surfaceLine2.IsDefined(CharacteristicPointType.SurfaceLevelOutside) &&
                        Math.Abs(surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside).X - box.Left) > 1e-3)
                    {
                        string message = LocalizationManager.GetTranslatedText(this, "InvalidPointSurfaceLevelOutside");
                        result.Add(new ValidationResult(ValidationResultType.Error, message, this));
                    }
                }
            }

            return result.ToArray();
        }
    }
}
