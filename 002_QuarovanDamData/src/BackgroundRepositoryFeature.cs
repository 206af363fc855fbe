using Quarovan.Geographic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A shape of the background of the dike's map, as well-known text.
    /// </summary>
    public class BackgroundRepositoryFeature : IWKT
    {
        public string Name { get; set; }
        public string WKT { get; set; }
    }
}
