/*
 * Holds the result of a two-circle slip surface: active, passive, left and right circles with
 * their radii, a tangent-line level, forces, driving and resisting moments for each side, and nail
 * output. Circle centres are stored as points whose vertical coordinate is Z, so each CenterY
 * property reads Z. LeftNumber and RightNumber lazily find, among the inherited Slices, the slices
 * that border the left and right circle centres, and Name builds a display label from the left and
 * right circles.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.MacroStability.Data
{
    public class SlidingDualCircle : SlidingCurve
    {
        /// <summary>
        /// -1 marks the index as not yet computed; UpdateHorizontalPart fills both fields together,
        /// and later reads return the stored value.
        /// </summary>
        private int leftNumber = -1;
        private int rightNumber = -1;

        [Unit(UnitType.Length)]
        public double ActiveCircleCenterX => ActiveCircle.X;

        [Unit(UnitType.Length)]
        public double ActiveCircleCenterY => ActiveCircle.Z;

        [Unit(UnitType.Length)]
        public double ActiveRadius { get; set; }

        public GeometryPoint ActiveCircle { get; set; } = new GeometryPoint();

        [Unit(UnitType.Length)]
        public double PassiveCircleCenterX => PassiveCircle.X;

        [Unit(UnitType.Length)]
        public double PassiveCircleCenterY => PassiveCircle.Z;

        [Unit(UnitType.Length)]
        public double PassiveRadius { get; set; }

        public GeometryPoint PassiveCircle { get; set; } = new GeometryPoint();

        [Unit(UnitType.Length)]
        public double LeftRadius { get; set; }

        [Unit(UnitType.Length)]
        public double RightRadius { get; set; }

        public GeometryPoint LeftCircle { get; set; }

        public GeometryPoint RightCircle { get; set; }

        public double TangentLine { get; set; }

        public int LeftNumber
        {
            get
            {
                if (leftNumber == -1)
                {
                    UpdateHorizontalPart();
                }

                return leftNumber;
            }
        }

        public int RightNumber
        {
            get
            {
                // With no slices UpdateHorizontalPart sets this to Slices.Count - 1, which is -1,
                // so the scan runs again on each read.
                if (rightNumber == -1)
                {
                    UpdateHorizontalPart();
                }

                return rightNumber;
            }
        }

        [Unit(UnitType.Force)]
        public double ActiveForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double PassiveForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double HorizontalForce0 { get; set; }

        [Unit(UnitType.Force)]
        public double ActiveForce { get; set; }

        [Unit(UnitType.Force)]
        public double PassiveForce { get; set; }

        [Unit(UnitType.Force)]
        public double HorizontalForce { get; set; }

        [Unit(UnitType.Moment)]
        public double DrivingMomentActive { get; set; }

        [Unit(UnitType.Moment)]
        public double ResistingMomentActive { get; set; }

        [Unit(UnitType.Moment)]
        public double DrivingMomentPassive { get; set; }

        [Unit(UnitType.Moment)]
        public double ResistingMomentPassive { get; set; }

        public double GeotextileMoment { get; set; }

        public double NailMoment { get; set; }

        public IList<NailOutput> Nails { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public override string Name
        {
            get
            {
                // Shows the left centre, the lowest point of the left circle (centre Z minus
                // radius) and the right centre, to three decimals; e.g. left (10, 5) with radius 3
                // and right (20, 6) gives "(10.000, 5.000) / 2.000 / (20.000, 6.000)". LeftCircle
                // and RightCircle have no default value, so both must be set before this is read.
                return String.Format("({0:F3}, {1:F3}) / {2:F3} / ({3:F3}, {4:F3})", LeftCircle.X, LeftCircle.Z, LeftCircle.Z - LeftRadius, RightCircle.X, RightCircle.Z);
            }
            set
            {
                // The value is stored in the base, but this getter never returns it, and XmlIgnore
                // keeps it out of serialization.
                base.Name = value;
            }
        }

        private void UpdateHorizontalPart()
        {
            double leftBorder = LeftCircle.X;
            double rightBorder = RightCircle.X;
            // These are the results when no slice matches: the first slice on the left and the
            // last slice on the right.
            leftNumber = 0;
            rightNumber = Slices.Count - 1;
            for (int i = 0; i < Slices.Count; i++)
            {
                // A slice whose top right x lies within 0.001 of the left circle's centre x marks
                // the left end, and the last match wins; e.g. TopRightX values 2.0, 4.0, 6.0 with
                // LeftCircle.X 4.0005 give leftNumber 1.
                if (Math.Abs(leftBorder - Slices[i].TopRightX) < 0.001)
                {
                    leftNumber = i;
                }

                // The right end is found the same way, matching each slice's top left x to the
                // right circle's centre x.
                if (Math.Abs(rightBorder - Slices[i].TopLeftX) < 0.001)
                {
                    rightNumber = i;
                }
            }
        }
    }
}
