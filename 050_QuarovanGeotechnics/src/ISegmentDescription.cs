namespace Quarovan.Geotechnics
{
    /// <summary>
    /// The description (revetment, roughness, ...) that a revetment zone or segment carries.
    /// </summary>
    public interface ISegmentDescription
    {
        string Name { get; set; }
    }
}
