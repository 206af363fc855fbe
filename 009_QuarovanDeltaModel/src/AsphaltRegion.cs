/*
 * Holds region-level settings for asphalt calculations: the Region, its water-system type, a water
 * density and a tide duration. Values are stored directly in fields, and unlike AsphaltDescription
 * these setters raise no change events.
 */
using System.ComponentModel;
using Quarovan.Geotechnics;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    public class AsphaltRegion
    {
        #region variables

        /// <summary>
        /// The water-system type defaults to Other until it is assigned.
        /// </summary>
        private AsphaltRegionWaterSystemType asphaltRegionWaterSystemType = AsphaltRegionWaterSystemType.Other;
        /// <summary>
        /// Default tide duration, in the unit tagged by UnitType.Time on TideDuration.
        /// </summary>
        private double tideDuration = 44712;
        /// <summary>
        /// Default water density, in the unit tagged by UnitType.UnitWeightWater on WaterDensity.
        /// </summary>
        private double waterDensity = 1000;

        #endregion

        #region properties

        /// <summary>
        /// ReadOnly(true) blocks editing only in a property grid; code can still assign Region.
        /// </summary>
        [PropertyOrderAttribute(1, 1)]
        [ReadOnly(true)]
        [Category("Region")]
        public Region Region { get; set; }

        [ReadOnly(true)]
        [Category("Region")]
        [PropertyOrderAttribute(1, 2)]
        public AsphaltRegionWaterSystemType AsphaltRegionWaterSystemType
        {
            get
            {
                return asphaltRegionWaterSystemType;
            }
            set
            {
                asphaltRegionWaterSystemType = value;
            }
        }

        [Category("Region")]
        [UnitAttribute(UnitType.UnitWeightWater)]
        [PropertyOrderAttribute(1, 3)]
        [ReadOnly(true)]
        [FormatAttribute("F2")]
        public double WaterDensity
        {
            get
            {
                return waterDensity;
            }
            set
            {
                waterDensity = value;
            }
        }

        /// <summary>
        /// Browsable(false) keeps the tide duration out of the property grid, although it stays
        /// publicly settable.
        /// </summary>
        [UnitAttribute(UnitType.Time)]
        [Browsable(false)]
        public double TideDuration
        {
            get
            {
                return tideDuration;
            }
            set
            {
                tideDuration = value;
            }
        }

        #endregion
    }
}
