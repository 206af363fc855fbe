/*
 * Models a sheet pile as a vertical rectangle centred on x = 0, with its Top and Bottom z-levels
 * kept at least MinimumHeight apart. The Top and Bottom setters adjust each other when the gap
 * would close, and Height is derived as Top minus Bottom and changed by moving Top. Each stored
 * value is written between DataEventPublisher BeforeChange and AfterChange calls keyed by the name
 * constants. The corner points, the bounds and the hit test are all computed from Top, Bottom and
 * HalfScreenWidth.
 */
using System.ComponentModel;
using Quarovan.Geometry;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The <c>SheetPiling</c> class represents a Pile Sheet.
    /// </summary>
    public class SheetPiling : GeometryObject, IVisibleEnabled, IAttachmentProvider
    {
        /// <summary>
        /// Property names handed to DataEventPublisher, so that change notifications identify which
        /// member changed.
        /// </summary>
        public const string BendingStiffnessProperty = "BendingStiffness";
        public const string SubgradeReactionModulusProperty = "SubgradeReactionModulus";
        public const string TopProperty = "Top";
        public const string BottomProperty = "Bottom";
        public const string HeightProperty = "Height";
        /// <summary>
        /// Corners sit this far left and right of x = 0, so the drawn pile is 2.0 wide.
        /// </summary>
        private const double HalfScreenWidth = 1.0;
        /// <summary>
        /// Smallest allowed gap between Top and Bottom; the Top, Bottom and Height setters all
        /// enforce it.
        /// </summary>
        private const double MinimumHeight = 2.0;
        private double bendingStiffness;
        private double bottom;
        private double subgradeReactionModulus;
        private double top;
        /// <summary>
        /// Gets the Pile Sheet Top location.
        /// </summary>
        /// <returns></returns>
        public Point3D TopLocation()
        {
            // The pile stands at x = 0, y = 0, so only z varies between its locations.
            return new Point3D(0.0, 0.0, Top);
        }

        /// <summary>
        /// Gets the Pile Sheet Bottom Location.
        /// </summary>
        /// <returns></returns>
        public Point3D BottomLocation()
        {
            return new Point3D(0.0, 0.0, Bottom);
        }

        public IAttachment Attachment { get; set; }

        /// <summary>
        /// Gets and sets the Bending Stiffness of the Pilesheet, [kN.m²].
        /// </summary>
        [UnitAttribute(UnitType.BendingStiffness, BendingStiffnessUnit.kNm2_per_m)]
        [Label("Bending Stiffness")]
        [Description("The Bending Stiffness of the Pilesheet")]
        [Category("Material")]
        [Minimum(0.0, true, 1E-06)]
        [Format("F4")]
        public double BendingStiffness
        {
            get
            {
                return bendingStiffness;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, BendingStiffnessProperty);
                bendingStiffness = value;
                DataEventPublisher.AfterChange(this, BendingStiffnessProperty);
            }
        }

        /// <summary>
        /// Gets and sets the Modulus of Sub-grade Reaction
        /// </summary>
        [UnitAttribute(UnitType.Weight, WeightUnit.kN_per_m3)]
        [Label("Modulus of Sub-grade Reaction")]
        [Description("")]
        [Category("Material")]
        [Minimum(0.0, true, 1E-06)]
        [Format("F4")]
        public double SubgradeReactionModulus
        {
            get
            {
                return subgradeReactionModulus;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, SubgradeReactionModulusProperty);
                subgradeReactionModulus = value;
                DataEventPublisher.AfterChange(this, SubgradeReactionModulusProperty);
            }
        }
      
        ///<summary>
        /// Gets and sets pilesheet height,[m]
        ///</summary>
        [UnitAttribute(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Height")]
        [Description("The Total Height of the Pilesheet")]
        [Category("Structural")]
        [Format("F2")]
        public double Height
        {
            get
            {

                // Height is not stored, so it always follows the current Top and Bottom.
                return Top - Bottom;
            }
            set
            {
                // Requests below MinimumHeight are raised to it, and only Top moves. Example: Top
                // 5, Bottom 0, value 1 gives diff 2 - 5 = -3, so Top becomes 2; value 10 gives
                // diff 5 and Top 10.
                var diff = (value < MinimumHeight ? MinimumHeight : value) - Height;
                Top += diff;
                // Height publishes no events of its own; observers see the change through the Top
                // setter.
                if (Height < MinimumHeight)
                {
                    Top = Bottom + MinimumHeight;
                }
            }
        }

        /// <summary>
        /// Gets and sets the top Z Coordinate of the Pile Sheet [m]
        /// </summary>
        [UnitAttribute(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Top")]
        [Description("The top Z Coordinate of the Pile Sheet")]
        [Category("Structural")]
        [Format("F2")]
        public double Top
        {
            get { return top; }
            set
            {
                DataEventPublisher.BeforeChange(this, TopProperty);
                top = value;
                // Raising Top never moves Bottom, but lowering Top within MinimumHeight drags
                // Bottom down with it. Example: Bottom 0 and Top set to 1 makes Bottom -1. The
                // nested Bottom setter then finds the gap exactly MinimumHeight and leaves Top
                // alone.
                if (Bottom > (top - MinimumHeight))
                {
                    Bottom = top - MinimumHeight;
                }
                DataEventPublisher.AfterChange(this, TopProperty);
            }
        }

        /// <summary>
        /// Gets and sets the bottom Z Coordinate of the Pile Sheet [m]
        /// </summary>
        [UnitAttribute(UnitType.Length, GeometryLengthUnit.m)]
        [Label("Bottom")]
        [Description("The bottom Z Coordinate of the Pile Sheet")]
        [Category("Structural")]
        [Format("F2")]
        public double Bottom
        {
            get { return bottom; }

            set
            {
                DataEventPublisher.BeforeChange(this, BottomProperty);
                bottom = value;
                // Lowering Bottom is free, but raising it within MinimumHeight of Top pushes Top
                // up. Example: Top 5 and Bottom set to 4 makes Top 6. Top's change events are then
                // published inside this Bottom change.
                if (Top < (bottom + MinimumHeight))
                {
                    Top = bottom + MinimumHeight;
                }
                DataEventPublisher.AfterChange(this, BottomProperty);
            }
        }

        public Point3D TopLeft()
        {
            // Top and bottom corners share the same x offsets, so the shape is a rectangle.
            return TopLocation() - new Point3D(HalfScreenWidth, 0.0, 0.0);
        }

        public Point3D TopRight()
        {
            return TopLocation() + new Point3D(HalfScreenWidth, 0.0, 0.0);
        }

        public Point3D BottomLeft()
        {
            return BottomLocation() - new Point3D(HalfScreenWidth, 0.0, 0.0);
        }

        public Point3D BottomRight()
        {
            return BottomLocation() + new Point3D(HalfScreenWidth, 0.0, 0.0);
        }

        /// <summary>
        /// Gets the top Z coordinate minus the minimum height
        /// of the sheetpiling.
        /// </summary>
        /// <returns></returns>
        public double TopDragAnchorMinZ()
        {
            // The highest z that Bottom can take without forcing Top to move.
            return Top - MinimumHeight;
        }

        /// <summary>
        /// Gets the bottom Z coordinate plus the minimum height
        /// of the sheetpiling.
        /// </summary>
        /// <returns></returns>
        public double BottomDragAnchorMaxZ()
        {
            // The lowest z that Top can take without forcing Bottom to move.
            return Bottom + MinimumHeight;
        }

        public override GeometryBounds GetGeometryBounds()
        {
            var topLeft = TopLeft();
            var bottomRight = BottomRight();
            // Bounds span x from -1 to 1 and z from Bottom to Top.
            return new GeometryBounds(topLeft.X, bottomRight.X, bottomRight.Z, topLeft.Z);
        }

        public override bool ContainsPoint(Point3D point, double tolerance)
        {
            double x = point.X;
            double z = point.Z;
            
            Point3D topLeft = TopLeft();
            Point3D bottomRight = BottomRight();

            // An inclusive rectangle test on x and z; the point's y plays no part.
            return (x >= topLeft.X) && (x <= bottomRight.X) && (z >= bottomRight.Z) && (z <= topLeft.Z);
        }

        public bool IsVisible(string property)
        {
            // Every property is reported as visible and enabled, whatever name is passed.
            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
