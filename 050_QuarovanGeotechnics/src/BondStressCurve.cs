using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="BondStressCurve"/> defines a curve of bond stress on a certain geometry.
    /// To calculate a value for a given distance, interpolation is needed between the given points.
    /// </summary>
    [Serializable]
    [TrackChanges]
    [Impact(Impact.Medium)]
    public class BondStressCurve : IName, IAreEqual
    {
        /// <summary>
        /// The list instance is fixed for the life of the curve; callers edit it in place rather
        /// than replacing it.
        /// </summary>
        private readonly List<BondStress> bondStresses = new List<BondStress>();
        private string description;
        private string name;

        /// <summary>
        /// Creates a new instance of <see cref="BondStressCurve"/> with default values.
        /// </summary>
        public BondStressCurve()
        {
            name = String.Empty;
            description = String.Empty;
        }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [PropertyOrder(1)]
        [Label("Description")]
        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this,out description , value, bsc => bsc.Description);
            }
        }

        

        /// <summary>
        /// Gets the list of <see cref="BondStress"/>s
        /// </summary>
        [Category("BondStressCategory")]
        [Description("BondStressCaption")]
        [Browsable(false)]
        [Label("Bond Stress values")]
        public List<BondStress> BondStresses
        {
            get
            {
                return bondStresses;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [PropertyOrder(0)]
        [Label("Name")]
        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify(this,out name , value, bsc => bsc.Name);
            }
        }

        #region Methods

        /// <summary>
        /// Adds a <see cref="BondStress"/> to this <see cref="BondStressCurve"/> at a given index.
        /// </summary>
        /// <param name="bondStress">Bond stress to add, cannot be <c>null</c>.</param>
        /// <param name="index">Index to add bond stress on; if negative bond stress will be added to end of list</param>
        /// <see cref="BondStressCurve.BondStresses"/>
        /// <see cref="BondStressCurve.RemoveBondStress(int,int)"/>
        public void AddBondStress(BondStress bondStress, int index)
        {
            // Notifications are raised under the BondStresses property name so listeners treat
            // every insert or removal as a change of that list.
            var name = StaticReflection.GetMemberName<BondStressCurve>(this, bsc => bsc.BondStresses);
            DataEventPublisher.BeforeChange(this, name);
            // Any negative index appends; an index above Count throws ArgumentOutOfRangeException
            // from List.Insert after BeforeChange has already fired.
            if (index < 0)
            {
               BondStresses.Add(bondStress);
            }
            else
            {
                BondStresses.Insert(index,bondStress);
            }
            DataEventPublisher.AfterChange(this, name);
        }

        /// <summary>
        /// Removes bond stress(es) from this <see cref="BondStressCurve"/> at a given index.
        /// </summary>
        /// <param name="index">Index to remove last added bond stress from.</param>
        /// <param name="count">Amount of stresses to remove</param>
        /// <see cref="BondStressCurve.AddBondStress(BondStress,int)"/>
        public void RemoveBondStress(int index, int count)
        {
            var name = StaticReflection.GetMemberName<BondStressCurve>(this, bsc => bsc.BondStresses);
            DataEventPublisher.BeforeChange(this, name);
            // RemoveRange throws when index or count is negative or the range runs past the end;
            // count 0 still raises both events.
            BondStresses.RemoveRange(index, count);
            DataEventPublisher.AfterChange(this, name);
        }
        #endregion

        /// <inheritdoc />
        /// <summary>
        /// Returns the <see cref="BondStressCurve" /> presented as <see cref="String" />.
        /// </summary>
        /// <returns>
        /// <see cref="String" /> represenation of <see cref="BondStressCurve" />
        /// </returns>
        public override String ToString()
        {
            return name;
        }


        /// <summary>
        /// Same curve means same name and description (ordinal, null-aware comparison) and pairwise
        /// almost-equal bond stresses in the same order.
        /// </summary>
        public bool HasSomeValuesEqualToValuesOf(object other)
        {
            var otherBondStressCurve = (BondStressCurve) other;
            bool nameEquals = String.Equals(name, otherBondStressCurve.name);
            bool descriptionEquals = String.Equals(description, otherBondStressCurve.description);
            bool bondStressesEquals = EqualBondStresses(bondStresses, otherBondStressCurve.bondStresses);
            return nameEquals && descriptionEquals && bondStressesEquals;
        }

        /// <summary>
        /// Lists of different length are unequal; two empty lists are equal. The loop stops at the
        /// first pair that differs.
        /// </summary>
        private static bool EqualBondStresses(IList<BondStress> list1, IList<BondStress> list2)
        {
            if(list1.Count != list2.Count)
            {
                return false;
            }
            var counter = -1;
            var equal = true;
            while (++counter < list1.Count && equal != false)
            {
                equal = list1[counter].HasSomeValuesEqualToValuesOf(list2[counter]);
            }
            return equal;
        }
    }
}
