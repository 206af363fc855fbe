namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A water pressure gauge (piezometer) of a dike, known by its name.
    /// </summary>
    public class Gauge
    {
        public string Name { get; set; }
    }
}
