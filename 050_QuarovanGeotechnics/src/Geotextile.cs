/*
 * Describes a geotextile as a point segment with five numeric properties. Tensile strength and
 * reduction area are tagged for the stability mechanism, and the two permeabilities and O90 are
 * tagged for the block revetment mechanism. Every property getter returns a private field, and
 * every setter hands that field to DataEventPublisherHelper.SetAndNotify2 together with a lambda
 * that selects the property. The attributes attach unit, range, order, label and format metadata
 * for whatever reads them. Clone produces a copy that has its own start and end points.
 */
using System;
using System.ComponentModel;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The position comes from the StartPoint and EndPoint of the GeometryPointSegment base, and
    /// Clone below meets the ICloneable contract.
    /// </summary>
    public class Geotextile :GeometryPointSegment,ICloneable
    {
        #region PropVars

        /// <summary>
        /// Backing fields for the five properties below, written by their setters or copied
        /// directly by Clone.
        /// </summary>
        private double effectiveTensileStrength;
        private double reductionArea;
        private double doorlatendheidDebiet;
        private double doorlatendheidVerval;
        private double o90;

        #endregion

        /// <summary>
        /// Effective tensile strength
        /// </summary>
        [UnitAttribute(UnitType.Moment)]
        [Minimum(0)]
        [Maximum(1000000)]
        [PropertyOrder(2, 1)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        public double EffectiveTensileStrength
        {
            get
            {
                return effectiveTensileStrength;
            }
            set
            {
                // The field goes in as an out argument, so the helper performs the write itself,
                // and the lambda tells it which property changed; the other four setters follow
                // the same pattern.
                DataEventPublisherHelper.SetAndNotify2(this, out effectiveTensileStrength, value, x => x.EffectiveTensileStrength);
            }
        }

        /// <summary>
        /// ReductionArea property
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(0)]
        [Maximum(1000)]
        [PropertyOrder(2, 2)]
        [Format("F3")]
        [Mechanism(Mechanism.Stability)]
        public double ReductionArea
        {
            get
            {
                return reductionArea;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out reductionArea, value, x => x.ReductionArea);
            }
        }

        /// <summary>
        /// Discharge permeability
        /// </summary>
        [UnitAttribute(UnitType.Velocity)]
        [Minimum(0)]
        [Maximum(1000000000)]
        [LabelAttribute("DoorlatendheidDebiet")]
        [Description("DoorlatendheidDebiet")]
        [Format("F3")]
        [Category("Doorlatendheid")]
        [ClearableAttribute]
        [Mechanism(Mechanism.BlockRevetment)]
        public double DoorlatendheidDebiet
        {
            get
            {
                return doorlatendheidDebiet;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out doorlatendheidDebiet, value, x => x.DoorlatendheidDebiet);
            }
        }

        /// <summary>
        /// Pressure permeability
        /// </summary>
        [UnitAttribute(UnitType.Permeability)]
        [Minimum(0)]
        [Maximum(1000000000)]
        [LabelAttribute("DoorlatendheidVerval")]
        [Description("DoorlatendheidVerval")]
        [Format("F3")]
        [Category("Doorlatendheid")]
        [ClearableAttribute]
        [Mechanism(Mechanism.BlockRevetment)]
        public double DoorlatendheidVerval
        {
            get
            {
                return doorlatendheidVerval;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out doorlatendheidVerval, value, x => x.DoorlatendheidVerval);
            }
        }

        /// <summary>
        /// O90
        /// </summary>
        [UnitAttribute(UnitType.Length)]
        [Minimum(0)]
        [Maximum(1000000000)]
        [LabelAttribute("O90")]
        [Description("O90")]
        [Format("F3")]
        [Category("GeoTextile")]
        [ClearableAttribute]
        [Mechanism(Mechanism.BlockRevetment)]
        public double O90
        {
            get
            {
                return o90;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out o90, value, x => x.O90);
            }
        }

        /// <summary>
        /// Clone the geotextile
        /// </summary>
        public object Clone()
        {
            // The initializer writes name, description and the five backing fields directly, so no
            // setter or helper call runs for them; only StartPoint and EndPoint go through their
            // properties. Both points are cloned, so moving a point of the copy leaves the
            // original in place, and both must be non-null because Clone is called on them.
            var newGeotextileObject = new Geotextile
                                          {
                                              name = name,
                                              description = description,
                                              StartPoint = (GeometryPoint) StartPoint.Clone(),
                                              EndPoint = (GeometryPoint) EndPoint.Clone(),
                                              effectiveTensileStrength = effectiveTensileStrength,
                                              reductionArea = reductionArea,
                                              doorlatendheidDebiet = doorlatendheidDebiet,
                                              doorlatendheidVerval = doorlatendheidVerval,
                                              o90 = o90,
                                          };

            // Returned as object to fit ICloneable, so callers need a cast back to Geotextile.
            return newGeotextileObject;
        }
    }
}
