namespace Quarovan.Dam.Data.License
{
    /// <summary>
    /// The licence the program runs with: none (calculations refused) or one checked out from
    /// the licence manager.
    /// </summary>
    public enum DamLicenseType
    {
        None,
        DAuth
    }
}
