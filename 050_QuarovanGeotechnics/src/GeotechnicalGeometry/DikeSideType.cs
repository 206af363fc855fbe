namespace Quarovan.Geotechnics.GeotechnicalGeometry
{
    /// <summary>
    /// Which side of the dike lies at the left (low X) of a cross section.
    /// </summary>
    public enum DikeSideType
    {
        Outside,
        Inside,
        Left
    }
}
