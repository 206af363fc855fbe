/*
 * Stores a sliding surface made of an active and a passive circle, each with a center and a
 * radius, plus a tangent line value and force and moment results that are shown with F2 formatting
 * and their units. Name is built from the two centers and the lowest point of the active circle.
 * LeftNumber and RightNumber compute, on first read, the slice indices that bound the stretch
 * between the two circle centers, scanning Slices from SlidingCurve. Once computed, those indices
 * stay cached, and setting either circle leaves them unchanged.
 */
using System;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;
using Quarovan.Standard.Language;
using Quarovan.Mathematics;
using Quarovan.DeltaModel;
using Quarovan.Geotechnics;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

namespace Quarovan.Stability {
    public class SlidingDualCircle : SlidingCurve {
        private double activeForce0;
        private Point2D activeCircle = new Point2D();
        private Point2D passiveCircle = new Point2D();
        private bool hasWig;
        private double tangentLine;
        private bool leftCircleIsActive = true;
        /// <summary>
        /// A value of -1 means the index has not been computed yet. If Slices is empty, rightNumber
        /// becomes -1 again, so every read of RightNumber repeats the scan.
        /// </summary>
        private int leftNumber = -1, rightNumber = -1;

        public SlidingDualCircle() {
        }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double ActiveForce0 { get; set; }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double PassiveForce0 { get; set; }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double HorizontalForce0 { get; set; }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double ActiveForce { get; set; }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double PassiveForce { get; set; }

        [Format("F2")]
        [Unit(UnitType.Weight2D)]
        public double HorizontalForce { get; set; }

        [Format("F2")]
        [Unit(UnitType.Moment2D)]
        public double DrivingMomentActive { get; set; }

        [Format("F2")]
        [Unit(UnitType.Moment2D)]
        public double ResistingMomentActive { get; set; }

        [Format("F2")]
        [Unit(UnitType.Moment2D)]
        public double DrivingMomentPassive { get; set; }

        [Format("F2")]
        [Unit(UnitType.Moment2D)]
        public double ResistingMomentPassive { get; set; }

        [Format("F2")]
        [Unit(UnitType.Length2D)]
        public double ActiveCircleCenterX {
            get {
                return activeCircle.X;
            }
        }

        [Format("F2")]
        [Unit(UnitType.Length2D)]
        public double ActiveCircleCenterY {
            get {
                return activeCircle.Y;
            }
        }

        [Format("F2")]
        [Unit(UnitType.Length2D)]
        public double ActiveRadius { get; set; }

        [Format("F2")]
        [Unit(UnitType.Length2D)]
        public double PassiveCircleCenterX {
            get {
                return passiveCircle.X;
            }
        }

        [Format("F2")]
        [Unit(UnitType.Length2D)]
        public double PassiveCircleCenterY {
            get {
                return passiveCircle.Y;
            }
        }

        [Format("F2")]
        [Unit(UnitType.Length2D)]

        public double PassiveRadius { get; set; }

        public Point2D ActiveCircle {
            get {
                return activeCircle;
            }
            set {
                activeCircle = value;
            }
        }

        public Point2D PassiveCircle {
            get {
                return passiveCircle;
            }
            set {
                passiveCircle = value;
            }
        }

        public double TangentLine {
            get {
                return tangentLine;
            }
            set {
                tangentLine = value;
            }
        }

        public bool HasWig {
            get {
                return hasWig;
            }
            set {
                hasWig = value;
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public override string Name {
            get {
                // The middle value is the active center's Y minus the active radius. For example,
                // center (10, 20), radius 5 and passive center (30, 20) give "(10.000, 20.000) /
                // 15.000 / (30.000, 20.000)".
                return string.Format("({0:F3}, {1:F3}) / {2:F3} / ({3:F3}, {4:F3})", ActiveCircleCenterX, ActiveCircleCenterY,
                    ActiveCircleCenterY - ActiveRadius, PassiveCircleCenterX, PassiveCircleCenterY);
            }
            set {
                // The getter always rebuilds the text, so a value stored here is never returned by
                // Name.
                base.Name = value;
            }
        }

        [Browsable(false)]
        public bool LeftCircleIsActive {
            get {
                return leftCircleIsActive;
            }
            set {
                leftCircleIsActive = value;
            }
        }

        public int LeftNumber {
            get {
                // The first read triggers the scan, which also fills rightNumber.
                if (leftNumber == -1) {
                    UpdateHorizontalPart();
                }
                return leftNumber;
            }
        }

        public int RightNumber {
            get {
                if (rightNumber == -1) {
                    UpdateHorizontalPart();
                }
                return rightNumber;
            }
        }

        /// <summary>
        /// Finds the slice indices at the two circle centers' X coordinates by matching slice edges
        /// against them.
        /// </summary>
        private void UpdateHorizontalPart() {
            double minX = PassiveCircle.X;
            double maxX = ActiveCircle.X;
            double min, max;
            // Orders the two X values so that min is not greater than max. For example, passive X
            // 30 and active X 10 give min 10 and max 30. The 1e-9 margin sends nearly equal values
            // through the swap branch.
            if (maxX < (minX + 1e-9)) {
                min = maxX;
                max = minX;
            } else {
                min = minX;
                max = maxX;
            }
            // If no slice edge matches, the defaults cover the whole range, from the first slice
            // to the last.
            leftNumber = 0;
            rightNumber = Slices.Count - 1;
            for (int i = 0; i < Slices.Count; i++) {
                // The left bound is the slice whose right edge lies within 0.001 of min. A later
                // match overwrites an earlier one, so the last matching slice wins.
                if (Math.Abs(min - Slices[i].TopRight.X) < 0.001) {
                    leftNumber = i;
                }
                // The right bound is the slice whose left edge lies within 0.001 of max.
                if (Math.Abs(max - Slices[i].TopLeft.X) < 0.001) {
                    rightNumber = i;
                }
            }
        }
    }
}
