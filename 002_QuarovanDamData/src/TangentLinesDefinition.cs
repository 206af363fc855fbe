namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Where the tangent lines of the slip circles are: on the layer boundaries, or at a given distance.
    /// </summary>
    public enum TangentLinesDefinition
    {
        OnBoundaryLines,
        Specified
    }
}
