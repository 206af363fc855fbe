/*
 * Stores seven parameters of a model factor, six numbers and one flag, each behind its own
 * property. Each getter returns a private field, and each setter hands that field, the new value
 * and a lambda naming the property to DataEventPublisherHelper.SetAndNotify2. The fields share no
 * state and the setters need no call order, so each property can be set on its own. Defaults come
 * from the field initializers, since the class declares no constructor. The attributes on the
 * numeric properties declare their unit, bounds, display order and three-decimal format.
 */
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Definition of a model factor for certain soil type.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.ModelFactor")]
    public class ModelFactor
    {
        /// <summary>
        /// These initial values each sit inside the bounds their property declares: LimitValue 1.0
        /// within 0 to 10, SectionalLength 100.0 within 0 to 10000, StandardDeviation 0.08 within 0
        /// to 10, and VarEdgeContribution 0.25 within 0 to 1000. latStressRatio and reference start
        /// at 0.
        /// </summary>
        private double limitValue = 1.0;
        private bool isEndSecionUsed;
        private double sectionalLength = 100.0;
        private double standardDeviation = 0.08;
        private double latStressRatio;
        private double varEdgeContribution = 0.25;
        private double reference;

        /// <summary>
        /// Limit value.
        /// </summary>
        [Unit(UnitType.None)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(10, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(1)]
        [Label("LimitValueCaption")]
        [Description("LimitValueDescription")]
        [Format("F3")]
        public double LimitValue
        {
            get { return limitValue; }
            set
            {
                // Because the field is passed as out, the helper must assign it before returning
                // normally, and the setter never writes limitValue itself. The same pattern
                // repeats in every setter below.
                DataEventPublisherHelper.SetAndNotify2(this, out limitValue, value, mf => mf.LimitValue, true, true);
            }
        }


        /// <summary>
        /// Standard deviation. 
        /// </summary>
        /// <value>
        /// The standard deviation.
        /// </value>
        [Unit(UnitType.None)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(10, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(2)]
        [Label("StandardDeviationCaption")]
        [Description("StandardDeviationDescription")]
        [Format("F3")]
        public double StandardDeviation
        {
            get { return standardDeviation; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out standardDeviation, value,
                                                       mf => mf.StandardDeviation, true, true);
            }
        }

        /// <summary>
        /// Reference. 
        /// </summary>
        /// <value>
        /// The reference.
        /// </value>
        [Unit(UnitType.None)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(50, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(3)]
        [Label("ReferenceCaption")]
        [Description("ReferenceDescription")]
        [Format("F3")]
        public double Reference
        {
            get { return reference; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out reference, value,
                                                       mf => mf.Reference, true, true);
            }
        }

        /// <summary>
        /// Sectional length (m). 
        /// </summary>
        /// <value>
        /// The sectional length (m).
        /// </value>
        [Unit(UnitType.Length)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(10000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(4)]
        [Label("SectionalLengthCaption")]
        [Description("SectionalLengthDescription")]
        [Format("F3")]
        public double SectionalLength
        {
            // SectionalLength is the only property declared with UnitType.Length; the other
            // numeric properties declare UnitType.None.
            get { return sectionalLength; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out sectionalLength, value,
                                                       mf => mf.SectionalLength, true, true);
            }
        }


        /// <summary>
        /// Lateral stress ratio (K0).
        /// </summary>
        [Unit(UnitType.None)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(5)]
        [Label("LatStressRatioCaption")]
        [Description("LatStressRatioDescription")]
        [Format("F3")]
        public double LatStressRatio
        {
            get { return latStressRatio; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out latStressRatio, value,
                                                       mf => mf.LatStressRatio, true, true);
            }
        }

        /// <summary>
        /// Variance of edge contribution. 
        /// </summary>
        /// <value>
        /// The variance of edge contribution.
        /// </value>
        [Unit(UnitType.None)]
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(1000, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(6)]
        [Label("VarEdgeContributionCaption")]
        [Description("VarEdgeContributionDescription")]
        [Format("F3")]
        public double VarEdgeContribution
        {
            get { return varEdgeContribution; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out varEdgeContribution, value,
                                                       mf => mf.VarEdgeContribution, true, true);
            }
        }


        /// <summary>
        /// Indicates whether the 'end section' is used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is end secion used; otherwise, <c>false</c>.
        /// </value>
        public bool IsEndSecionUsed
        {
            // Unlike the numeric properties, this flag carries no unit, bound, order or format
            // attribute. Its field has no initializer, so it starts false.
            get { return isEndSecionUsed; }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out isEndSecionUsed, value,
                                                       mf => mf.IsEndSecionUsed, true, true);
            }
        }
    }
}
