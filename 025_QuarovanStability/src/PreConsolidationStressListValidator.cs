/*
 * Checks a stability model's preconsolidation stress points and returns the findings as validation
 * results. Validate first confirms that the soil profile, the soil of every surface and the
 * surface line are present. Only when some soil needs the stresses does it run three checks:
 * points above the surface line, no points at all, and points lying on a geometry curve. Each
 * check adds at most one result, however many points fail, and tags it with the
 * SoilProfile.PreconsolidationStresses property and an ID. All messages are translated and
 * formatted with the soil profile name.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Mathematics;
using Quarovan.Stability.Properties;

namespace Quarovan.Stability
{
    public class PreConsolidationStressListValidator
    {
        /// <summary>
        /// These IDs are attached to results so callers can tell the findings apart. The
        /// missing-data error uses the first, and the out-of-bounds and layer-boundary warnings use
        /// the other two.
        /// </summary>
        public const string CannotValidateMissingDataId = "NO_VALIDATE_MISSING_DATA";
        public const string DataOutOfBounds = "PRECONSOLIDATION_DATA_OUT_OF_BOUNDS";
        public const string DataOnLayerBoundary = "PRECONSOLIDATION_DATA_ON_LAYER_BOUNDARY";
        private readonly StabilityModel model;

        public PreConsolidationStressListValidator(StabilityModel stabilityModel)
        {
            model = stabilityModel;
        }

        public IValidationResult[] Validate()
        {
            var validationResultsList = new List<IValidationResult>();

            // The && short-circuits, so IsPreconsolidationStressDataRequired runs only after the
            // null checks pass; it reads s.Soil on every surface and needs each one to be
            // non-null.
            if (RequiredDataAvailableForValidation(validationResultsList) &&
                IsPreconsolidationStressDataRequired())
            {
                ValidateDataInsideProfileBounds(validationResultsList);
                ValidateDataAvailableForSoilProfile(validationResultsList);
                ValidateDataNotOnLayerBoundary(validationResultsList);
            }

            return validationResultsList.ToArray();
        }

        private bool RequiredDataAvailableForValidation(ICollection<IValidationResult> validationMessages)
        {
            var modelMissesRequiredValidationInput = model.SoilProfile == null;

            // When SoilProfile itself is null, the method returns false without adding a message,
            // because the message needs the profile name. Only a missing soil or a missing surface
            // line yields the error result.
            if (!modelMissesRequiredValidationInput &&
                (model.SoilProfile.Surfaces.Any(s => s.Soil == null) || model.SurfaceLine2 == null))
            {
                modelMissesRequiredValidationInput = true;
                var initialMessage = TranslateHelper.Translate(this, Resources.Validation_NoValidationDueLackingData_LocationName_0_);
                var message = string.Format(initialMessage, model.SoilProfile.Name);
                var validationResult = new ValidationResult(ValidationResultType.Error, message, model);
                validationResult.AddPropertyAndID(model, m => m.SoilProfile.PreconsolidationStresses,
                                                  CannotValidateMissingDataId);
                validationMessages.Add(validationResult);
            }

            return !modelMissesRequiredValidationInput;
        }

        /// <summary>
        /// Stresses are needed only if some surface's soil uses the CuCalculated shear strength
        /// model with UsePop off; otherwise Validate returns without checking the stresses.
        /// </summary>
        private bool IsPreconsolidationStressDataRequired()
        {
            return model.SoilProfile.Surfaces.Any(s => s.Soil.ShearStrengthModel == ShearStrengthModel.CuCalculated &&
                                                       !s.Soil.UsePop);
        }

        /// <summary>
        /// This result is a warning rather than an error and carries a
        /// MissingPreconsolidationStressRepairer as its Repairer. Its ID "NO_PRE_CON_DATA" is a
        /// literal, not one of the constants above.
        /// </summary>
        private ValidationResult Create_NoPreconsolidationStress_ValidationResult()
        {
            var initialMessage = TranslateHelper.Translate(this, Resources.Validation_NoPreconsolidationStress_LocationName_0_);
            var message = string.Format(initialMessage, model.SoilProfile.Name);

            var validationResult = new ValidationResult(ValidationResultType.Warning, message, model)
                                       {
                                           Repairer = new MissingPreconsolidationStressRepairer()
                                       };

            validationResult.AddPropertyAndID(model, m => m.SoilProfile.PreconsolidationStresses, "NO_PRE_CON_DATA");
            return validationResult;
        }

        private void ValidateDataInsideProfileBounds(ICollection<IValidationResult> validationMessages)
        {
            // An empty stress list gives no warning here; that case is reported by
            // ValidateDataAvailableForSoilProfile.
            if (model.SoilProfile.PreconsolidationStresses.Any(PreConsolidationStressOutsideSoilProfileBounds))
            {
                var initialMessage = TranslateHelper.Translate(this, Resources.Validation_PreconsolidationStressOutOfBounds_LocationName_0_);
                var message = string.Format(initialMessage, model.SoilProfile.Name);

                var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                validationResult.AddPropertyAndID(model, m => m.SoilProfile.PreconsolidationStresses, DataOutOfBounds);
                validationMessages.Add(validationResult);
            }
        }

        private bool PreConsolidationStressOutsideSoilProfileBounds(
            PreConsolidationStress preConsolidationStress)
        {
            // A point counts as out of bounds when it lies above the surface line at its X. With
            // the surface at z = 2.0 and a stress at z = 2.5, the method returns true; a point
            // exactly on the line counts as inside.
            double zBoundary = model.SurfaceLine2.Geometry.GetZAtX(preConsolidationStress.X);
            return zBoundary < preConsolidationStress.Z;
        }

        private void ValidateDataAvailableForSoilProfile(ICollection<IValidationResult> validationMessages)
        {
            if(!PreConsolidationDataAvailableForSoilProfile())
            {
                validationMessages.Add(
                    Create_NoPreconsolidationStress_ValidationResult());
            }
        }

        private bool PreConsolidationDataAvailableForSoilProfile()
        {
            return model.SoilProfile.PreconsolidationStresses.Any();
        }

        private void ValidateDataNotOnLayerBoundary(ICollection<IValidationResult> validationMessages)
        {
            if (model.SoilProfile.PreconsolidationStresses.Any(PreConsolidationStressOnLayerBoundary))
            {
                var initialMessage = TranslateHelper.Translate(this, Resources.Validation_PreconsolidationStressOnLayerBoundary_LocationName_0_);
                var message = string.Format(initialMessage, model.SoilProfile.Name);

                var validationResult = new ValidationResult(ValidationResultType.Warning, message, model);
                validationResult.AddPropertyAndID(model, m => m.SoilProfile.PreconsolidationStresses, DataOnLayerBoundary);
                validationMessages.Add(validationResult);
            }
        }

        /// <summary>
        /// Builds a 3D point from the stress coordinates and tests it against every curve of
        /// model.Geometry, passing a tolerance of 0.001 to ContainsPoint. The result is true if any
        /// curve contains the point.
        /// </summary>
        private bool PreConsolidationStressOnLayerBoundary(
            PreConsolidationStress preConsolidationStress)
        {
            var stressOnLayerBoundary = false;
            var pointToCheck = new Point3D
                                    {
                                        X = preConsolidationStress.X,
                                        Y = preConsolidationStress.Y,
                                        Z = preConsolidationStress.Z
                                    };
            foreach (var curve in model.Geometry.Curves)
            {
                if (curve.ContainsPoint(pointToCheck, 0.001))
                {
                    stressOnLayerBoundary = true;
                }
            }
            return stressOnLayerBoundary;
        }
    }
}
