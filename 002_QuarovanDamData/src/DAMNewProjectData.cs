using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// What the new project dialog asks: the kind of project, the project file, the data source
    /// definition file, its projection and (for projects with sensors) the sensor configuration.
    /// </summary>
    public class DAMNewProjectData
    {
        private DamProjectType damProjectType;
        private string damProjectFileName;
        private string damDataSourceFileName;
        private string sensorConfigurationFileName;
        private string dataSourceProjectionName;

        // The dialog sets these from its own handlers (browse buttons, the derived names); each
        // change is published, so the bound controls show it.
        public DamProjectType DamProjectType { get => damProjectType; set { damProjectType = value; DataEventPublisher.AfterChange(this, nameof(DamProjectType)); } }
        public string DamProjectFileName { get => damProjectFileName; set { damProjectFileName = value; DataEventPublisher.AfterChange(this, nameof(DamProjectFileName)); } }
        public string DamDataSourceFileName { get => damDataSourceFileName; set { damDataSourceFileName = value; DataEventPublisher.AfterChange(this, nameof(DamDataSourceFileName)); } }
        public string SensorConfigurationFileName { get => sensorConfigurationFileName; set { sensorConfigurationFileName = value; DataEventPublisher.AfterChange(this, nameof(SensorConfigurationFileName)); } }
        public string DataSourceEsriProjection { get; set; }
        public string DataSourceProjectionName { get => dataSourceProjectionName; set { dataSourceProjectionName = value; DataEventPublisher.AfterChange(this, nameof(DataSourceProjectionName)); } }
        public bool DataSourceProjectionUserDefined { get; set; }

        /// <summary>
        /// The action of the dialog's projection button. The dialog's own handler shows the
        /// projection picker and fills the projection in (a data object shows no dialog); the
        /// binding's action then publishes the change, so the dialog shows the chosen projection.
        /// </summary>
        [Label("Projection...")]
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
