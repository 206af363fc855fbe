using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// The type of watersystem an asphalt revetment can be applied into
    /// </summary>
    public enum AsphaltRegionWaterSystemType
    {
        /// <summary>
        /// WaddenSea
        /// </summary>
        WaddenSea=0,
        /// <summary>
        /// NorthSea And WesternSkeldt
        /// </summary>
        NorthSeaAndWesternSkeldt,
        /// <summary>
        /// EasternSkeldt
        /// </summary>
        EasternSkeldt,
        /// <summary>
        /// LakeArea
        /// </summary>
        LakeArea,
        /// <summary>
        /// Other
        /// </summary>
        Other
    }
}
