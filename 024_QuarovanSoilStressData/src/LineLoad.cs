using System;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// Base data model for an uniform line load
    /// </summary>
    [Serializable]
    public class LineLoad : GenericLoad
    {
        private const double degreeToRad = System.Math.PI / 180d;
        protected double width;

        /// <summary>
        /// Constructs a new instance of <see cref="LineLoad"/>
        /// </summary>
        public LineLoad()
        {
            force = 0;
            xCentre = 0;
            zCentre = 0;
            distributionAngle = 0;
            directionAngle = 0;
            width = 0;
        }
        /// <summary>
        /// The effective width of the line load
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double Width
        {
            get
            {
                return width;
            }
            set
            {
                width = value;
            }
        }

        protected override void Sync()
        {
            // The width is laid along the direction angle about the centre. For example, width 2
            // at 0 degrees gives a start at xCentre-1 and an end at xCentre+1, with z unchanged.
            double xOffset = width / 2 * System.Math.Cos(directionAngle * degreeToRad);
            double zOffset = width / 2 * System.Math.Sin(directionAngle * degreeToRad);
            xStart = xCentre - xOffset;
            // Positive angles raise the start and lower the end, which matches the rotation used
            // in the base class.
            zStart = zCentre + zOffset;
            xEnd = xCentre + xOffset;
            zEnd = zCentre - zOffset;
        }
    }
}
