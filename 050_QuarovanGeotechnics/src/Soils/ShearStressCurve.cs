/*
 * Keeps an ordered list of ShearStress points. Each insertion or removal made through
 * AddShearStress or RemoveShearStress is reported with BeforeChange and AfterChange under the name
 * ShearStresses; edits made directly on the list raise none.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The ShearStress curve
    /// </summary>
    [Serializable]
    [Impact(Standard.Impact.Computation)]
    [XmlOldName("Quarovan.Geotechnics.ShearStressCurve")]
    public class ShearStressCurve
    {
        public ShearStressCurve()
        {
            ShearStresses = new System.Collections.Generic.List<ShearStress>();
        }

        /// <summary>
        /// Gets the Shear Stress values (list of <see cref="ShearStress"/> definitions).
        /// </summary>
        [Label("Shear Stress values")]
        [Description("ShearStressCaption")]
        [Category("ShearStressCategory")]
        [Browsable(false)]
        public System.Collections.Generic.List<ShearStress> ShearStresses { get; }
        
        /// <summary>
        /// The default index of -1 appends, as does any negative index. An index from 0 to Count
        /// inserts at that position and shifts later points back by one.
        /// </summary>
        public void AddShearStress(ShearStress shearStress, int index = -1)
        {
            DataEventPublisher.BeforeChange(this, "ShearStresses");
            if (index < 0) // add to end
            {
                ShearStresses.Add(shearStress);
            }
            else // insert at position
            {
                ShearStresses.Insert(index, shearStress);
            }
            DataEventPublisher.AfterChange(this, "ShearStresses");
        }

        public void RemoveShearStress(int index, int count)
        {
            DataEventPublisher.BeforeChange(this, "ShearStresses");
            // RemoveRange throws when index or count is negative or the range runs past the end.
            // For example, index 2 and count 1 on three points removes only the last one.
            ShearStresses.RemoveRange(index, count);
            DataEventPublisher.AfterChange(this, "ShearStresses");
        }
    }
}
