namespace Quarovan.Geotechnics.Xsd
{
    /// <summary>
    /// The quantities a cone penetration test file holds, per depth: friction ratio, local friction, pore pressure.
    /// </summary>
    [System.Serializable]
    public enum CPTEntity
    {
        Friction,
        LocalFriction,
        PorePressure
    }
}
