/*
 * Presents a location job as a symbol, passing the current profile, scenario and calculation names
 * on to the LocationJob property. Each of those setters sends BeforeChange, then stores the value
 * locally and on the job. It then marks the project's LocationJobs list as modified and sends
 * AfterChange. DamProjectData must therefore be set first: with it null, the list call throws
 * after both values have changed. Once a project is attached, IsVisible and IsEnabled hide and
 * lock those three properties, and changes to that project are republished with this symbol as
 * sender.
 */
using System.Xml.Serialization;


using Quarovan.Dam.Data;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Dam.Forms
{

    [Impact(Impact.Save)]
    public partial class LocationJobSymbol : Symbol, IVisibleEnabled
    {
        /// <summary>
        /// These values are local copies; their properties are XmlIgnore, so they are not
        /// serialized.
        /// </summary>
        private string currentProfileName;
        private string currentScenarioName;
        private string currentCalculation;
        private DamProjectData damProjectData;

        public LocationJobSymbol()
        {
            // Subscribes to the static publisher so that changes to the attached project can be
            // passed on.
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            RegisterSafetyFactorColors();
        }


        [XmlIgnore]
        public string CurrentProfileName
        {
            get => currentProfileName;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CurrentProfileName));
                currentProfileName = value;
                LocationJob.CurrentProfileName = value;
                DataEventPublisher.DataListModified(DamProjectData.LocationJobs);
                DataEventPublisher.AfterChange(this, nameof(CurrentProfileName));
            }
        }

        [XmlIgnore]
        public string CurrentScenarioName
        {
            get => currentScenarioName;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CurrentScenarioName));
                currentScenarioName = value;
                LocationJob.CurrentScenarioName = value;
                DataEventPublisher.DataListModified(DamProjectData.LocationJobs);
                DataEventPublisher.AfterChange(this, nameof(CurrentScenarioName));
            }
        }

        [XmlIgnore]
        public string CurrentCalculation
        {
            get => currentCalculation;
            set
            {
                DataEventPublisher.BeforeChange(this, nameof(CurrentCalculation));
                currentCalculation = value;
                LocationJob.CurrentCalculation = value;
                DataEventPublisher.DataListModified(DamProjectData.LocationJobs);
                DataEventPublisher.AfterChange(this, nameof(CurrentCalculation));
            }
        }

        public DamProjectData DamProjectData
        {
            get => damProjectData;
            set
            {
                // Unlike the name setters, this one sends no BeforeChange and marks no list as
                // modified.
                damProjectData = value;
                DataEventPublisher.AfterChange(this, nameof(DamProjectData)); // We need this to publish the change to the controller
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender == damProjectData)
            {
                DataEventPublisher.AfterChange(this); // We need this to publish the change to the controller
            }
        }

        /// <summary>
        /// Without a project every property is visible. With one, the three current-name properties
        /// are hidden and all others stay visible; for example, "CurrentCalculation" gives false.
        /// </summary>
        public bool IsVisible(string property) =>
            damProjectData != null
                ? property switch
                {
                    nameof(CurrentProfileName) => false,
                    nameof(CurrentScenarioName) => false,
                    nameof(CurrentCalculation) => false,
                    _ => true
                }
                : true; // only before DamProject active

        /// <summary>
        /// Applies the same rule as IsVisible, but to editability.
        /// </summary>
        public bool IsEnabled(string property) =>
            damProjectData != null
                ? property switch
                {
                    nameof(CurrentProfileName) => false,
                    nameof(CurrentScenarioName) => false,
                    nameof(CurrentCalculation) => false,
                    _ => true
                }
                : true; // only before DamProject active
    }
}
