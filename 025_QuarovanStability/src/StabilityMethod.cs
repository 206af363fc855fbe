using Quarovan.Standard.Attributes;

namespace Quarovan.Stability
{
    /// <summary>
    /// The method use to compute horizontal equilibrium
    /// </summary>
    public enum StabilityMethod
    {
        /// <summary>
        /// Each translation key differs from its member name, e.g. UpliftVan is shown through
        /// JanbuExtended, so look up labels by key.
        /// </summary>
        [TranslationAttribute("FellenusBishop")]
        Bishop,

        [TranslationAttribute("Spencer")]
        Spencer,

        [TranslationAttribute("JanbuExtended")]
        UpliftVan,

        [TranslationAttribute("SpencerExtended")]
        SpencerUpliftVan
    }
}
