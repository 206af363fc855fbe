namespace Quarovan.Dam.Data
{
    /// <summary>
    /// What the new project dialog asks: the kind of project, the project file, the data source
    /// definition file, its projection and (for projects with sensors) the sensor configuration.
    /// </summary>
    public class DAMNewProjectData
    {
        public DamProjectType DamProjectType { get; set; }
        public string DamProjectFileName { get; set; }
        public string DamDataSourceFileName { get; set; }
        public string SensorConfigurationFileName { get; set; }
        public string DataSourceEsriProjection { get; set; }
        public string DataSourceProjectionName { get; set; }
        public bool DataSourceProjectionUserDefined { get; set; }
    }
}
