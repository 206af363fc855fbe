/*
 * Checks the pre-consolidation stress points of every construction stage and returns the findings
 * as validation results. Validate first checks that the data is usable: with no soil profile on
 * the last stage it returns nothing, and if any layer lacks a soil it returns one error and stops.
 * Otherwise three checks run in turn, for missing values or coordinates, for points above the
 * surface line and for points on a layer boundary. Every stage is judged against the last stage's
 * geometry and profile, and each result carries the property name and one of the ids below.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Data
{
    public class PreConsolidationStressListValidator
    {
        // These texts need to remain constant, because the gui also refers to them.
        public const string CannotValidateMissingDataId = "NO_VALIDATE_MISSING_DATA";
        public const string DataOutOfBounds = "PRECONSOLIDATION_DATA_OUT_OF_BOUNDS";
        public const string DataOnLayerBoundary = "PRECONSOLIDATION_DATA_ON_LAYER_BOUNDARY";

        /// <summary>
        /// Stored as given and read on every check, so changes to the model after construction are
        /// seen by later Validate calls.
        /// </summary>
        private readonly StabilityModel model;

        public PreConsolidationStressListValidator(StabilityModel stabilityModel)
        {
            model = stabilityModel;
        }

        public IValidationResult[] Validate()
        {
            var validationMessages = new List<IValidationResult>();

            if (RequiredDataAvailableForValidation(validationMessages))
            {
                ValidateDataNotMissing(validationMessages);
                ValidateDataInsideProfileBounds(validationMessages);
                ValidateDataNotOnLayerBoundary(validationMessages);
            }

            return validationMessages.ToArray();
        }

        /// <summary>
        /// Returns false without a message when the last stage has no profile. When any layer has
        /// no soil it adds one error, tagged with the missing-data id, and returns false.
        /// </summary>
        private bool RequiredDataAvailableForValidation(ICollection<IValidationResult> validationMessages)
        {
            if (model.LastStage.SoilProfile == null)
            {
                return false;
            }

            if (model.LastStage.SoilProfile.Surfaces.Any(s => s.Soil == null))
            {
                string message = string.Format(TranslateHelper.Translate(this, "Validation::NoValidationDueLackingData_LocationName{0}"),
                    model.LastStage.SoilProfile.Name);

                var validationResult = new ValidationResult(ValidationResultType.Error, message, model);

                validationResult.AddPropertyAndId(
                    StaticReflection.GetMemberName<ConstructionStage>(model.FirstStage, m => m.PreconsolidationStresses),
                    CannotValidateMissingDataId);

                validationMessages.Add(validationResult);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one warning for each stress with a NaN value and one for each stress with a NaN X
        /// or Z, so a stress missing both can give two warnings. Both kinds use the out-of-bounds
        /// id.
        /// </summary>
        private void ValidateDataNotMissing(ICollection<IValidationResult> validationMessages)
        {
            foreach (var constructionStage in model.ConstructionStages)
            {
                foreach (var stress in constructionStage.PreconsolidationStresses.Where(x => double.IsNaN(x.StressValue)))
                {
                    var message = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressValueMissing{0}{1}"), stress.X, stress.Z);
                    var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                    
                    validationResult.AddPropertyAndId(
                        StaticReflection.GetMemberName<ConstructionStage>(constructionStage, m => m.PreconsolidationStresses), 
                        DataOutOfBounds);
                    
                    validationMessages.Add(validationResult);
                }
                foreach (var stress in constructionStage.PreconsolidationStresses.Where(x => double.IsNaN(x.X) || double.IsNaN(x.Z)))
                {
                    var message = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressCoordinateMissing{0}{1}"), stress.X, stress.Z);
                    var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                    
                    validationResult.AddPropertyAndId(
                        StaticReflection.GetMemberName<ConstructionStage>(constructionStage, m => m.PreconsolidationStresses), 
                        DataOutOfBounds);
                    
                    validationMessages.Add(validationResult);
                }
            }
        }

        /// <summary>
        /// Adds at most one warning per stage, however many points are outside, and names the last
        /// stage's profile in the message.
        /// </summary>
        private void ValidateDataInsideProfileBounds(ICollection<IValidationResult> validationMessages)
        {
            foreach (var constructionStage in model.ConstructionStages)
            {
                if (constructionStage.PreconsolidationStresses.Any(PreConsolidationStressOutsideSoilProfileBounds))
                {
                    var message = string.Format(TranslateHelper.Translate(this, 
                            "Validation::PreconsolidationStressOutOfBounds_LocationName{0}"), model.LastStage.SoilProfile.Name);
                    
                    var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                    
                    validationResult.AddPropertyAndId(
                        StaticReflection.GetMemberName<ConstructionStage>(constructionStage, m => m.PreconsolidationStresses), 
                        DataOutOfBounds);
                    
                    validationMessages.Add(validationResult);
                }
            }
        }

        /// <summary>
        /// A point counts as outside only when it lies strictly above the last stage's surface line
        /// at its X. If the surface is at Z 2 for X 5, then Z 2.5 is flagged and Z 2 is not. Points
        /// below the profile are not flagged here.
        /// </summary>
        private bool PreConsolidationStressOutsideSoilProfileBounds(PreConsolidationStress preConsolidationStress)
        {
            return model.LastStage.GeometryData.SurfaceLine.GetZatX(preConsolidationStress.X) <
                   preConsolidationStress.Z;
        }

        /// <summary>
        /// Like the bounds check, it adds at most one warning per stage and uses the boundary id.
        /// </summary>
        private void ValidateDataNotOnLayerBoundary(ICollection<IValidationResult> validationMessages)
        {
            foreach (var constructionStage in model.ConstructionStages)
            {
                if (constructionStage.PreconsolidationStresses.Any(PreConsolidationStressOnLayerBoundary))
                {
                    string message = string.Format(TranslateHelper.Translate(this, 
                        "Validation::PreconsolidationStressOnLayerBoundary_LocationName{0}"), model.LastStage.SoilProfile.Name);
                    
                    var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                    
                    validationResult.AddPropertyAndId(
                        StaticReflection.GetMemberName<ConstructionStage>(constructionStage, m => m.PreconsolidationStresses), 
                        DataOnLayerBoundary);
                    
                    validationMessages.Add(validationResult);
                }
            }
        }

        /// <summary>
        /// A point within 0.001 of any geometry curve of the last stage, as judged by
        /// ContainsPoint, counts as on a boundary. The loop checks every curve even after a hit,
        /// which gives the same result.
        /// </summary>
        private bool PreConsolidationStressOnLayerBoundary(PreConsolidationStress preConsolidationStress)
        {
            const double tolerance = 0.001;
            var isOnLayerBoundary = false;
            var preconPoint = new Point2D {X = preConsolidationStress.X, Z = preConsolidationStress.Z};
            foreach (GeometryCurve curve in model.LastStage.GeometryData.Curves)
            {
                if (curve.ContainsPoint(preconPoint, tolerance))
                {
                    isOnLayerBoundary = true;
                }
            }

            return isOnLayerBoundary;
        }
    }
}
