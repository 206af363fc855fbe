/*
 * Holds one distance and sigma pair. Each property setter brackets the field assignment between
 * DataEventPublisher.BeforeChange and AfterChange under the property's name.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// List of shear stresses
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.ShearStress")]
    public class ShearStress
    {
        private double distance ;
        private double sigma ;

        /// <summary>
        /// Instantiates an empty ShearStress object.
        /// </summary>
        public ShearStress()
        {
            // Both fields start at 0, which is the same as their language defaults.
            distance = 0.0;
            sigma = 0.0;
        }

        /// <summary>
        /// This constructor assigns the fields directly, so building a point with values raises no
        /// change notifications, unlike setting Distance or Sigma afterwards.
        /// </summary>
        public ShearStress(double distance, double sigma)
        {
            this.distance = distance;
            this.sigma = sigma;
        }

        [Unit(UnitType.Length)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(1)]
        [Format("F3")]
        public double Distance
        {
            get { return distance; }
            set
            {
                // The new value is not compared with the old one, so assigning the same distance
                // still raises both notifications.
                DataEventPublisher.BeforeChange(this, "Distance");
                distance = value;
                DataEventPublisher.AfterChange(this, "Distance");
            }
        }

        [Unit(UnitType.Pressure)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(2)]
        [Format("F3")]
        [XmlOldName("Sigma")]
        public double Sigma
        {
            get { return sigma; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Sigma");
                sigma = value;
                DataEventPublisher.AfterChange(this, "Sigma");
            }
        }
    }
}
