namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The role of a layer of a 2D geometry in a groundwater flow (Dupuit) calculation.
    /// </summary>
    public enum LayerType
    {
        Top,
        Dike,
        Cover,
        Aquifer1,
        Aquifer2,
        Aquitard,
    }
}
