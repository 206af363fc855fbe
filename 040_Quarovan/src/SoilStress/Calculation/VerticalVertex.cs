using System;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>
    /// Created for differentiating the mesh and water mesh.
    /// </summary>
    public class VerticalVertex
    {
        private double zCoordinate;

        /// <summary>
        /// Gets or sets the value of the Zcoordinda.
        /// </summary>
        public double ZCoordinate 
        { 
            get => zCoordinate; 
            set => zCoordinate = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is from the mesh or watermesh.
        /// </summary>
        public bool IsMeshPoint { get; set; }

        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }

            if (!(obj is VerticalVertex other))
            {
                return false;
            }

            // Compares after rounding to 9 decimals, so z values differing by less than a
            // nanometre count as equal. Hashing uses the same rounded value so it stays consistent
            // with Equals.
            return RoundValue(ZCoordinate) == RoundValue(other.ZCoordinate) && IsMeshPoint == other.IsMeshPoint;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(RoundValue(ZCoordinate), IsMeshPoint);
        }

        /// <summary>
        /// Round value to 9 decimals. This is for meters. 
        /// </summary>
        private static double RoundValue(double v)
        {
            // Rounding goes through decimal to avoid binary rounding effects. The decimal cast
            // throws for NaN, infinity or values beyond the decimal range.
            return (double) Math.Round((decimal) v, 9, MidpointRounding.AwayFromZero);
        }
    }
}
