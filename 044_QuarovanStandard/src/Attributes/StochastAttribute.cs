/*
 * Carries a set of flags and two property names for other code to read from a marked member;
 * nothing here acts on them, and each starts as false or an empty string.
 */
using System;

namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// No AttributeUsage is declared, so the attribute takes the default usage: any target, once
    /// per member, inherited by overriding members, and the class itself is open to subclassing.
    /// </summary>
    public class StochastAttribute : Attribute
    {
        /// <summary>
        /// The string settings start empty rather than null, so readers can test them without a
        /// null check.
        /// </summary>
        private string associatedProperty=string.Empty;
        private string meanProperty = string.Empty;
        private bool autoAssociatedProperty = false;
        private bool errorDisabled = false;
        private bool errorOnly=false;
        private bool hasDesign = false;
        private bool meanDisabled=false;
        
        public StochastAttribute()
        {
        }

        public bool ErrorOnly
        {
            get { return errorOnly;}
            set { errorOnly = value; }
        }
        
        public bool HasDesign
        {
            get { return hasDesign; }
            set { hasDesign = value; }
        }
        
        public bool MeanDisabled
        {
            get { return meanDisabled; }
            set
            {
                meanDisabled = value;
            }
        }
        
        public bool ErrorDisabled
        {
            get { return errorDisabled; }
            set
            {
                errorDisabled = value;
            }
        }
        
        public string AssociatedProperty
        {
            get { return associatedProperty; }
            set
            {
                associatedProperty = value;
            }
        }
        
        public bool AutoAssociatedProperty
        {
            get { return autoAssociatedProperty; }
            set
            {
                autoAssociatedProperty = value;
            }
        }
        
        public string MeanProperty
        {
            get { return meanProperty; }
            set { meanProperty = value; }
        }
    }
}
