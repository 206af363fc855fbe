using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    /// <see cref="DikeCrossSectionState"/> enumerates the different conditions for the
    /// use of dike cross sections.
    /// </summary>
    public enum DikeCrossSectionState
    {
        /// <summary>
        /// Used cross section which has been calculated
        /// </summary>
        UsedCalculated=0,

        /// <summary>
        /// Used cross section which has not been calculated
        /// </summary>
        UsedNotCalculated,
        
        /// <summary>
        /// Not used cross section which has been calculated
        /// </summary>
        NotUsedCalculated,
        
        /// <summary>
        /// Not used cross section which has not been calculated
        /// </summary>
        NotUsedNotCalculated
    }
}
