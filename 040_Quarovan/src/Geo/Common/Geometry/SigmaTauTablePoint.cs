namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Summary description for SigmaTauTablePoint.
    /// </summary>
    public class SigmaTauTablePoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SigmaTauTablePoint"/> class.
        /// </summary>
        public SigmaTauTablePoint()
        {
            Sigma = 0.0;
            Tau = 0.0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SigmaTauTablePoint"/> class.
        /// </summary>
        /// <param name="sigma">The sigma.</param>
        /// <param name="tau">The tau.</param>
        public SigmaTauTablePoint(double sigma, double tau)
        {
            Sigma = sigma;
            Tau = tau;
        }

        /// <summary>
        /// Gets or sets the sigma.
        /// </summary>
        /// <value>The sigma.</value>
        public double Sigma { get; set; }

        /// <summary>
        /// Gets or sets the tau.
        /// </summary>
        /// <value>The tau.</value>
        public double Tau { get; set; }
    }
}
