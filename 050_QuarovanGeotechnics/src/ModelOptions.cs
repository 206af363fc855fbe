using Quarovan.Standard.Attributes;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Values are implicit, running 0 to 6 in declaration order. Inserting a member renumbers those
    /// after it, and Bishop is the default.
    /// </summary>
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
        HorizontalBalance
    }
}
