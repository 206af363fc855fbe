/*
 * Holds a named, described list of SigmaSu entries together with a test count. It raises
 * BeforeChange and AfterChange notifications around every change made through its setters,
 * AddSigmaSu and RemoveSigmaSu. HasSomeValuesEqualToValuesOf compares name, description and count,
 * then hands the lists to EqualSigmaSus, which walks them pairwise using each SigmaSu's
 * tolerance-based comparison.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The Sigma / Su curve
    /// </summary>
    [Serializable]
    [TrackChanges]
    [Impact(Standard.Impact.Computation)]
    public class SigmaSuCurve : IName, IAreEqual
    {
        /// <summary>
        /// name and description start as empty strings, so ToString returns an empty string rather
        /// than null for a new curve; numberOfTest starts at 0.
        /// </summary>
        private int numberOfTest;
        private string description = "";
        private string name = "";

        /// <summary>
        /// Gets the Sigma Su values (list of <see cref="SigmaSu"/> definitions).
        /// </summary>
        [Label("Sigma Tau values")]
        [Category("StressCategory")]
        [Browsable(false)]
        public System.Collections.Generic.List<SigmaSu> SigmaSus { get; } = new System.Collections.Generic.List<SigmaSu>();


        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [PropertyOrder(1)]
        [Label("Description")]
        public string Description
        {
            get { return description; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Description");
                description = value;
                DataEventPublisher.AfterChange(this, "Description");
            }
        }

        /// <summary>
        /// The declared range runs from 0 up to int.MaxValue, which covers every non-negative int.
        /// The setter itself stores any value it is given, including a negative one.
        /// </summary>
        [Minimum(0, Inclusive = true, Delta = 1e-06)]
        [Maximum(int.MaxValue, Inclusive = true, Delta = 1e-06)]
        [PropertyOrder(5)]
        [Label("Number of tests")]
        [Category("StressCategory")]
        public int NumberOfTest
        {
            get { return numberOfTest; }
            set
            {
                DataEventPublisher.BeforeChange(this, "NumberOfTest");
                numberOfTest = value;
                DataEventPublisher.AfterChange(this, "NumberOfTest");
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [PropertyOrder(0)]
        [Label("Name")]
        public string Name
        {
            get { return name; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        public void AddSigmaSu(SigmaSu sigmatau, int aIndex)
        {
            DataEventPublisher.BeforeChange(this, "SigmaSus");
            // A negative aIndex appends. Otherwise the entry is inserted at position aIndex; for
            // example, aIndex 0 puts it first and shifts every existing entry back one.
            if (aIndex < 0) // add to end
            {
                SigmaSus.Add(sigmatau);
            }
            else // insert at position
            {
                SigmaSus.Insert(aIndex, sigmatau);
            }
            DataEventPublisher.AfterChange(this, "SigmaSus");
        }

        public void RemoveSigmaSu(int aIndex, int aCount)
        {
            DataEventPublisher.BeforeChange(this, "SigmaSus");
            // RemoveRange needs aIndex and aCount to stay within the list. For example, aIndex 0
            // and aCount 2 on three entries leaves only the old third entry.
            SigmaSus.RemoveRange(aIndex, aCount);
            DataEventPublisher.AfterChange(this, "SigmaSus");
        }

        #region object overrides
        public override string ToString()
        {
            return name;
        }
        #endregion

        #region IAreEqual Members

        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            var sigmaSuCurveOther = (SigmaSuCurve) other;

            // string.Equals compares ordinally and treats two nulls as equal, so a name set to
            // null matches only another null name.
            bool nameSame = string.Equals(name, sigmaSuCurveOther.name);
            bool descriptionSame = string.Equals(description, sigmaSuCurveOther.description);
            bool numberSame = numberOfTest == sigmaSuCurveOther.numberOfTest;
            bool sigmaSusSame = EqualSigmaSus(this.SigmaSus, sigmaSuCurveOther.SigmaSus);

            return nameSame && descriptionSame && numberSame && sigmaSusSame;
        }

        private static bool EqualSigmaSus(System.Collections.Generic.IList<SigmaSu> list1, System.Collections.Generic.IList<SigmaSu> list2)
        {
            if (list1.Count != list2.Count)
            {
                return false;
            }
            int i = -1;
            bool equal = true;
            // The loop stops at the first unequal pair. It returns true for two empty lists, or
            // for lists of equal length whose entries match in order.
            while (++i < list1.Count && equal)
            {
                equal = list1[i].HasSomeValuesEqualToValuesOf(list2[i]);
            }
            return equal;
        }

        #endregion
    }
}
