namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A shear stress value at a distance.
    /// </summary>
    public class ShearStress
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShearStress"/> class.
        /// </summary>
        public ShearStress()
        {
            // A new instance is a zero stress at zero distance.
            Distance = 0.0;
            Sigma = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShearStress"/> class.
        /// </summary>
        /// <param name="distance">The distance.</param>
        /// <param name="sigma">The sigma.</param>
        public ShearStress(double distance, double sigma)
        {
            // Values are stored as given, with no range check.
            Distance = distance;
            Sigma = sigma;
        }

        /// <summary>
        /// Gets or sets the distance.
        /// </summary>
        /// <value>The distance.</value>
        public double Distance { get; set; }

        /// <summary>
        /// Gets or sets the sigma.
        /// </summary>
        /// <value>The sigma.</value>
        public double Sigma { get; set; }
    }
}
