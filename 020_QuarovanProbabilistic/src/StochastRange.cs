/*
 * Holds one bin of a table distribution: lower and upper bounds with an unnormalized amount, plus
 * the normalized and cumulative shares that TableDistribution.Normalize writes back. The editable
 * properties announce changes through DataEventPublisher and call SetDirty on the owning Stochast,
 * if one is set. The derived shares are plain fields with no notification. Instances compare by
 * lower bound.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Probabilistic
{
    /// <summary>
    /// Data structure to store the amount of values matching a criterion. This criterion is typically
    /// that the value needs to be in a certain range
    /// </summary>
    public class StochastRange : IComparable<StochastRange>
    {
        private double amount;
        private double cumulativeNormalizedAmount;
        private double lowerBound;
        private double normalizedAmount;
        private Stochast stochast;
        /// <summary>
        /// A default range spans [0, 1] with amount 0.
        /// </summary>
        private double upperBound = 1.0;

        public StochastRange() {}

        /// <summary>
        /// Sets the fields directly, so no change events are raised and no Stochast is marked
        /// dirty.
        /// </summary>
        public StochastRange(double lowerBound, double upperBound, double amount)
        {
            this.lowerBound = lowerBound;
            this.upperBound = upperBound;
            this.amount = amount;   
        }

        [PropertyOrder(1, 1)]
        [Format("G5")]
        [MaximumAttribute("UpperBound", true, 1e-06)]
        public double LowerBound
        {
            get { return lowerBound; }
            // The value is stored and the Stochast marked dirty between BeforeChange and
            // AfterChange, so AfterChange listeners see the new bound. UpperBound and Amount
            // follow the same order.
            set
            {
                DataEventPublisher.BeforeChange(this, "LowerBound");
                lowerBound = value;
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, "LowerBound");
            }
        }

        [PropertyOrder(1, 2)]
        [Format("G5")]
        [MinimumAttribute("LowerBound", true, 1e-06)]
        public double UpperBound
        {
            get { return upperBound; }
            set
            {
                DataEventPublisher.BeforeChange(this, "UpperBound");
                upperBound = value;
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, "UpperBound");
            }
        }

        [PropertyOrder(1, 3)]
        [Format("G5")]
        [Minimum(0.0, true, 1e-06)]
        public double Amount
        {
            get { return amount; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Amount");
                amount = value;
                SetDistributionDirty();
                DataEventPublisher.AfterChange(this, "Amount");
            }
        }

        /// <summary>
        /// Normalized amount. Needed by table distribution to calculate undivided probability
        /// </summary>
        [Browsable(false)]
        [ReadOnly(true)]
        public double NormalizedAmount { get { return normalizedAmount; } set { normalizedAmount = value; } }

        [Browsable(false)]
        [ReadOnly(true)]
        public double CumulativeNormalizedAmount { get { return cumulativeNormalizedAmount; } set { cumulativeNormalizedAmount = value; } }

        /// <summary>
        /// Not serialized to XML, so a deserialized range has no Stochast, and its setters mark
        /// nothing dirty until one is assigned.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Stochast Stochast { get { return stochast; } set { stochast = value; } }

        public override string ToString()
        {
            // Each value uses three significant digits, e.g. 0.12345, 1 and 7 give "0.123 - 1 :
            // 7".
            return string.Format("{0:G3} - {1:G3} : {2:G3}", LowerBound, UpperBound, Amount);
        }

        #region IComparable<StochastRange> Members

        /// <summary>
        /// Only LowerBound is compared, so ranges with equal lower bounds rank as equal whatever
        /// their upper bounds. A null other throws NullReferenceException.
        /// </summary>
        public int CompareTo(StochastRange other)
        {
            return LowerBound.CompareTo(other.LowerBound);
        }

        #endregion

        private void SetDistributionDirty()
        {
            if (Stochast != null)
            {
                Stochast.SetDirty();
            }
        }
    }
}
