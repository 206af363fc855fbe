using Quarovan.Maps;

namespace Quarovan.Dam.Data.Importers
{
    /// <summary>
    /// The mapping of an attribute of a shape file to a property of a location: the attribute's id,
    /// its field name in the shape file, the shape file and the setter of the property.
    /// </summary>
    public class LocationAttributeMapping : AttributeMapping<Location>
    {
        public LocationAttributeMapping Copy()
        {
            return new LocationAttributeMapping { Id = Id, Name = Name, File = File, Action = Action };
        }
    }
}
