/*
 * Holds a named, described, ordered list of BondStress entries and raises change notifications
 * when the name, the description or the list changes through the class's own members.
 * AddBondStress and RemoveBondStress bracket each list edit between
 * DataEventPublisher.BeforeChange and AfterChange; edits made directly on BondStresses raise no
 * notifications. HasSomeValuesEqualToValuesOf compares two curves by name and description, then
 * entry by entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The Bond Stress curve
    /// </summary>
    [Serializable]
    [TrackChanges]
    [Impact(Standard.Impact.Computation)]
    [XmlOldName("Quarovan.Geotechnics.BondStressCurve")]
    public class BondStressCurve : IName, IAreEqual
    {
        #region IName Members

        private string description;
        private string name;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BondStressCurve"/> class.
        /// </summary>
        public BondStressCurve()
        {
            // Starting both strings empty makes ToString return an empty string rather than null
            // for a new curve.
            name = string.Empty;
            description = string.Empty;
        }

        /// <summary>
        /// Gets the Bond Stress values (list of <see cref="BondStress"/> definitions).
        /// </summary>
        [Label("Bond Stress values")]
        [Description("BondStressCaption")]
        [Category("BondStressCategory")]
        [Browsable(false)]
        public List<BondStress> BondStresses { get; } = new List<BondStress>();
        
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
                DataEventPublisherHelper.SetAndNotify2(this, out description, value, bsc => bsc.Description, true, true);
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
                DataEventPublisherHelper.SetAndNotify2(this, out name, value, bsc => bsc.Name, true, true);
            }
        }

        /// <summary>
        /// Adds the bond stress.
        /// </summary>
        public void AddBondStress(BondStress bondStress, int index)
        {
            // The member name passed to both notifications comes from a lambda over BondStresses
            // rather than from a string literal.
            string bondStressesMemberName = StaticReflection.GetMemberName(this,
                                                                           bsc => bsc.BondStresses);
            DataEventPublisher.BeforeChange(this, bondStressesMemberName);
            // Any negative index appends. Otherwise the entry goes in at that position: index 1 in
            // a list of three puts it second and shifts the old second and third entries back one.
            // An index equal to Count also appends, and a larger one makes Insert throw.
            if (index < 0) // add to end
            {
                BondStresses.Add(bondStress);
            }
            else // insert at position
            {
                BondStresses.Insert(index, bondStress);
            }
            DataEventPublisher.AfterChange(this, bondStressesMemberName);
        }

        /// <summary>
        /// Removes the bond stress.
        /// </summary>
        public void RemoveBondStress(int index, int count)
        {
            string bondStressesMemberName = StaticReflection.GetMemberName(this,
                                                                           bsc => bsc.BondStresses);
            DataEventPublisher.BeforeChange(this, bondStressesMemberName);
            // Removes count entries starting at index. For example, index 1 and count 2 on four
            // entries leaves the old first and last entries. A count of 0 removes nothing, but
            // both notifications are still raised.
            BondStresses.RemoveRange(index, count);
            DataEventPublisher.AfterChange(this, bondStressesMemberName);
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
            // The cast throws InvalidCastException when other is not a BondStressCurve, and a null
            // other fails when its name is read.
            BondStressCurve bondStressOther = (BondStressCurve)other;

            bool nameSame = string.Equals(name, bondStressOther.name);
            bool descriptionSame = string.Equals(description, bondStressOther.description);
            bool bondStressesSame = EqualBondStresses(this.BondStresses, bondStressOther.BondStresses);

            return nameSame && descriptionSame && bondStressesSame;
        }

        private static bool EqualBondStresses(IList<BondStress> list1, IList<BondStress> list2)
        {
            // Lists of different lengths are unequal at once. Otherwise entries are compared
            // pairwise in order, stopping at the first mismatch, so two empty lists compare equal.
            if (list1.Count != list2.Count)
            {
                return false;
            }
            int i = -1;
            bool equal = true;
            while (++i < list1.Count && equal)
            {
                equal = list1[i].HasSomeValuesEqualToValuesOf(list2[i]);
            }
            return equal;
        }

        #endregion
    }
}
