using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// <see cref="ShearStressCurve"/> defines a curve of shear stresses on a certain geometry.
    /// To calculate a value for a given distance, interpolation is needed between the given points.
    /// </summary>
    [Serializable]
    [Impact(Impact.Medium)]
    public class ShearStressCurve
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so references to ShearStresses stay
        /// valid.
        /// </summary>
        private readonly List<ShearStress> shearStresses;

        /// <summary>
        /// Creates a new instance of <see cref="ShearStressCurve"/> with default values.
        /// </summary>
        public ShearStressCurve()
        {
            shearStresses = new List<ShearStress>();
        }
        
        /// <summary>
        /// Gets the shear stresses in a list.
        /// </summary>
        [Category("ShearStressCategory")]
        [Description("ShearStressCaption")]
        [Browsable(false)]
        [Label("Shear Stress values")]
        public List<ShearStress> ShearStresses
        {
            get
            {
                return shearStresses;
            }
        }

        #region Methods

        /// <summary>
        /// Adds a shear stress to this <see cref="ShearStressCurve"/> at a given index.
        /// </summary>
        /// <param name="shearStress">Shear stress to add, cannot be <c>null</c>.</param>
        /// <param name="index">Index to add shear stress on; if negative shear stress will be added to end of list</param>
        /// <see cref="ShearStressCurve.ShearStresses"/>
        /// <see cref="ShearStressCurve.RemoveShearStress(int,int)"/>
        public void AddShearStress(ShearStress shearStress, int index = -1)
        {
            DataEventPublisher.BeforeChange(this, "ShearStresses");
            // Negative index (the default) appends; an index above Count throws after BeforeChange
            // has already fired.
            if (index < 0)
            {
                ShearStresses.Add(shearStress);
            }
            else
            {
                ShearStresses.Insert(index, shearStress);
            }
            DataEventPublisher.AfterChange(this, "ShearStresses");
        }

        /// <summary>
        /// Removes shear stress(es) from this <see cref="ShearStressCurve"/> at a given index.
        /// </summary>
        /// <param name="index">Index to remove last added shear stress from.</param>
        /// <param name="count">Amount of stresses to remove</param>
        /// <see cref="ShearStressCurve.AddShearStress(ShearStress,int)"/>
        public void RemoveShearStress(int index, int count)
        {
            DataEventPublisher.BeforeChange(this, "ShearStresses");
            // RemoveRange throws on a negative or out-of-range span, and in that case AfterChange
            // is never raised.
            ShearStresses.RemoveRange(index, count);
            DataEventPublisher.AfterChange(this, "ShearStresses");
        }

        #endregion
    }
}
