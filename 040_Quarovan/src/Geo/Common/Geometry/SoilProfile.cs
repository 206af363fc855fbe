using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// A base class for a 'surface profiles'
    /// </summary>
    [XmlOldName(new []{"Quarovan.Geotechnics.SoilProfile"})]
    public class SoilProfile : IName
    {
        
        /// <summary>
        /// Gets name of <see cref="SoilProfile"/>
        /// </summary>
        public virtual string Name { get; set; } = "Soil Profile";
    }
}
