namespace Quarovan.Stability.Calculation.Inner
{
    /// <summary>
    /// Deze structure beschrijft een x,z coordinaat
    /// </summary>
    public struct TPoints
    {
        /// <summary>
        /// x coordinate
        /// </summary>
        public double XCoor;
        /// <summary>
        /// z coordinate
        /// </summary>
        public double ZCoor;

        /// <summary>
        /// Constructor with two numbers representing the x and z coordinate
        /// </summary>
        /// <param name="x"></param>
        /// <param name="z"></param>
        public TPoints(double x, double z)
        {
            // Stores the point as a value; copies of a struct do not share changes.
            this.XCoor = x;
            this.ZCoor = z;
        }
    }
}
