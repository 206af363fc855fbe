/*
 * Links a 1D soil profile to a 2D soil profile at a local x position, and exposes read-only name
 * and level values taken from the 1D profile. The three settable properties go through
 * SetAndNotify2 so that their changes are published. IsEnabled marks the two name properties as
 * not editable.
 */
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics.Soils
{
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.SoilProfile1DLookup2D")]
    public class SoilProfile1DLookup2D : IVisibleEnabled
    {
        private SoilProfile1D soilProfile1D;

        public SoilProfile1D SoilProfile1D
        {
            get { return soilProfile1D; }
            set { this.SetAndNotify2(out soilProfile1D, value, sp => sp.SoilProfile1D); }
        }

        public string SoilProfile1DName
        {
            // Unlike Name, this reads the profile directly, so the 1D profile must be set before
            // this property is read.
            get { return soilProfile1D.Name; }
        }

        private SoilProfile2D soilProfile2D;

        public SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set { this.SetAndNotify2(out soilProfile2D, value, cl => cl.SoilProfile2D); }
        }

        public string SoilProfile2DName
        {
            // The 2D profile must be set before this is read, because there is no null fallback
            // here.
            get { return soilProfile2D.Name; }
        }

        private double xlocal;

        public double Xlocal
        {
            get { return xlocal; }
            set { this.SetAndNotify2(out xlocal, value, cl => cl.Xlocal); }
        }

        public string Name
        {
            get
            {
                // Without a 1D profile the lookup reports an empty name, and ToString returns the
                // same value.
                if (soilProfile1D == null)
                {
                    return "";
                }
                else
                {
                    return soilProfile1D.Name;
                }
            }
        }


        /// <summary>
        /// Top and Bottom are derived from the 1D profile, so they are excluded from XML
        /// serialization. Both return 0.0 when no profile is set.
        /// </summary>
        [XmlIgnore]
        public double Top
        {
            get
            {
                if (soilProfile1D == null)
                {
                    return 0.0;
                }
                else
                {
                    return soilProfile1D.TopLevel;
                }
            }
        }

        [XmlIgnore]
        public double Bottom
        {
            get
            {
                if (soilProfile1D == null)
                {
                    return 0.0;
                }
                else
                {
                    return soilProfile1D.BottomLevel;
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        public bool IsEnabled(string property)
        {
            // The two name properties are matched by the member names taken from these lambdas.
            // Every other property name stays enabled.
            if (property == this.GetMemberName(cl => cl.SoilProfile1DName) || property == this.GetMemberName(cl => cl.SoilProfile2DName))
            {
                return false;
            }
            return true;
        }
    }
}
