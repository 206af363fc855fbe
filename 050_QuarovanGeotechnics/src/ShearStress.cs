using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="ShearStress"/> defines the pair of distance and sigma of a <see cref="ShearStressCurve"/>.
    /// </summary>
    public class ShearStress
    {
        private double distance;
        private double sigma;

        /// <summary>
        /// Creates a new instance of <see cref="ShearStress"/>.
        /// </summary>
        public ShearStress()
        {
            distance = 0.0;
            sigma = 0.0;
        }

        /// <summary>
        /// Creates a new instance of <see cref="ShearStress"/> with the given distance and sigma.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <param name="sigma">The sigma.</param>
        public ShearStress(double distance, double sigma)
        {
            this.distance = distance;
            this.sigma = sigma;
        }

        /// <summary>
        /// Gets or sets the distance from the start of the body until the point exerting the given shear stress.
        /// </summary>
        [PropertyOrder(1)]
        [Format("F3")]
        [Unit(UnitType.distance)]
        [Minimum(0.0, true, 0.000001)]
        [Maximum(1000.0, true, 0.000001)]
        public double Distance
        {
            get
            {
                return distance;
            }
            set
            {
                // Unlike BondStress, these setters raise the before and after events directly with
                // fixed property names; the range attributes are not enforced here.
                DataEventPublisher.BeforeChange(this, "Distance");
                distance = value;
                DataEventPublisher.AfterChange(this, "Distance");
            }
        }
        
        /// <summary>
        /// Gets or sets the sigma, which is the shear stress.
        /// </summary>
        [PropertyOrder(2)]
        [Format("F3")]
        [XmlOldName("Sigma")]
        [Unit(UnitType.stress)]
        [Minimum(0.0, true, 0.000001)]
        [Maximum(1000.0, true, 0.000001)]
        public double Sigma
        {
            get
            {
                return sigma;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Sigma");
                sigma = value;
                DataEventPublisher.AfterChange(this, "Sigma");
            }
        }
    }
}
