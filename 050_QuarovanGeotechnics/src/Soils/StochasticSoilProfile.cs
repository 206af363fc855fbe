using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Class to hold the soil model. A soil model can hold several profile.
    /// </summary>
    [TrackChanges]
    [XmlOldName("Quarovan.Geotechnics.StochasticSoilProfile")] 
    public class StochasticSoilProfile : IDomain, ICloneable
    {
        private double probability;
        private SoilProfile profile;

        /// <summary>
        /// Gets or sets the probability of <see cref="StochasticSoilProfile"/>'s profile.
        /// </summary>
        [Format("F2")]
        [Unit(UnitType.Percentage)]
        [PropertyOrder(1, 1)]
        [Minimum(0)]
        [Maximum(1)]
        public double Probability
        {
            get
            {
                return probability;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Probability");
                probability = value;
                DataEventPublisher.AfterChange(this, "Probability");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SoilProfile"/>.
        /// </summary>
        /// <value>
        /// The <see cref="SoilProfile"/>.
        /// </value>
        [PropertyOrder(1, 2)]
        [Validate]
        public SoilProfile Profile
        {
            get
            {
                return profile;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Profile");
                profile = value;
                DataEventPublisher.AfterChange(this, "Profile");
            }
        }

        /// <summary>
        /// Delegate that may be defined to return a list of <see cref="SoilProfile"/> 
        /// to choose from.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<StochasticSoilProfile, IEnumerable<SoilProfile>> GetProfiles { get; set; }

        /// <summary>
        /// Assign the values from the provides object to this instance.
        /// </summary>
        /// <param name="profile">Existing instance of <see cref="StochasticSoilProfile"/>.</param>
        public void Assign(StochasticSoilProfile profile)
        { 
             // These go through the property setters, so change events fire on this instance while
             // it is filled.
             Probability = profile.Probability;
             // The SoilProfile is shared, not copied, so a change to the profile shows in both the
             // original and the clone.
             Profile = profile.Profile;
        }

        /// <summary>
        /// <see cref="StochasticSoilProfile"/>.
        /// </summary>
        /// <returns><see cref="StochasticSoilProfile"/>.</returns>
        public override string ToString()
        {
            // The format and unit are read from the attributes on Probability, so the text follows
            // the F2 format and Percentage unit declared there.
            var prop = PropertyInfoSupport.GetPropertyInfo(GetType(), StaticReflection.GetMemberName<StochasticSoilProfile>(this, sp => sp.Probability));
            var format = prop.GetFormat(this);
            UnitType unit = prop.GetUnit(this);
            string unitName = UnitsManager.GetUserUnitString(unit);
            // The stored value is a fraction between 0 and 1; UnitsManager turns it into the user
            // unit, e.g. 0.25 may show as 25 with a percent sign.
            var value = UnitsManager.GetUserValue(unit, probability);

            if (profile != null)
            {
                return $"{profile.Name} - {value.ToString(format)}{unitName}";
            }

            // Without a profile the probability alone is not shown at all.
            return string.Empty;
        }

        /// <summary>
        /// <see cref="ICloneable"/>.
        /// </summary>
        /// <returns><see cref="ICloneable"/>.</returns>
        public object Clone()
        {
            var clone = new StochasticSoilProfile();
            clone.Assign(this);
            return clone;
        }

        /// <summary>
        /// Implements the <see cref="IDomain"/> interface. <see cref="IDomain.GetDomain"/>.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns><see cref="IDomain.GetDomain"/>.</returns>
        public ICollection GetDomain(string property)
        {
            // Only Profile has a list of choices; every other property gives null.
            if ("Profile" == property)
            {
                return GetProfilesDomain();
            }

            return null;
        }

        private ICollection GetProfilesDomain()
        {
            // GetProfiles is static and shared by all instances. While it is unset no choices are
            // offered.
            if (GetProfiles == null)
            {
                return null;
            }
            // ToList materialises the delegate's result, because ICollection needs a count.
            return GetProfiles(this).ToList();
        }
    }
}
