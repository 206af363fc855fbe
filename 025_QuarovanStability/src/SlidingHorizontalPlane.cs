using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using System.ComponentModel;

namespace Quarovan.Stability
{
    /// <summary>
    /// Information for internal horizontal sliding model
    /// </summary>
    public class SlidingHorizontalPlane : SlidingCurve
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public SlidingHorizontalPlane()
        {
            // Name is set once at construction and not translated.
            Name = "Sliding horizontal plane";
        }

        /// <summary>
        /// X coordinate of point on the left, on the horizontal segment of the slip plane.
        /// </summary>
        [Unit(UnitType.Length), Format("F2"),ReadOnly(true)]
        public double XLeft
        {
            // These results are read-only in editors but can still be set from code.
            get { return xLeft; }
            set { xLeft = value; }
        }

        /// <summary>
        /// X coordinate of point on the right, on the horizontal segment of the slip plane.
        /// </summary>
        [Unit(UnitType.Length),Format("F2"),ReadOnly(true)]
        public double XRight
        {
            get { return xRight; }
            set { xRight = value; }
        }

        /// <summary>
        /// Z coordinate of horizontal slip plane.
        /// </summary>
        [ReadOnly(true),Format("F2"), Unit(UnitType.Length)]
        public double Z
        {
            get { return z; }
            set { z = value; }
        }

        /// <summary>
        /// Horizontal force divided by slice width at left location at HorizontalBlockPoint2; calculated by SLIDEEngine.
        /// </summary>
        [Format("F2"), Unit(UnitType.Stress),ReadOnly(true)]
        public double HorizontalForceLeft
        {
            // Values are per unit slice width, so they are stresses, not forces.
            get { return horizontalForceLeft; }
            set { horizontalForceLeft = value; }
        }

        /// <summary>
        /// Horizontal force divided by slice width at right location at HorizontalBlockPoint2; calculated by SLIDEEngine.
        /// </summary>
        [ReadOnly(true), Format("F2"), Unit(UnitType.Stress)]
        public double HorizontalForceRight
        {
            get { return horizontalForceRight; }
            set { horizontalForceRight = value; }
        }

        /// <summary>
        /// Resisting force divided by slice width at HorizontalBlockPoint2; calculated by SLIDEEngine.
        /// </summary>
        [Format("F2"), Unit(UnitType.Stress),ReadOnly(true)]
        public double ResistingForce
        {
            get { return resistingForce; }
            set { resistingForce = value; }
        }

        private double xLeft;
        private double xRight;
        private double z;
        private double horizontalForceLeft;
        private double horizontalForceRight;
        private double resistingForce;
    }
}
