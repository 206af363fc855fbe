/*
 * Stability calculation models, each with a display label through the Label attribute. No values
 * are given, so members number from 0 (Bishop) in list order, and adding or moving a member shifts
 * every later value.
 */
using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics
{
    public enum ModelOptions
    {
        [Label("Bishop")]
        Bishop,

        [Label("Uplift Van")]
        UpliftVan,

        [Label("Uplift Spencer")]
        UpliftSpencer,

        [Label("Spencer")]
        Spencer,

        [Label("Fellenius")]
        Fellenius,

        [Label("Bishop probabilistic random field")]
        BishopProbabilityRandomField,

        [Label("Horizontal balance")]
        HorizontalBalance,

        // Models that the stability part names.
        [Label("Bishop / Fellenius")]
        BishopFellenius,

        [Label("Bishop random field")]
        BishopRandomField,

        [Label("Fellenius / Spencer")]
        FellenniusSpencer,

        [Label("Uplift")]
        Uplift,

        [Label("Uplift Van norm")]
        UpliftVanNorm,

        [Label("Uplift Van (Plaxis type)")]
        UpliftVanPlaxisType,

        [Label("Waternet creator")]
        WaternetCreator,

        [Label("D-Stability")]
        DStability,

        [Label("Other")]
        Other,
        /// <summary>
        /// Last member, with value 16 by implicit numbering.
        /// </summary>
        [Label("Degree of consolidation")]
        DegreeOfConsolidation
    }
}
