using System;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    /// <summary>
    /// TreeOnSlope line 
    /// </summary>
    /// <unit ref="" />
    public class TreeOnSlope : GeometryObject
    {
        private readonly GeometryPoint treeOnSlopePoint;
        private GeometryPointString surfaceLine = new GeometryPointString();
        private double angleOfDistribution;
        private double widthOfRootZone;
        private double windForce;

        /// <summary>
        /// Null until first requested or after a load input changes; setting a surface line rebuilds it.
        /// </summary>
        private UniformLoad[] uniformLoads;

        /// <summary>
        /// Constructor
        /// </summary>
        public TreeOnSlope()
        {
            windForce = 0;
            // The default root zone is 5 m wide, which gives 2.5 m on each side of the tree.
            widthOfRootZone = 5;
            angleOfDistribution = 0;
            treeOnSlopePoint = new GeometryPoint();
        }

        /// <summary>
        /// The surface line
        /// </summary>
        public GeometryPointString SurfaceLine 
        {
            get
            {
                return surfaceLine;
            }
            set 
            {
               surfaceLine = value;
               // Sync slopes if already created
                if (uniformLoads != null) 
                {
                    // Already built loads keep a reference to the old surface line, so they are
                    // rebuilt here. Other setters such as WindForce clear them so they are rebuilt on request.
                    CreateTreeLoad();
                }

            }
        }

        /// <summary>
        /// The point where the tree is attached
        /// </summary>
        public GeometryPoint TreeOnSlopePoint
        {
            get { return treeOnSlopePoint; }
        }
        /// <summary>
        /// The windforce on the tree
        /// </summary>
        /// <unit ref="kN" gui="kN" />
        [Unit(UnitType.Force)]
        public double WindForce
        {
            get
            {
                return windForce;
            }
            set
            {
                windForce = value;
                uniformLoads = null;
            }
        }
        /// <summary>
        /// The width of the root zone
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double WidthOfRootZone
        {
            get
            {
                return widthOfRootZone;
            }
            set
            {
                widthOfRootZone = value;
                uniformLoads = null;
            }
        }
        /// <summary>
        /// Gets or sets the angle of distribution
        /// </summary>
        /// <unit ref="deg" />
        [Unit(UnitType.Angle)]
        public double AngleOfDistribution
        {
            get
            {
                return angleOfDistribution;
            }
            set
            {
                angleOfDistribution = value;
                uniformLoads = null;
            }
        }
        /// <summary>
        /// The x position of tree attachment point
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Length)]
        public double X
        {
            get
            {
                return treeOnSlopePoint.X;
            }
            set
            {
                treeOnSlopePoint.X = value;
                uniformLoads = null;
            }
        }

        /// <summary>
        /// The z position of tree attachment point
        /// </summary>
        /// <unit ref="m" />
        [Unit(UnitType.Height)]
        public double Z
        {
            get
            {
                return treeOnSlopePoint.Z;
            }
            set
            {
                treeOnSlopePoint.Z = value;
                uniformLoads = null;
            }
        }
        /// <summary>
        /// Gets the bounds of this tree on slope,
        /// which is the circle around the tree attachment point with 
        /// the width of the root as radius
        /// </summary>
        /// <returns>TreeOnSlope bounds</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // Half the root width is used on each side, so the box is the root zone width across,
            // not twice that.
            double delta = WidthOfRootZone / 2;
            return new GeometryBounds(treeOnSlopePoint.X - delta, treeOnSlopePoint.X + delta,
                treeOnSlopePoint.Z - delta, treeOnSlopePoint.Z + delta);
        }
        /// <summary>
        /// Gets the two uniformLoad loads on both sides of this tree on slope
        /// </summary>
        public UniformLoad[] UniformLoads
        {
            get
            {
                if (uniformLoads == null)
                {
                    CreateTreeLoad();
                }
                return uniformLoads;
            }
        }


        public void CreateTreeLoad()
        {
            // The height of the tree point above the surface acts as the lever arm of the wind
            // force.
            double z = treeOnSlopePoint.Z - surfaceLine.GetZatX(treeOnSlopePoint.X);
            // The wind moment is turned into a pressure pair over half the root zone. For example,
            // 10 kN at 2 m over a half width of 2.5 m gives 20/6.25 = 3.2 kN/m².
            double pressure = (WindForce * z) / Math.Pow(WidthOfRootZone / 2.0, 2.0);

            // The two halves carry opposite pressures (left minus, right plus), forming a couple
            // about the tree point. SurfaceLine is set after XStart and XEnd so that its Sync uses
            // the final x range.
            UniformLoad uniformLoadLeft = new UniformLoad()
            {
                XStart = TreeOnSlopePoint.X - (WidthOfRootZone / 2),
                XEnd = TreeOnSlopePoint.X,
                Pressure = -pressure,
                SurfaceLine = SurfaceLine,
                DistributionAngle = AngleOfDistribution
            };
            UniformLoad uniformLoadRight = new UniformLoad()
            {
                XStart = TreeOnSlopePoint.X,
                XEnd = TreeOnSlopePoint.X + (WidthOfRootZone / 2),
                Pressure = pressure,
                SurfaceLine = SurfaceLine,
                DistributionAngle = AngleOfDistribution
            };
            
            uniformLoads = new[] {uniformLoadLeft, uniformLoadRight};
        }

        /// <summary>
        /// Gets the stress at position for the two uniformLoad loads on both sides of the tree on slope
        /// </summary>
        /// <param name="x">horizontal position</param>
        /// <param name="z">vertical position</param>
        public double GetStressAtPosition(double x, double z)
        {
            // The first call builds the loads if they are missing.
            return UniformLoads.Sum(loads => loads.GetStressAtPosition(x, z));
        }
        /// <summary>
        /// Gets the moment rounf x for the two uniformLoad loads on both sides of the tree on slope
        /// </summary>
        public double GetMomentRoundX(double xCenter, double zCenter, double xCircleEntry, double xCircleExit)
        {
            var moment0 = UniformLoads[0].GetMomentRoundX(xCenter, zCenter, xCircleEntry, xCircleExit);
            var moment1 = UniformLoads[1].GetMomentRoundX(xCenter, zCenter, xCircleEntry, xCircleExit);
            return moment0 + moment1;
        }
    }
}
