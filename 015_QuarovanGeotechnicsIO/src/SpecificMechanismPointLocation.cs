/*
 * Stores a location for one mechanism calculation: the mechanism, a local x coordinate and a 2D
 * soil profile. Each setter brackets its assignment with DataEventPublisher.BeforeChange and
 * AfterChange, with no equality check, so assigning the current value still sends both
 * notifications. ToString builds a translated label from the mechanism, and GetDomain supplies the
 * allowed Mechanism values.
 */
using System.Collections;
using System.Linq;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.Geotechnics.IO
{
    /// <summary>
    /// Specific location for a mechanism calculation on a <see cref = "SoilProfile2D" />.
    /// </summary>
    [TrackChanges]
    public class SpecificMechanismPointLocation : IDomain
    {
        private Mechanism mechanism = Mechanism.HeaveRisk;
        /// <summary>
        /// Starts as NaN until a value is set, so any comparison with an unset coordinate is false.
        /// </summary>
        private double xCoordinate = double.NaN;
        public SpecificMechanismPointLocation() { }

        /// <summary>
        /// Gets and sets the local x coordinate on the <seealso cref="SoilProfile2D"/>.
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        public double XCoordinate
        {
            get
            {
                return xCoordinate;
            }
            set
            {
                // The field changes only between the two notifications, so the order BeforeChange,
                // assign, AfterChange must be kept.
                DataEventPublisher.BeforeChange(this, prop => prop.XCoordinate);

                xCoordinate = value;

                DataEventPublisher.AfterChange(this, prop => prop.XCoordinate);
            }
        }

        private SoilProfile2D soilProfile2D;
        public SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set
            {
                DataEventPublisher.BeforeChange(this, prop => prop.SoilProfile2D);

                soilProfile2D = value;

                DataEventPublisher.AfterChange(this, prop => prop.SoilProfile2D);
            }
        }

        /// <summary>
        /// Gets and sets the associated mechanism.
        /// </summary>
        public Mechanism Mechanism
        {
            get
            {
                return mechanism;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, prop => prop.Mechanism);

                mechanism = value;

                DataEventPublisher.AfterChange(this, prop => prop.Mechanism);
            }
        }

        public override string ToString()
        {
            // Mechanism.None uses the key "Mechanism"; any other value uses its enum name. For
            // HeaveRisk, the result is the translation of "HeaveRisk", a space, then the
            // translation of "Location" lowercased with the current culture.
            var name = Mechanism != Mechanism.None ? Mechanism.ToString() : "Mechanism";
            var translatedMechanism = LocalizationManager.GetTranslatedText(typeof (Mechanism), name);

            var translatedLocation = LocalizationManager.GetTranslatedText(typeof (Mechanism), "Location").ToLower();
            return string.Format("{0} {1}", translatedMechanism, translatedLocation);
        }

        public ICollection GetDomain(string property)
        {
            if (property == nameof(Mechanism))
            {
                // ToList builds a new list on each call, so removing None and Stability leaves
                // MechanismSupport.Mechanisms itself unchanged. Any other property name gets null.
                var list = MechanismSupport.Mechanisms.ToList();
                list.Remove(Mechanism.None);
                list.Remove(Mechanism.Stability);
                return list;
            }
            return null;
        }
    }
}
