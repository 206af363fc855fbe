namespace Quarovan.Dam.Data.DataPlugins.Configuration
{
    /// <summary>
    /// A location parameter read from a shape file: AttributeId is the parameter (for example
    /// "TrafficLoad", or "location_id" for the field holding the location's name), AttributeName
    /// the field of the shape file (the id when empty), DataSource the shape file.
    /// </summary>
    public class DataAttribute
    {
        public string AttributeId { get; set; }

        public string AttributeName { get; set; }

        public string DataSource { get; set; }

        /// <summary>
        /// The field name in the shape file.
        /// </summary>
        public string FieldName => string.IsNullOrEmpty(AttributeName) ? AttributeId : AttributeName;
    }
}
