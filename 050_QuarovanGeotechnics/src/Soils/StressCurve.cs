using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A StressCurve is a collection of sigmaTau's.
    /// </summary>
    [Serializable]
    [TrackChanges]
    [Impact(Impact.Descriptive)]
    [XmlOldName("Quarovan.Geotechnics.StressCurve")]
    public class StressCurve : IName, IAreEqual
    {
        private string description = "";
        private string name = "";

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        [PropertyOrder(1)]
        [Label("Description")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Description");
                description = value;
                DataEventPublisher.AfterChange(this, "Description");
            }
        }

        /// <summary>
        /// Gets the sigma tau's.
        /// </summary>
        /// <value>
        /// The sigma tau's.
        /// </value>
        [Label("Sigma Tau values")]
        [Category("StressCategory")]
        [Browsable(false)]
        public List<SigmaTau> SigmaTaus { get; } = new List<SigmaTau>();
        private int numberOfTest;

        /// <summary>
        /// Gets or sets the test number.
        /// </summary>
        [Minimum(0)]
        [Maximum(int.MaxValue)]
        [PropertyOrder(5)]
        [Label("Number of tests")]
        [Category("StressCategory")]
        public int NumberOfTest
        {
            get
            {
                return numberOfTest;
            }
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
            get
            {
                return name;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Name");
                name = value;
                DataEventPublisher.AfterChange(this, "Name");
            }
        }

        /// <summary>
        /// Add a Sigma Tau (sigma, tau) value.
        /// </summary>
        /// <param name="sigmatau">Sigma Tau to add</param>
        /// <param name="aIndex">Index where to insert</param>
        public void AddSigmaTau(SigmaTau sigmatau, int aIndex)
        {
            DataEventPublisher.BeforeChange(this, "SigmaTaus");
            // Any negative index appends at the end. Otherwise Insert throws when the index is
            // larger than Count.
            if (aIndex < 0)
            {
                SigmaTaus.Add(sigmatau);
            }
            else
            {
                SigmaTaus.Insert(aIndex, sigmatau);
            }
            DataEventPublisher.AfterChange(this, "SigmaTaus");
        }

        /// <summary>
        /// Removes a Sigma Tau (sigma, tau) value.
        /// </summary>
        /// <param name="aIndex">Index to start removing</param>
        /// <param name="aCount">Number of elements to remove</param>
        public void RemoveSigmaTau(int aIndex, int aCount)
        {
            DataEventPublisher.BeforeChange(this, "SigmaTaus");
            // RemoveRange throws for a negative index or count, or when the range runs past the
            // end. BeforeChange has then already fired without a matching AfterChange.
            SigmaTaus.RemoveRange(aIndex, aCount);
            DataEventPublisher.AfterChange(this, "SigmaTaus");
        }

        /// <summary>
        /// Gets the name of this <see cref="StressCurve"/>.
        /// </summary>
        /// <returns>Name of this <see cref="StressCurve"/>.</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        ///  Checks if object fields and <paramref name="other"/> field value are equal.
        /// </summary>
        /// <param name="other"> Object to be compared with </param>
        /// <returns> True if fields with equal values, False otherwise </returns>
        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            // The cast throws when other is not a StressCurve, and a null other makes the field
            // access below throw.
            var stressCurve = (StressCurve) other;

            bool equalName = string.Equals(name, stressCurve.name);
            bool equalDescription = string.Equals(description, stressCurve.description);
            bool equalNumberOfTest = numberOfTest == stressCurve.numberOfTest;
            // The points are compared in order, so the same values in a different order count as
            // unequal.
            bool equalSigmaTaus = EqualSigmaTaus(SigmaTaus, stressCurve.SigmaTaus);

            return equalName && equalDescription && equalNumberOfTest && equalSigmaTaus;
        }


        private static bool EqualSigmaTaus(IList<SigmaTau> list1, IList<SigmaTau> list2)
        {
            // A different count ends the check at once, before any point is compared.
            if (list1.Count != list2.Count)
            {
                return false;
            }

            var index = -1;
            var equal = true;
            // The loop stops at the first pair that differs. Two empty lists are equal.
            while (++index < list1.Count && equal)
            {
                equal = list1[index].HasSomeValuesEqualToValuesOf(list2[index]);
            }

            return equal;
        }
    }
}
