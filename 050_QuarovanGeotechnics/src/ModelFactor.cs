/*
 * Holds the tunable parameters of a model factor, each starting from a default, and publishes
 * every change so that listeners stay in step. Every property reads its own backing field and
 * writes through DataEventPublisherHelper.SetAndNotify2, which assigns the field by out and
 * identifies the changed property with a lambda. The attributes on the numeric properties carry
 * unit, range, display order, caption key, description key and number format for presentation.
 */
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics
{
    public class ModelFactor
    {
        /// <summary>
        /// The initial values are the defaults a new instance starts with: LimitValue 1.0,
        /// SectionalLength 100.0 m, StandardDeviation 0.08 and VarEdgeContribution 0.25, while
        /// LatStressRatio, Reference and the flag start at 0 or false.
        /// </summary>
        private bool isEndSecionUsed;
        private double latStressRatio;
        private double limitValue = 1.0;
        private double reference;
        private double sectionalLength = 100.0;
        private double standardDeviation = 0.08;
        private double varEdgeContribution = 0.25;

        /// <summary>
        /// Minimum and Maximum only declare the allowed range here; the setter passes the value to
        /// the helper unchanged, so the helper or any consumer reading the attributes decides what
        /// out-of-range input does.
        /// </summary>
        [Unit(UnitType.Dimensionless)]
        [Minimum(0.0)]
        [Maximum(10.0)]
        [PropertyOrder(1)]
        [Label("LimitValueCaption")]
        [Description("LimitValueDescription")]
        [Format("F3")]
        public double LimitValue
        {
            get => limitValue;
            // Passing the field by out lets the helper both store the value and raise the
            // notification in one call, and the lambda gives it the property being changed; every
            // setter in the class repeats this pattern.
            set => DataEventPublisherHelper.SetAndNotify2(this, out limitValue, value, mf => mf.LimitValue, true, true);
        }

        [Unit(UnitType.Dimensionless)]
        [Minimum(0.0)]
        [Maximum(10.0)]
        [PropertyOrder(2)]
        [Label("StandardDeviationCaption")]
        [Description("StandardDeviationDescription")]
        [Format("F3")]
        public double StandardDeviation
        {
            get => standardDeviation;
            set => DataEventPublisherHelper.SetAndNotify2(this, out standardDeviation, value, mf => mf.StandardDeviation, true, true);
        }

        [Unit(UnitType.Dimensionless)]
        [Minimum(0.0)]
        [Maximum(50.0)]
        [PropertyOrder(3)]
        [Label("ReferenceCaption")]
        [Description("ReferenceDescription")]
        [Format("F3")]
        public double Reference
        {
            get => reference;
            set => DataEventPublisherHelper.SetAndNotify2(this, out reference, value, mf => mf.Reference, true, true);
        }

        /// <summary>
        /// SectionalLength is the only property measured in metres; the other numeric properties
        /// are dimensionless.
        /// </summary>
        [Unit(UnitType.M)]
        [Minimum(0.0)]
        [Maximum(10000.0)]
        [PropertyOrder(4)]
        [Label("SectionalLengthCaption")]
        [Description("SectionalLengthDescription")]
        [Format("F3")]
        public double SectionalLength
        {
            get => sectionalLength;
            set => DataEventPublisherHelper.SetAndNotify2(this, out sectionalLength, value, mf => mf.SectionalLength, true, true);
        }

        [Unit(UnitType.Dimensionless)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [PropertyOrder(5)]
        [Label("LatStressRatioCaption")]
        [Description("LatStressRatioDescription")]
        [Format("F3")]
        public double LatStressRatio
        {
            get => latStressRatio;
            set => DataEventPublisherHelper.SetAndNotify2(this, out latStressRatio, value, mf => mf.LatStressRatio, true, true);
        }

        [Unit(UnitType.Dimensionless)]
        [Minimum(0.0)]
        [Maximum(1000.0)]
        [PropertyOrder(6)]
        [Label("VarEdgeContributionCaption")]
        [Description("VarEdgeContributionDescription")]
        [Format("F3")]
        public double VarEdgeContribution
        {
            get => varEdgeContribution;
            set => DataEventPublisherHelper.SetAndNotify2(this, out varEdgeContribution, value, mf => mf.VarEdgeContribution, true, true);
        }

        /// <summary>
        /// Unlike the numeric properties, this flag has no unit, range, order or label attributes,
        /// yet it still publishes its changes through the same helper.
        /// </summary>
        public bool IsEndSecionUsed
        {
            get => isEndSecionUsed;
            set => DataEventPublisherHelper.SetAndNotify2(this, out isEndSecionUsed, value, mf => mf.IsEndSecionUsed, true, true);
        }
    }
}
