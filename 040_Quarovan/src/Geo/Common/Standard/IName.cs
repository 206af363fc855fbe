namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// An object with a name.
    /// </summary>
    public interface IName
    {
        string Name { get; set; }
    }
}
