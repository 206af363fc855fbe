/*
 * Describes a line load by magnitude, direction and distribution, placed at a single GeometryPoint
 * that the class creates and never replaces. The Magnitude, Direction and Distribution setters
 * wrap each real change in BeforeChange and AfterChange calls that name the property. The
 * coordinate setters write straight to the point and then call DataEventPublisher.Changed. Bounds
 * and hit testing both defer to that point, so for those purposes the load behaves as a single
 * point.
 */
using System;
using System.ComponentModel;

using Quarovan.Geometry;

using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    [Serializable]
    public class LineLoad : GeometryObject
    {
        private double direction;
        private double distribution;
        /// <summary>
        /// Assigned only in the constructor and exposed without a setter, so X, Y, Z and
        /// LineLoadPoint all refer to this same instance.
        /// </summary>
        private GeometryPoint lineLoadPoint;
        private double magnitude;

        public LineLoad()
        {
            magnitude = 0;
            direction = 0;
            distribution = 0;
            lineLoadPoint = new GeometryPoint();
        }

        /// <summary>
        /// Returns the live point; coordinates written through it skip the X, Y and Z setters and
        /// so raise none of their events.
        /// </summary>
        [Browsable(false)]
        public GeometryPoint LineLoadPoint
        {
            get
            {
                return lineLoadPoint;
            }
        }

        [Minimum(0, true, 1e-6)]
        [Format("F3")]
        [Maximum(100000, true, 1e-6)]
        [Unit(UnitType.MomentPerMetre)]
        [PropertyOrder(1)]
        public double Magnitude
        {
            get
            {
                return magnitude;
            }
            set
            {
                // Writing the current value does nothing and raises no event. For example, on a
                // new load, setting Magnitude to 0 publishes nothing, while setting it to 5 sends
                // BeforeChange, stores 5, then sends AfterChange with "Magnitude".
                if (value != magnitude)
                {
                    DataEventPublisher.BeforeChange(this, "Magnitude");
                    magnitude = value;
                    DataEventPublisher.AfterChange(this, "Magnitude");
                }
            }
        }

        [Minimum(-90, true, 1e-6)]
        [Format("F3")]
        [PropertyOrder(4)]
        [Unit(UnitType.Angle)]
        [Maximum(90, true, 1e-6)]
        public double Direction
        {
            get
            {
                return direction;
            }
            set
            {
                if (value != direction)
                {
                    DataEventPublisher.BeforeChange(this, "Direction");
                    direction = value;
                    DataEventPublisher.AfterChange(this, "Direction");
                }
            }
        }

        [PropertyOrder(5)]
        [Format("F3")]
        [Unit(UnitType.Angle)]
        [Minimum(0, true, 1e-6)]
        [Maximum(90, true, 1e-6)]
        public double Distribution
        {
            get
            {
                return distribution;
            }
            set
            {
                if (value != distribution)
                {
                    DataEventPublisher.BeforeChange(this, "Distribution");
                    distribution = value;
                    DataEventPublisher.AfterChange(this, "Distribution");
                }
            }
        }


        /// <summary>
        /// PropertyOrder 2 and 3 place X and Z between Magnitude (1) and Direction (4), while Y
        /// stays hidden from browsing.
        /// </summary>
        [PropertyOrder(2)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(-1e6, true, 1e-6)]
        [Maximum(+1e6, true, 1e-6)]
        public double X
        {
            get
            {
                return lineLoadPoint.X;
            }
            set
            {
                // The value is written first and Changed is called afterwards with no property
                // name, so coordinate edits get no before-change call.
                if (value != lineLoadPoint.X)
                {
                    lineLoadPoint.X = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        [Browsable(false)]
        public double Y
        {
            get
            {
                return lineLoadPoint.Y;
            }
            set
            {
                if (value != lineLoadPoint.Y)
                {
                    lineLoadPoint.Y = value;
                    // Y is the only coordinate that names itself in its Changed call.
                    DataEventPublisher.Changed(this, "Y");
                }
            }
        }

        [PropertyOrder(3)]
        [Format("F3")]
        [Unit(UnitType.Metre)]
        [Minimum(-1e6, true, 1e-6)]
        [Maximum(+1e6, true, 1e-6)]
        public double Z
        {
            get
            {
                return lineLoadPoint.Z;
            }
            set
            {
                if (value != lineLoadPoint.Z)
                {
                    lineLoadPoint.Z = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        public override GeometryBounds GetGeometryBounds()
        {
            return lineLoadPoint.GetGeometryBounds();
        }

        /// <summary>
        /// Y plays no part here: a point matches when its XZ form coincides with the load point's
        /// XZ form within the tolerance.
        /// </summary>
        public override bool ContainsPoint(Mathematics.Point3D point, double tolerance)
        {
            return Mathematics.Routines2D.DetermineIfPointsCoincide(point.GetPointXZ(), lineLoadPoint.GetPointXz(), tolerance);
        }
    }
}
