using System;
using System.ComponentModel;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.Soils;
using System.Xml.Serialization;
using Quarovan.Standard.Units;

namespace Quarovan.Stability
{
    /// <summary>
    /// Class describing a wind force (<see cref="WindForce"/>) acting on a vegetation region (<see cref="GeometryObject"/>).
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TreeOnSlope : GeometryObject, IVisibleEnabled
    {
        /// <summary>
        /// Creates a new instance of <see cref="TreeOnSlope"/>.
        /// </summary>
        public TreeOnSlope()
        {
            // Starts with no wind load and a root zone 5 m wide.
            windForce = 0.0;
            widthOfRootZone = 5.0;
            angleOfDistribution = 0.0;
            treeOnSlopePoint = new GeometryPoint();
        }

        #region Fields
        /// <summary>
        /// <see cref="TreeOnSlopePoint"/> is the location of the tree.
        /// </summary>
        private readonly GeometryPoint treeOnSlopePoint;

        /// <summary>
        /// <see cref="AngleOfDistribution"/> is the angle of the roots in the vegitation zone. So where does the wind load attack on the soil mechanics. Is given in degrees.
        /// </summary>
        /// <remarks>
        /// The influence of the <see cref="AngleOfDistribution"/> has been tested for various combinations.
        /// It has shown less signficant influence, mainly because of the balance of shear strength.
        /// </remarks>
        private double angleOfDistribution;

        /// <summary>
        /// <see cref="StabilityModel"/> is the model this tree is associated with.
        /// </summary>
        private StabilityModel stabilityModel;

        /// <summary>
        /// <see cref="WidthOfRootZone"/> stores the width of the vegitation zone in meters (m).
        /// </summary>
        private double widthOfRootZone;

        /// <summary>
        /// <see cref="WindForce"/> is the wind force. Is in kiloNewton.
        /// </summary>
        private double windForce;


        #endregion

        #region Properties

        [Browsable(false)]
        public GeometryPoint TreeOnSlopePoint
        {
            get
            {
                return treeOnSlopePoint;
            }
        }

        [PropertyOrder(0)]
        [Minimum(-100000, true, 0.000001), Maximum(100000, true, 0.000001)]
        [Unit(UnitType.KiloNewton)]
        [Label("Wind force")]
        [Format("F3")]
        public double WindForce
        {
            get
            {
                return windForce;
            }
            set
            {
                if (value != windForce)
                {
                    DataEventPublisher.BeforeChange(this, "WindForce");
                    windForce = value;
                    DataEventPublisher.AfterChange(this, "WindForce");
                }
            }
        }

        [Unit(UnitType.Meter)]
        [Minimum(0.2, true, 0.000001), Maximum(1000, true, 0.000001)]
        [PropertyOrder(3)]
        [Label("Width of root zone")]
        [Format("F3")]
        public double WidthOfRootZone
        {
            get
            {
                return widthOfRootZone;
            }
            set
            {
                if (value != widthOfRootZone)
                {
                    DataEventPublisher.BeforeChange(this, "WidthOfRootZone");
                    widthOfRootZone = value;
                    DataEventPublisher.AfterChange(this, "WidthOfRootZone");
                }
            }
        }

        [Unit(UnitType.Degree)]
        [Format("F3")]
        [Minimum(-90, true, 0.000001), Maximum(90, true, 0.000001)]
        [PropertyOrder(4)]
        [Label("Angle of distribution")]
        public double AngleOfDistribution
        {
            get
            {
                return angleOfDistribution;
            }
            set
            {
                if (value != angleOfDistribution)
                {
                    DataEventPublisher.BeforeChange(this, "AngleOfDistribution");
                    angleOfDistribution = value;
                    DataEventPublisher.AfterChange(this, "AngleOfDistribution");
                }
            }
        }

        [PropertyOrder(1)]
        [Unit(UnitType.Meter), Minimum(-1e6, true, 0.000001), Maximum(1e6, true, 0.000001), Label("X")]
        [Description("X Coordinate")]
        [Format("F3")]
        public double X
        {
            get
            {
                return treeOnSlopePoint.X;
            }
            set
            {
                if (value != treeOnSlopePoint.X)
                {
                    DataEventPublisher.BeforeChange(this, "X");
                    treeOnSlopePoint.X = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        [Browsable(false)]
        [Unit(UnitType.Meter)]
        [Minimum(-1e6, true, 0.000001), Maximum(1e6, true, 0.000001)]
        [PropertyOrder(5)]
        [Label("Y")]
        [Format("F3")]
        public double Y
        {
            get
            {
                return treeOnSlopePoint.Y;
            }
            set
            {
                if (value != treeOnSlopePoint.Y)
                {
                    DataEventPublisher.BeforeChange(this, "Y");
                    treeOnSlopePoint.Y = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        [PropertyOrder(2)]
        [Unit(UnitType.Meter), Minimum(-1e6, true, 0.000001), Maximum(1e6, true, 0.000001), Label("Z")]
        [Browsable(true), AmbientValue(5), Format("F3")]
        public double Z
        {
            get { return treeOnSlopePoint.Z; } set
            {
                if (value != treeOnSlopePoint.Z)
                {
                    DataEventPublisher.BeforeChange(this, "Z");
                    treeOnSlopePoint.Z = value;
                    DataEventPublisher.Changed(this);
                }
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public StabilityModel StabilityModel
        {
            get { return stabilityModel; }
            set { stabilityModel = value; }
        }
        #endregion

        #region Implemented Methods

        /// <summary>
        /// Returns the bounds of the Vegetation region
        /// </summary>
        /// <returns>returns the bounds of the element</returns>
        public override GeometryBounds GetGeometryBounds()
        {
            // The bounds form a square centred on the tree, with sides equal to the root zone
            // width. For example, width 5 at (10, 2) gives X 7.5–12.5 and Z −0.5–4.5.
            double halfOfRootZone = WidthOfRootZone / 2.0;
            return new GeometryBounds(treeOnSlopePoint.X - halfOfRootZone, treeOnSlopePoint.X + halfOfRootZone, treeOnSlopePoint.Z - halfOfRootZone, treeOnSlopePoint.Z + halfOfRootZone);
        }

        /// <summary>
        /// Tests if there are intersections between this and a specified point (with a specified tolerance).
        /// The test returns <see langword="true"/> when at least one intersection is found, otherwise <see langword="false"/>.
        /// </summary>
        /// <param name="point">test point</param>
        /// <param name="tolerance">tolerance</param>
        /// <returns></returns>
        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            // Both segment ends are the tree point itself, so this tests whether the point lies
            // within tolerance of the tree location in the XZ plane.
            return Routines2D.DoesPointExistInLine(new Point2D(X, Z), new Point2D(X, Z), point.GetPointXZ(), tolerance);
        }

        #endregion

        #region Implement IPropertyData

        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Needs StabilityModel to be set before any property other than Name is queried. WindForce
        /// follows the same rule as the default case.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch(property)
            { 
                case("Name"):
                    return false;
                case("WindForce"):
                    return (StabilityModel.ModelOption == ModelOptions.Bishop ||
                        this.StabilityModel.ModelOption == ModelOptions.UpliftVanPlaxisType);
            }

            return (StabilityModel.ModelOption == ModelOptions.Bishop ||
                    StabilityModel.ModelOption == ModelOptions.UpliftVanPlaxisType);

        }

        #endregion
    }
}
