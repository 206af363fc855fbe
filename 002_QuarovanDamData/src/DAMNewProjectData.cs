using Quarovan.Standard.Attributes;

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

        /// <summary>
        /// The action of the dialog's projection button. The dialog's own handler shows the
        /// projection picker and fills the projection in (a data object shows no dialog); the
        /// binding's action then publishes the change, so the dialog shows the chosen projection.
        /// </summary>
        [Label("...")]
        public void SelectProjection()
        {
        }

        /// <summary>
        /// The action of the dialog's sensor configuration button, as <see cref="SelectProjection"/>.
        /// </summary>
        [Label("...")]
        public void SelectSensorConfigurationFile()
        {
        }
    }
}
