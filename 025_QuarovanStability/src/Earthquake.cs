/*
 * Holds the three dimensionless earthquake factors of a stability model as a named geometry
 * object. Each setter checks for a real change, then calls DataEventPublisher.BeforeChange,
 * assigns the field and calls AfterChange with the property name. IsVisible and IsEnabled answer
 * per-property queries so that only Name is hidden and every property stays enabled.
 */
using Quarovan.Geometry;

using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Stability
{
    public class Earthquake : GeometryObject, IVisibleEnabled
    {
        private double freeWaterFact;
        private double horQuakeFact;
        private double verQuakeFact;
        
        /// <summary>
        /// Name starts as "Earthquake", but ToString returns that literal text whether or not Name
        /// is later reassigned.
        /// </summary>
        public Earthquake()
        {
            Name = "Earthquake";
        }

        [PropertyOrder(1)]
        [Unit(UnitType.None)]
        [Label("Horizontal earthquake factor")]
        [Format("F3")]
        [Minimum(0, true, 1e-6)]
        [Maximum(10, true, 1e-6)]
        public double HorQuakeFact
        {
            get
            {
                return horQuakeFact;
            }
            set
            {
                // The equality check stops a write of the current value from raising any event. As
                // with any double comparison, NaN never equals itself, so assigning NaN always
                // counts as a change.
                if (value != horQuakeFact)
                {
                    DataEventPublisher.BeforeChange(this, "HorQuakeFact");
                    horQuakeFact = value;
                    DataEventPublisher.AfterChange(this, "HorQuakeFact");
                }
            }
        }

        /// <summary>
        /// The vertical factor's bounds reach down to -10, while the horizontal and free water
        /// factors start at 0, so only this factor accepts a negative value.
        /// </summary>
        [Label("Vertical earthquake factor")]
        [PropertyOrder(2)]
        [Unit(UnitType.None)]
        [Format("F3")]
        [Minimum(-10, true, 1e-6)]
        [Maximum(10, true, 1e-6)]
        public double VerQuakeFact
        {
            get
            {
                return verQuakeFact;
            }
            set
            {
                if (value != verQuakeFact)
                {
                    DataEventPublisher.BeforeChange(this, "VerQuakeFact");
                    verQuakeFact = value;
                    DataEventPublisher.AfterChange(this, "VerQuakeFact");
                }
            }
        }

        [PropertyOrder(3)]
        [Unit(UnitType.None)]
        [Label("Free water factor")]
        [Format("F3")]
        [Minimum(0, true, 1e-6)]
        [Maximum(1, true, 1e-6)]
        public double FreeWaterFact
        {
            get { return freeWaterFact; }
            set
            {
                if (value != freeWaterFact)
                {
                    DataEventPublisher.BeforeChange(this, "FreeWaterFact");
                    freeWaterFact = value;
                    DataEventPublisher.AfterChange(this, "FreeWaterFact");
                }
            }
        }

        public override string ToString()
        {
            return "Earthquake";
        }

        public bool IsVisible(string property)
        {
            // Only "Name" is matched here; any other string, including an unknown name or null,
            // falls through to true.
            switch(property)
            {
                case "Name":
                    return false;
            }

            return true;
        }

        public bool IsEnabled(string property)
        {
            return true;
        }
    }
}
