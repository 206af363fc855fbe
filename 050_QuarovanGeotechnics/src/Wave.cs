/*
 * Holds one wave condition: water level, height, minimum significant height, period and direction,
 * all NaN until set. Setters store the raw value between before- and after-change events. The
 * getters of water level, height, period and direction pass that raw value through
 * TransformerManager and return its result, while minimum significant height is returned
 * unchanged. Steepness is derived from the raw height and period, and setting it solves back for
 * the period.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    public class Wave : IVisibleEnabled
    {
        /// <summary>
        /// NaN marks a value that has not been set yet.
        /// </summary>
        private double direction = Double.NaN;
        private double height = Double.NaN;
        private double minimumSignificantHeight = Double.NaN;
        private double period = Double.NaN;
        private double waterLevel = Double.NaN;

        public Wave()
        {
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [PropertyOrder(0, 1)]
        [Clearable]
        [NotClear]
        public double WaterLevel
        {
            get
            {
                return TransformerManager.GetTransformedValue<Wave>(this, p => p.WaterLevel, waterLevel);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaterLevel");
                waterLevel = value;
                DataEventPublisher.AfterChange(this, "WaterLevel");
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [PropertyOrder(1, 2)]
        [Minimum(0.01)]
        [Maximum(19.99)]
        [Clearable]
        [NotClear]
        public double Height
        {
            get
            {
                return TransformerManager.GetTransformedValue<Wave>(this, p => p.Height, height);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Height");
                height = value;
                DataEventPublisher.AfterChange(this, "Height");
            }
        }

        [Unit(UnitType.Length)]
        [Format("F2")]
        [PropertyOrder(1, 3)]
        [Minimum(0.01)]
        [Maximum(19.99)]
        [Clearable]
        [NotClear]
        public double MinimumSignificantHeight
        {
            get
            {
                // Unlike the other value getters, this one bypasses TransformerManager.
                return minimumSignificantHeight;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumSignificantHeight");
                minimumSignificantHeight = value;
                DataEventPublisher.AfterChange(this, "MinimumSignificantHeight");
            }
        }


        [Unit(UnitType.Time)]
        [Format("F2")]
        [PropertyOrder(1, 4)]
        [Clearable]
        [NotClear]
        public double Period
        {
            get
            {
                return TransformerManager.GetTransformedValue<Wave>(this, p => p.Period, period);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Period");
                period = value;
                DataEventPublisher.AfterChange(this, "Period");
            }
        }

        [Unit(UnitType.Angle)]
        [Format("F2")]
        [PropertyOrder(1, 5)]
        [Minimum(0)]
        [Maximum(360)]
        [Clearable]
        [NotClear]
        public double Direction
        {
            get
            {
                return TransformerManager.GetTransformedValue<Wave>(this, p => p.Direction, direction);
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Direction");
                direction = value;
                DataEventPublisher.AfterChange(this, "Direction");
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public double Steepness
        {
            get
            {
                // Uses the fields, not the transformed getters. A NaN or non-positive height fails
                // this test and yields 0. Example with height 3, period 6 and the constant taken
                // as 9.81: 3 × 2π / (9.81 × 36) ≈ 18.85 / 353.2 ≈ 0.053.
                if (height > 0)
                {
                    return height * 2 * Math.PI / (PhysicalConstants.GravitationalConstant * period * period);
                }
                return 0;
            }
            set
            {
                // Inverts the steepness formula for the period while keeping the raw height:
                // period = sqrt(height × 2π / (steepness × constant)). Height 3 and steepness
                // 0.053 give about 6. Going through Period raises its change events, and a
                // steepness of 0 gives an infinite period.
                Period = Math.Sqrt(height / (value * PhysicalConstants.GravitationalConstant / (2 * Math.PI)));
            }
        }

        public override string ToString()
        {
            // Shows the transformed values to two decimals each, separated by " ; ", and leaves
            // out minimum significant height.
            return WaterLevel.ToString("F2") + " ; " + Height.ToString("F2") + " ; " + Period.ToString("F2") + " ; " + Direction.ToString("F2");
        }

        public bool IsEnabled(string property)
        {
            // Every property of a wave is always enabled and visible.
            return true;
        }

        public bool IsVisible(string property)
        {
            return true;
        }
    }
}
