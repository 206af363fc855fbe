using System.Collections.Generic;

namespace Quarovan.Dam.Data.DataPlugins
{
    /// <summary>
    /// A 1D soil profile of imported data: its layers from the top down, each its top level and the
    /// name of its soil.
    /// </summary>
    public class DataPluginSoilProfile1D
    {
        public string Name { get; set; }

        public List<DataPluginSoilLayer1D> Layers { get; } = new List<DataPluginSoilLayer1D>();
    }

    public class DataPluginSoilLayer1D
    {
        public double TopLevel { get; set; }

        public string SoilName { get; set; }
    }
}
