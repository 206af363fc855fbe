namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The piping models.
    /// </summary>
    public enum PipingModelType
    {
        Bligh,
        Sellmeijer,
        SellmeijerVnk,
        Sellmeijer2Forces,
        Sellmeijer4Forces,
        Wti2017,
    }
}
