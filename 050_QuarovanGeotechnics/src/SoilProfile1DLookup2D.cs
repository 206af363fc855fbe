using System.Linq.Expressions;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// A Soil profile 1D look up that links to a Soil profile 2D at the specified location
    /// </summary>
    [TrackChanges]
    public class SoilProfile1DLookup2D : IVisibleEnabled

    {
        /// <summary>
        /// Holds the derived 1D column and the 2D section it came from, plus the horizontal
        /// position where the column was taken.
        /// </summary>
        private SoilProfile1D soilProfile1D; 
        private SoilProfile2D soilProfile2D;
        private double xlocal;

        /// <summary>
        /// The soilprofile1D instance
        /// </summary>
        public SoilProfile1D SoilProfile1D
        {
            get { return soilProfile1D; }
            set { this.SetAndNotify(ref soilProfile1D, value, sp => sp.SoilProfile1D); }
        }
        /// <summary>
        /// The name of the soil profile 1D
        /// Used by dike soil geometry 2D out/input
        /// </summary>
        public string SoilProfile1DName
        {
            get
            {
                // Throws when no 1D profile is set, unlike Name, which returns an empty string in
                // that case.
                return soilProfile1D.Name;
            }
        }

        /// <summary>
        /// The soil profile 2D from which the 1D soil profile was derived
        /// </summary>
        public SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set { this.SetAndNotify(ref  soilProfile2D,value, cl=> cl.SoilProfile2D); }
        }
        /// <summary>
        /// The name of the soil profile 2D from which the 1D was derived
        /// Used by dike soil geometry 2D out/input
        /// </summary>
        public string SoilProfile2DName
        {
            get
            {
                // Throws when no 2D profile is set; nothing here guards against a missing source
                // section.
                return soilProfile2D.Name;
            }
        }
        /// <summary>
        /// The lateral position of the soil profile
        /// </summary>
        public double Xlocal
        {
            get
            { 
                return xlocal;
            }
            set { this.SetAndNotify(ref xlocal, value, cl => cl.Xlocal); }
        }


        public string Name
        {
            get 
            {
                // Empty name rather than an exception, so lists and grids can show a lookup whose
                // column is not yet assigned.
                if (soilProfile1D == null)
                {
                    return "";
                }
                return soilProfile1D.Name;
            }
        }
        [XmlIgnore]
        public double Top
        {
            get
            {
                // Zero stands in for an unassigned column; callers cannot tell it apart from a
                // real level of zero.
                if (soilProfile1D == null)
                {
                    return 0;
                }
                return soilProfile1D.TopLevel;
            }
        }
        [XmlIgnore]
        public double Bottom
        {
            get
            {
                if (soilProfile1D == null)
                {
                    return 0;
                }
                return soilProfile1D.BottomLevel;
            }
        }

        public bool IsVisible(string property)
        {
            return true;
        }
        /// <summary>
        /// Enables and disables properties in the property grid
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public bool IsEnabled(string property)
        {
            // Both name properties are read-only projections of the linked profiles, so they are
            // shown but never editable.
            if (property == this.GetMemberName(cl => cl.SoilProfile1DName) || property == this.GetMemberName(cl => cl.SoilProfile2DName))
            {
                return false;
            }
            return true;
        }
        public override string ToString()
        {
            // Returns an empty string when no 1D profile is set, like Name.
            return Name;
        }
    }
}
