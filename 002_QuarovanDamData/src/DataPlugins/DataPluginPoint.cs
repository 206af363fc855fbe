namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// A point of imported data: a point of a surface line, or a characteristic point (then
    /// <see cref="Id"/> is the name of its type).
    /// </summary>
    public class DataPluginPoint
    {
        public string Id { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
