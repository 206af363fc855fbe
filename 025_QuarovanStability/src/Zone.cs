/*
 * Represents one safety zone result: it wraps a SlidingCurve and turns a zone id into a translated
 * display name. SafetyFactor reads through to the curve and falls back to DefaultSafetyZone when
 * no curve is set. Name, which is also what ToString returns, depends on SpecialName first, then
 * on SubZones and ZoneId to pick a localization key. Empty builds a placeholder that differs from
 * a new Zone only in IsEmpty being true.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;

namespace Quarovan.Stability
{
    public class Zone
    {
        /// <summary>
        /// May stay null; SafetyFactor then reports the DefaultSafetyZone value instead of
        /// throwing.
        /// </summary>
        private SlidingCurve minimumSafetyCurve;

        /// <summary>
        /// The safety factor of no zone is -9999.99
        /// </summary>
        public static double DefaultSafetyZone = -9999.99;
        /// <summary>
        /// 0 stands for all zones; 1 to 6 map to the three zones and their a and b halves in Name;
        /// any other id, including a negative one, falls through to a numbered name.
        /// </summary>
        private int zoneId;
        private string specialName = string.Empty;
        /// <summary>
        /// True by default, so Name tells the a and b halves apart unless this is cleared.
        /// </summary>
        private bool subZones = true;

        public Zone() {}

        [LabelAttribute("Safety curve")]
        public SlidingCurve MinimumSafetyCurve
        {
            get { return minimumSafetyCurve; }
            set { minimumSafetyCurve = value; }
        }

        [FormatAttribute("F3")]
        [LabelAttribute("Safety factor")]
        public double SafetyFactor
        {
            get
            {
                if (MinimumSafetyCurve != null)
                {
                    return MinimumSafetyCurve.SafetyFactor;
                }
                return DefaultSafetyZone;
            }
        }

        [Browsable(false)]
        public int ZoneId
        {
            get { return zoneId; }
            set { zoneId = value; }
        }

        [Browsable(false)]
        public string SpecialName
        {
            get { return specialName; }
            set { specialName = value; }
        }

        [Browsable(false)]
        public bool SubZones
        {
            get { return subZones; }
            set { subZones = value; }
        }

        [XmlIgnore]
        public string Name
        {
            get
            {
                // A non-blank SpecialName overrides every id-based name; null, empty or
                // whitespace-only values are ignored.
                if(!string.IsNullOrWhiteSpace(specialName))
                {
                    return specialName;
                }
                if(subZones) // For example SafetyZone1a
                {
                    // Example: ZoneId 4 gives the SafetyZone2b text here, while with SubZones
                    // false the same id gives SafetyZone2.
                    switch(ZoneId)
                    {
                        case 0:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "AllZones");
                        case 1:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone1a");
                        case 2:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone1b");
                        case 3:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone2a");
                        case 4:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone2b");
                        case 5:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone3a");
                        case 6:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone3b");
                        default:
                            // Unlisted ids, for example 7, give the translated SafetyZone text
                            // followed by a space and 7.
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone") + " " + ZoneId;
                    }
                }
                else // For example: only SafetyZone1 without a or b
                {
                    // Ids pair up here: 1 and 2, 3 and 4, and 5 and 6 each share one name.
                    switch(ZoneId)
                    {
                        case 0:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "AllZones");
                        case 1:
                        case 2:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone1");
                        case 3:
                        case 4:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone2");
                        case 5:
                        case 6:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone3");
                        default:
                            return LocalizationManager.GetTranslatedText(typeof(Zone), "SafetyZone") + " " + ZoneId;
                    }
                }
            }
        }

        /// <summary>
        /// Set only by Empty; an empty zone still has ZoneId 0 and no curve, so its Name is the
        /// AllZones text and its SafetyFactor is DefaultSafetyZone.
        /// </summary>
        public bool IsEmpty { get; private set; }

        public static Zone Empty()
        {
            return new Zone
                       {
                           IsEmpty = true
                       };
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
