using System.ComponentModel;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Units;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// Specifies the water system properties of a region.
    /// </summary>
    public class BlockRevetmentRegion : IVisibleEnabled
    {
        /// <summary>
        /// Anders is the only water system type for which the storm duration stays editable.
        /// </summary>
        private BlockRevetmentRegionWaterSystemType blockRevetmentRegionWaterSystemType = BlockRevetmentRegionWaterSystemType.Anders;
        /// <summary>
        /// Default storm duration; with UnitType.TimeUnit and seconds as the base unit, 126000 is
        /// 35 hours.
        /// </summary>
        private double stormDuration = 126000;
        /// <summary>
        /// Default water density, 1000 in the base unit of WaterDensityUnit.
        /// </summary>
        private double waterDensity = 1000;

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        /// <value>
        /// The region.
        /// </value>
        [Category("Region")]
        [ReadOnly(true)]
        [PropertyOrder(1, 1)]
        public Region Region { get; set; }

        /// <summary>
        /// Gets or sets the type of the water system.
        /// </summary>
        /// <value>
        /// The type of the water system.
        /// </value>
        [PropertyOrder(1, 2)]
        [Category("Region")]
        public BlockRevetmentRegionWaterSystemType BlockRevetmentRegionWaterSystemType
        {
            get { return blockRevetmentRegionWaterSystemType; }
            set { blockRevetmentRegionWaterSystemType = value; }
        }

        /// <summary>
        /// Gets or sets the water density.
        /// </summary>
        /// <value>
        /// The water density.
        /// </value>
        [Unit(UnitType.WaterDensityUnit)]
        [Format("F2")]
        [Category("Region")]
        [PropertyOrder(1, 3)]
        public double WaterDensity
        {
            get { return waterDensity; }
            set { waterDensity = value; }
        }

        /// <summary>
        /// Gets or sets the storm duration.
        /// </summary>
        /// <value>
        /// The storm duration.
        /// </value>
        [Format("F3")]
        [Category("Region")]
        [Unit(UnitType.TimeUnit)]
        [PropertyOrder(1, 4)]
        public double StormDuration
        {
            get { return stormDuration; }
            set { stormDuration = value; }
        }

        /// <summary>
        /// Gets a value indicating whether a specific property is visible.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   Always <c>true</c>.
        /// </returns>
        public bool IsVisible(string property)
        {
            // No property is ever hidden; only StormDuration can be disabled.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether a specific property is enabled.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        ///   <c>false</c> for the storm duration unless the water system type is Anders; otherwise <c>true</c>.
        /// </returns>
        public bool IsEnabled(string property)
        {
            // Matches the property by its exact name string, so renaming StormDuration without
            // updating this literal leaves it always enabled. Example: with any type other than
            // Anders, IsEnabled("StormDuration") returns false and every other property still
            // returns true.
            return !(property == "StormDuration"
                     && BlockRevetmentRegionWaterSystemType !=
                     BlockRevetmentRegionWaterSystemType.Anders);
        }
    }
}
