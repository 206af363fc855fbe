/*
 * Models a tree on a slope as two opposite uniform loads on either side of the tree point, spread
 * over half the root zone each. Changing the wind, width, angle or position drops the cached
 * loads, and the UniformLoads getter rebuilds them on the next read. Setting the surface line
 * rebuilds them at once only if they exist. Stress and moment are the sums over the two loads.
 */
using System;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Data
{
    public class TreeOnSlope : GeometryObject
    {
        public TreeOnSlope()
        {
            WindForce = 0;
            WidthOfRootZone = 5.0;
            AngleOfDistribution = 0;
            // The property setters above already cleared the cache; the point is created here and
            // then never replaced.
            TreeOnSlopePoint = new GeometryPoint();
        }

        #region Fields

        private UniformLoad[] uniformLoads;
        /// <summary>
        /// Starts as an empty point string, not null.
        /// </summary>
        private GeometryPointString surfaceLine = new GeometryPointString();
        private double windForce;
        private double widthOfRootZone;
        private double angleOfDistribution;

        #endregion Fields

        #region Properties

        public GeometryPointString SurfaceLine
        {
            get { return surfaceLine; }
            set
            {
                surfaceLine = value;
                if (uniformLoads != null)
                {
                    // Rebuilt only when loads already exist; otherwise the next read of
                    // UniformLoads builds them.
                    CreateTreeLoad();
                }
            }
        }

        public GeometryPoint TreeOnSlopePoint { get; }

        [Unit(UnitType.Force)]
        public double WindForce
        {
            get { return windForce; }
            // Dropping the cache makes the next read of UniformLoads rebuild it with the new
            // value.
            set { windForce = value; uniformLoads = null; }
        }

        [Unit(UnitType.Length)]
        public double WidthOfRootZone
        {
            get { return widthOfRootZone; }
            set { widthOfRootZone = value; uniformLoads = null; }
        }

        [Unit(UnitType.Angle)]
        public double AngleOfDistribution
        {
            get { return angleOfDistribution; }
            set { angleOfDistribution = value; uniformLoads = null; }
        }

        [Unit(UnitType.Length)]
        public double X
        {
            get { return TreeOnSlopePoint.X; }
            set { TreeOnSlopePoint.X = value; uniformLoads = null; }
        }

        [Unit(UnitType.Depth)]
        public double Z
        {
            get { return TreeOnSlopePoint.Z; }
            set { TreeOnSlopePoint.Z = value; uniformLoads = null; }
        }

        /// <summary>
        /// Built on first access, and again after a change of the wind, width, angle or position.
        /// </summary>
        public UniformLoad[] UniformLoads
        {
            get
            {
                if (uniformLoads == null) CreateTreeLoad();

                return uniformLoads;
            }
        }

        #endregion Properties

        #region Method

        /// <summary>
        /// z is the height of the tree point above the surface at its X, and loadT is WindForce * z
        /// / (width / 2)^2; for example 2 * 10 / 2.5^2 gives 3.2, applied as -3.2 on the left half
        /// and +3.2 on the right.
        /// </summary>
        public void CreateTreeLoad()
        {
            var z = TreeOnSlopePoint.Z - surfaceLine.GetZatX(TreeOnSlopePoint.X);
            var loadT = WindForce * z / Math.Pow(WidthOfRootZone / 2, 2);
            // SurfaceLine is assigned after XStart, XEnd and Pressure, so the Sync in its setter
            // sees them.
            var uniLoad1 = new UniformLoad
            {
                XStart = TreeOnSlopePoint.X - WidthOfRootZone / 2.0,
                XEnd = TreeOnSlopePoint.X,
                Pressure = -loadT,
                SurfaceLine = SurfaceLine,
                DistributionAngle = AngleOfDistribution
            };
            var uniLoad2 = new UniformLoad
            {
                XStart = TreeOnSlopePoint.X,
                XEnd = TreeOnSlopePoint.X + WidthOfRootZone / 2.0,
                Pressure = loadT,
                SurfaceLine = SurfaceLine,
                DistributionAngle = AngleOfDistribution
            };

            uniformLoads = new[]
            {
                uniLoad1,
                uniLoad2
            };
        }

        public double GetStressAtPosition(double x, double z)
        {
            return UniformLoads.Sum(loads => loads.GetStressAtPosition(x, z));
        }

        public double GetMomentRoundX(double xCenter, double zCenter, double xCircleEntry, double xCircleExit)
        {
            // Reading UniformLoads builds the two loads first if needed, so indexes 0 and 1 exist.
            var moment1 = UniformLoads[0].GetMomentRoundX(xCenter, zCenter, xCircleEntry, xCircleExit);
            var moment2 = UniformLoads[1].GetMomentRoundX(xCenter, zCenter, xCircleEntry, xCircleExit);
            return moment1 + moment2;
        }

        #endregion Method

        public override GeometryBounds GetGeometryBounds()
        {
            // The bounds are a square of side WidthOfRootZone centred on the tree point.
            var w = WidthOfRootZone / 2;
            return new GeometryBounds(TreeOnSlopePoint.X - w, TreeOnSlopePoint.X + w, TreeOnSlopePoint.Z - w, TreeOnSlopePoint.Z + w);
        }
    }
}
