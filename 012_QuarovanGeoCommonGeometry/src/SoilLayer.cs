/*
 * Base layer that ties a geometry object to a Soil, with aquifer and stage flags and a water
 * pressure interpolation model that starts as Automatic.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.SoilLayer")]
    public class SoilLayer:GeometryObject
    {
        [XmlOldName("StabilitySoilMaterial")]
        public virtual Soil Soil { get; set; }
        public virtual bool IsAquifer { get; set; }
        public virtual bool NewInStage { get; set; }

        /// <summary>
        /// Gives one error with the translated NoSoilAssigned text when no soil is set, otherwise
        /// an empty array.
        /// </summary>
        [Validate]
        public ValidationResult[] ValidateLayer()
        {
            var r = new List<ValidationResult>();
            if (Soil == null)
            {
                r.Add(new ValidationResult(ValidationResultType.Error, LocalizationManager.GetTranslatedText(GetType(), "NoSoilAssigned"), this));
            }
            return r.ToArray();
        }

        public virtual WaterpressureInterpolationModel WaterpressureInterpolationModel { get; set; } = WaterpressureInterpolationModel.Automatic;
    }
}
