using System.ComponentModel;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Location cross sections for <see cref="SoilProfile2D"/>
    /// </summary>
    public class CenterCrestLocation
    {
        private SoilProfile2D soilProfile2D;
        /// <summary>
        /// NaN marks a location that has not been set yet.
        /// </summary>
        private double location = double.NaN;

        /// <summary>
        /// Location
        /// </summary>
        [Unit(UnitType.Length)]
        [Format("F3")]
        public double Location
        {
            get
            {
                return this.location;
            }

            set
            {
                // NaN never equals itself, so assigning NaN while the location is already NaN
                // still raises both change events.
                if (value != this.location)
                {
                    // The before and after notices bracket the assignment, so listeners see the
                    // old value first and then the new one.
                    DataEventPublisher.BeforeChange(this, ccl => ccl.Location);
                    this.location = value;
                    DataEventPublisher.AfterChange(this, ccl => ccl.Location);
                }
            }
        }

        /// <summary>
        /// SoilProfile2D to which this location belongs
        /// </summary>
        [ReadOnly(true)]
        public SoilProfile2D SoilProfile2D
        {
            get
            {
                return this.soilProfile2D;
            }

            set
            {
                // No change events are raised here, unlike for Location.
                this.soilProfile2D = value;
            }
        }

        /// <summary>
        /// Returns the translated name of the center crest location
        /// </summary>
        /// <returns>Name only</returns>
        public override string ToString()
        {
            return LocalizationManager.GetTranslatedText(typeof(SoilProfile2D), "CenterCrestLocation").ToLower();
        }
    }
}
