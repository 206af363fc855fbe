/*
 * A geometry object that carries a soil, an aquifer flag, a water pressure interpolation model and
 * a new-in-stage flag. Its validation reports an error when no soil is set, and the constructor
 * sets the interpolation model to Automatic.
 */
using System.Collections.Generic;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.SoilLayer")]
    public class SoilLayer : GeometryObject
    {
        [XmlOldName("StabilitySoilMaterial")]
        public virtual Soil Soil { get; set; }

        public virtual bool IsAquifer { get; set; }

        public virtual WaterpressureInterpolationModel WaterpressureInterpolationModel { get; set; }

        public virtual bool NewInStage { get; set; }

        #region validate methods
        /// <summary>
        /// validate this instance based on its members values.
        /// </summary>
        /// <returns>An array of validate results</returns>
        [Validate]
        public ValidationResult[] ValidateLayer()
        {
            var validationResults = new List<ValidationResult>();            

            // A missing soil is the only condition checked here; a layer with a soil returns an
            // empty array and passes.
            if (Soil == null)
            {
                validationResults.Add(new ValidationResult(ValidationResultType.Error,
                                                           LocalizationManager.GetTranslatedText(GetType(), "NoSoilAssigned"), this));
            }

            return validationResults.ToArray();
        }
        #endregion

        public SoilLayer() : base()
        {
            WaterpressureInterpolationModel = WaterpressureInterpolationModel.Automatic;
        }
    }
}
