namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability programs a calculation can be run with.
    /// </summary>
    public enum ProgramType
    {
        MStab,
        SlopeW,
        ProgDAMStability,
        ProgAdsW,
    }
}
