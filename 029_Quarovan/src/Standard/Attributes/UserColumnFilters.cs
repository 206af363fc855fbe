/*
 * Internal enum of filter values for user columns. Two members carry an XmlOldName attribute that
 * holds another name for the same member. The members have no explicit values, so inserting or
 * reordering members shifts their integer values, which run upward from 0.
 */
namespace Quarovan.Standard.Attributes
{
    /// <summary>
    /// Filters for user columns.
    /// </summary>
    internal enum UserColumnFilters
    {
        DGeoStability,

        DGeoStabilityCPhiModel,

        DGeoStabilitySuMeasured,

        DGeoStabilitySuCalculated,

        /// <summary>
        /// The attribute ties the text DikesOnPeatSuCalculated to this member.
        /// </summary>
        [XmlOldName("DikesOnPeatSuCalculated")]
        DGeoStabilitySuGradient,

        ShearStrengthParameters,

        ShearStrengthInput,

        ShearStrengthModel,

        [XmlOldName("UnitWeight")]
        UnitWeightFilter,

        Probabilistic,

        StiffnessParameters,

        BishopProbabilistic,

        Piping,

        FlowSlideGlobalDetailed,

        FlowSlideAdvancedLiquefaction,

        FlowSlideAdvancedBreaching,

        StoneRevetment,

        MacrostabilityWti,

        PipingWti,

        FlowSlideWti
    }
}
