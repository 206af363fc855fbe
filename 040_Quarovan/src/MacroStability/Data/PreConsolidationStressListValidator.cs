/*
 * Checks the preconsolidation stress points of every construction stage in a stability model and
 * collects validation results for them. Validate first makes sure the last stage has a soil
 * profile whose surfaces all have soil. Only then does it run three checks: for missing values or
 * coordinates, for points above the surface line, and for points lying on a geometry curve. Bounds
 * and layer boundaries are judged against the last stage's geometry, even for points that belong
 * to earlier stages.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class PreConsolidationStressListValidator
    {
        /// <summary>
        /// Ids are attached to results next to the stress-list property name. The missing value and
        /// missing coordinate checks also use DataOutOfBounds.
        /// </summary>
        public const string CannotValidateMissingDataId = "NO_VALIDATE_MISSING_DATA";
        public const string DataOutOfBounds = "PRECONSOLIDATION_DATA_OUT_OF_BOUNDS";
        public const string DataOnLayerBoundary = "PRECONSOLIDATION_DATA_ON_LAYER_BOUNDARY";

        private readonly StabilityModel model;

        public PreConsolidationStressListValidator(StabilityModel stabilityModel)
        {
            model = stabilityModel;
        }

        /// <summary>
        /// Returns an empty array when the last stage has no soil profile, and only the single
        /// warning when a surface lacks soil. Otherwise the three checks run in order and append to
        /// one list.
        /// </summary>
        public IValidationResult[] Validate()
        {
            var validationMessages = new List<IValidationResult>();

            // Guards the later checks, which read the soil profile name and the last stage
            // geometry.
            bool dataAvailableForValidation = RequiredDataAvailableForValidation(validationMessages); 
            if (dataAvailableForValidation)
            {
                ValidateDataNotMissing(validationMessages);
                ValidateDataInsideProfileBounds(validationMessages);
                ValidateDataNotOnLayerBoundary(validationMessages);
            }
            return validationMessages.ToArray();
        }

        private bool RequiredDataAvailableForValidation(ICollection<IValidationResult> validationMessages)
        {
            // A missing profile ends validation without adding any message.
            if (model.LastStage.SoilProfile == null)
            {
                return false;
            }

            // One surface without soil is enough to skip all checks. It is reported as a warning
            // tied to the first stage's stress list.
            if (model.LastStage.SoilProfile.Surfaces.Any(s => s.Soil == null))
            {
                string noValidationMessage = string.Format(TranslateHelper.Translate(this, "Validation::NoValidationDueLackingData_LocationName{0}"), model.LastStage.SoilProfile.Name);
                var validationMessage = new ValidationResult(ValidationResultType.Warning, noValidationMessage, model);
                validationMessage.AddPropertyAndId(StaticReflection.GetMemberName(model.FirstStage, m => m.PreconsolidationStresses), CannotValidateMissingDataId);
                validationMessages.Add(validationMessage);
                return false;
            }

            return true;
        }

        private void ValidateDataNotMissing(ICollection<IValidationResult> validationMessages)
        {
            // Each bad point yields its own error, so a point whose value and one of whose
            // coordinates are both NaN is reported twice.
            foreach (var constructionStage in model.ConstructionStages)
            {
                // check for a missing stress value
                foreach (var preConsolidationStress in constructionStage.PreconsolidationStresses.Where(x => double.IsNaN(x.StressValue)))
                {
                    string missingStress = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressValueMissing{0}{1}"), preConsolidationStress.X, preConsolidationStress.Z);
                    var validationMessage = new ValidationResult(ValidationResultType.Error, missingStress, model);
                    validationMessage.AddPropertyAndId(StaticReflection.GetMemberName(constructionStage, m => m.PreconsolidationStresses), DataOutOfBounds);
                    validationMessages.Add(validationMessage);
                }
                // check for a missing coordinate
                foreach (var preConsolidationStress in constructionStage.PreconsolidationStresses.Where(x => double.IsNaN(x.X) || double.IsNaN(x.Z)))
                {
                    string missingStress = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressCoordinateMissing{0}{1}"), preConsolidationStress.X, preConsolidationStress.Z);
                    var validationMessage = new ValidationResult(ValidationResultType.Error, missingStress, model);
                    validationMessage.AddPropertyAndId(StaticReflection.GetMemberName(constructionStage, m => m.PreconsolidationStresses), DataOutOfBounds);
                    validationMessages.Add(validationMessage);
                }
            }
        }

        private void ValidateDataInsideProfileBounds(ICollection<IValidationResult> validationMessages)
        {
            // Unlike the missing-data check, this adds at most one error per stage, and the error
            // names the soil profile rather than the point.
            foreach (var constructionStage in model.ConstructionStages)
            {
                if (constructionStage.PreconsolidationStresses.Any(PreConsolidationStressOutsideSoilProfileBounds))
                {
                    string preConsolidationStressOutOfBoundsMessage = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressOutOfBounds_LocationName{0}"), model.LastStage.SoilProfile.Name);
                    var validationMessage = new ValidationResult(ValidationResultType.Error, preConsolidationStressOutOfBoundsMessage, model);
                    validationMessage.AddPropertyAndId(StaticReflection.GetMemberName(constructionStage, m => m.PreconsolidationStresses), DataOutOfBounds);
                    validationMessages.Add(validationMessage);
                }
            }
        }

        private bool PreConsolidationStressOutsideSoilProfileBounds(PreConsolidationStress preConsolidationStress)
        {
            // A point counts as out of bounds only when it lies strictly above the surface line.
            // For example, with the surface at Z = 2.0 at the point's X, a point at Z = 2.5 fails
            // while one at exactly 2.0 passes.
            return model.LastStage.GeometryData.SurfaceLine.GetZatX(preConsolidationStress.X) < preConsolidationStress.Z;
        }

        private void ValidateDataNotOnLayerBoundary(ICollection<IValidationResult> validationMessages)
        {
            // Adds at most one error per stage when any of its points lies on a boundary.
            foreach (var constructionStage in model.ConstructionStages)
            {
                if (constructionStage.PreconsolidationStresses.Any(PreConsolidationStressOnLayerBoundary))
                {
                    string preConsolidationStressOnLayerBoundaryMessage = string.Format(TranslateHelper.Translate(this, "Validation::PreconsolidationStressOnLayerBoundary_LocationName{0}"), model.LastStage.SoilProfile.Name);
                    var validationMessage = new ValidationResult(ValidationResultType.Error, preConsolidationStressOnLayerBoundaryMessage, model);

                    validationMessage.AddPropertyAndId(StaticReflection.GetMemberName(constructionStage, m => m.PreconsolidationStresses), DataOnLayerBoundary);
                    validationMessages.Add(validationMessage);
                }
            }
        }

        private bool PreConsolidationStressOnLayerBoundary(PreConsolidationStress preConsolidationStress)
        {
            bool preConsolidationStressIsOnLayerBoundary = false;
            var testPoint = new Point2D
            {
                X = preConsolidationStress.X,
                Z = preConsolidationStress.Z
            };
            // Every curve is tested with no early exit. The flag stays true once any curve
            // contains the point, so the result depends only on whether at least one curve does.
            foreach (var curve in model.LastStage.GeometryData.Curves)
            {
                // check if the point is part of a curve within a tolerance of 1e-3
                if (curve.ContainsPoint(testPoint, 1e-3d))
                {
                    preConsolidationStressIsOnLayerBoundary = true;
                }
            }

            return preConsolidationStressIsOnLayerBoundary;
        }
        
    }
}
