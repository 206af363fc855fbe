/*
 * Holds one bin of a table distribution: a lower and an upper bound and an amount of weight
 * between them. Each setter raises BeforeChange and AfterChange events around the assignment. When
 * the range is attached to a Stochast, the setter also marks that stochast dirty. NormalizedAmount
 * and CumulativeNormalizedAmount are filled in from outside, by TableDistribution's normalization.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.Probabilistic.Distributions
{
    [XmlOldName("Quarovan.Probabilistic.StochastRange")]
    public class StochastRange : IComparable<StochastRange>
    {
        private double lowerBound;
        /// <summary>
        /// A range made by the parameterless constructor covers 0 to 1 with amount 0.
        /// </summary>
        private double upperBound = 1;
        private double amount;

        public StochastRange() { }

        public StochastRange(double lowerBound, double upperBound, double amount)
        {
            this.lowerBound = lowerBound;
            this.upperBound = upperBound;
            this.amount = amount;
        }

        [Maximum("UpperBound", true)]
        [Format("G5")]
        [PropertyOrder(1, 1)]
        public double LowerBound
        {
            get => lowerBound;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(LowerBound));
                lowerBound = value;
                // Dirtying happens between the two events, so AfterChange listeners see the
                // stochast already marked.
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, nameof(LowerBound));
            }
        }

        [Minimum("LowerBound", true)]
        [Format("G5")]
        [PropertyOrder(1, 2)]
        public double UpperBound
        {
            get => upperBound;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(UpperBound));
                upperBound = value;
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, nameof(UpperBound));
            }
        }

        [Minimum(0d, true, 1e-06)]
        [Format("G5")]
        [PropertyOrder(1, 3)]
        public double Amount
        {
            get => amount;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(Amount));
                amount = value;
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, nameof(Amount));
            }
        }

        [ReadOnly(true)]
        [Browsable(false)]
        public double NormalizedAmount { get; set; }

        [ReadOnly(true)]
        [Browsable(false)]
        public double CumulativeNormalizedAmount { get; set; }

        /// <summary>
        /// This property is not serialized, so after loading it stays null until set again, and
        /// edits made before that mark no stochast dirty.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Stochast Stochast { get; set; }

        public override string ToString()
        {
            return $"{LowerBound:G3} - {UpperBound:G3} : {Amount:G3}";
        }

        /// <summary>
        /// Orders by LowerBound only, which is what sorting in TableDistribution relies on. Ranges
        /// with equal lower bounds compare as equal.
        /// </summary>
        public int CompareTo(StochastRange other)
        {
            return LowerBound.CompareTo(other.LowerBound);
        }

        private void SetDistributionDirty()
        {
            if (Stochast != null)
            {
                Stochast.SetDirty();
            }
        }
    }
}
