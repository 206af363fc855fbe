using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.MacroStability.Data;

namespace Quarovan.MacroStability.Preprocessing
{
    /// <summary>
    /// Validator to determine whether all input is correct.
    /// </summary>
    public class PreprocessingModelValidator
    {
        private readonly PreprocessingModel automationModel;
        /// <summary>
        /// Fixed at construction; PreprocessingModel rebuilds the validator whenever its
        /// StabilityModel is replaced.
        /// </summary>
        private readonly StabilityModel stabilityModel;

        /// <summary>
        /// Constructor that specifies a certain object to be validated.
        /// </summary>
        /// <param name="model"></param>
        public PreprocessingModelValidator(PreprocessingModel model)
        {
            stabilityModel = model.StabilityModel;
            automationModel = model;
        }

        /// <summary>
        /// Validate if there is waternet information defined.
        /// </summary>
        /// <returns></returns>
        public IValidationResult[] ValidateWaternetInfo()
        {
            var results = new List<IValidationResult>();
            // Only the last stage must have locations; earlier stages may have none.
            if (automationModel.LastStage.Locations.Count == 0)
            {
                var msg = LocalizationManager.GetTranslatedText(this, "LocationMissing");
                results.Add(new ValidationResult(ValidationResultType.Error, msg, "Location", this));
            }

            return results.ToArray();
        }

        /// <summary>
        ///  Validates the presence of the proper traffic load information on the surface line.
        /// </summary>
        /// <returns></returns>
        public IValidationResult[] ValidatePresenceOfTrafficLoad()
        {
            var results = new List<IValidationResult>();
            foreach (var stage in automationModel.PreProcessingConstructionStages)
            {
                var surfaceLine = stage.SurfaceLine;
                // Present when either traffic load point is defined, complete only when both are.
                // The warning fires for exactly one defined point.
                var isPresentBegin = surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadInside) ||
                                     surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadOutside);
                var isCapCompletelyIncluded = surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadInside) &&
                                              surfaceLine.IsDefined(CharacteristicPointType.TrafficLoadOutside);
                // The pair is only checked for a grid along the dike; other orientations never
                // warn.
                if (stabilityModel.GridOrientation == GridOrientation.GridAlongDike && isPresentBegin && !isCapCompletelyIncluded)
                {
                    var msg = LocalizationManager.GetTranslatedText(typeof (SurfaceLine2), "TrafficLoadNotComplete");
                    results.Add(new ValidationResult(ValidationResultType.Warning, msg, this));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Validates the presence and position of the characteristic points.
        /// </summary>
        /// <returns></returns>
        public IValidationResult[] ValidateCharacteristicPoints()
        {
            var results = new List<IValidationResult>();
            foreach (var stage in automationModel.PreProcessingConstructionStages)
            {
                // Check whether dike top at polder exists
                if (stage.NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder))
                {
                    // A missing point gives a warning, not an error, so it does not block the run.
                    if (!stage.SurfaceLine.IsDefined(CharacteristicPointType.DikeTopAtPolder) && stage.NeedsCharacteristicPoint(CharacteristicPointType.DikeTopAtPolder))
                    {
                        var msg = LocalizationManager.GetTranslatedText(this, "NoDikeTopAtPolderPhiForUpliftList");
                        results.Add(new ValidationResult(ValidationResultType.Warning, msg, this));
                    }
                }

                // Stages that do not need SurfaceLevelInside skip the edge checks below.
                if (!stage.NeedsCharacteristicPoint(CharacteristicPointType.SurfaceLevelInside))
                {
                    continue;
                }
                var surfaceLine = stage.SurfaceLine;
                // The geometry always comes from the stability model's last stage, so every
                // stage's surface line is compared against the same left and right edges.
                var geometryData = stabilityModel.LastStage.GeometryData;

                // Check whether point is on right end on the surface, if defined. 
                if (surfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelInside))
                {
                    var geometryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside);
                    // Tolerance is 1e-3 in geometry units. For example, with Right at 50.0, X of
                    // 49.9995 passes and X of 49.998 warns.
                    if (System.Math.Abs((geometryPoint.X - geometryData.Right)) > 1e-3)
                    {
                        var msg = LocalizationManager.GetTranslatedText(this, "InvalidPointSurfaceLevelInside");
                        results.Add(new ValidationResult(ValidationResultType.Warning, msg, this));
                    }
                }
                // Check whether point is on left end on the surface, if defined.
                if (surfaceLine.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
                {
                    var geometryPoint = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelOutside);
                    // The outside surface level point must lie at the left edge of the geometry,
                    // with the same tolerance.
                    if (System.Math.Abs((geometryPoint.X - geometryData.Left)) > 1e-3)
                    {
                        var msg = LocalizationManager.GetTranslatedText(this, "InvalidPointSurfaceLevelOutside");
                        results.Add(new ValidationResult(ValidationResultType.Warning, msg, this));
                    }
                }
            }
            return results.ToArray();
        }
    }
}
