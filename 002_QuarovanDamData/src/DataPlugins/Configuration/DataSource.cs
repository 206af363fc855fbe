namespace Quarovan.Dam.Data.DataPlugins.Configuration
{
    /// <summary>
    /// One data source of an import definition: its kind and where it is.
    /// </summary>
    public class DataSource
    {
        public DataSourceType DataSourceType { get; set; }

        public string DataLocation { get; set; }
    }
}
