/*
 * Named soil profile that implements IName, with the default name Soil Profile.
 */
using Quarovan.Geo.Common.Standard;
using System.Xml.Serialization;
using Quarovan.Geo.Common.Geometry;

namespace Quarovan.Geo.Common.Geometry
{
    [XmlOldName("Quarovan.Geotechnics.SoilProfile")]
    public class SoilProfile : IName
    {
        #region IName Members
        public virtual string Name { get; set; } = "Soil Profile";
        #endregion
    }
}
