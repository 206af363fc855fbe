using Quarovan.Standard.Attributes;
using Quarovan.Standard.Language;
using Quarovan.Standard.Validation;

namespace Quarovan.DeltaModel
{
    /// <summary>
    ///  Defines which hydraulic boundary a dike location is linked to.
    /// </summary>
    public enum DikeLocationHydraulicBoundaryLinkType
    {
        /// <summary>
        /// hydraulic boundary 1
        /// </summary>
        HydraulicBoundary1 = 0,

        /// <summary>
        /// hydraulic boundary2
        /// </summary>
        HydraulicBoundary2
    }
}
