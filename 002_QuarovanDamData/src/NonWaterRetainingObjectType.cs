namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The type of non water retaining object within its category.
    /// </summary>
    public enum NonWaterRetainingObjectType
    {
        WaterMain,
        GasMain,
        NewBench,
        Oak,
        Poplar,
        Alder,
    }
}
