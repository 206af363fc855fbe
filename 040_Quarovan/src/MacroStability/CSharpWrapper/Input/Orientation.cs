namespace Quarovan.MacroStability.CSharpWrapper.Input
{
    /// <summary>
    /// Orientation of the search grid.
    /// </summary>
    public enum Orientation
    {
        Inwards,
        Outwards
    }
}
