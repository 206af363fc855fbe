namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability models (slip plane methods).
    /// </summary>
    public enum MStabModelType
    {
        Bishop,
        Spencer,
        Fellenius,
        UpliftVan,
        UpliftSpencer,
        BishopRandomField,
        FellAc,
        HorizontalBalance,
        BishopUpliftVan,
        SimpleWaternet,
    }
}
