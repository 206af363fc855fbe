using System;
using System.Collections.Generic;
using System.ComponentModel;
using Quarovan.Geographic;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Soil profile base class. It offers location and preconsolidation stresses, these data
    /// are relevant for all kind of soil profiles. SoilProfle2D and SoilProfile1D are the
    /// implementations of this class
    /// </summary>
    public class SoilProfile
    {
        /// <summary>
        /// NaN marks an unset location until a real point is assigned.
        /// </summary>
        private IGeographicPoint location = new GeographicPoint(double.NaN,double.NaN);
        private string name = "Soil Profile";
        private List<PreConsolidationStress> preconsolidationStresses = new List<PreConsolidationStress>();
        /// <summary>
        /// Name of the soil profile.
        /// </summary>
        [Description("Name")]
        [PropertyOrder(0), Label("Name")]
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (value!=name)
                {
                    // Before and after notifications bracket the change so change tracking can
                    // record and undo it; equal values publish nothing.
                    DataEventPublisher.BeforeChange(this, "Name");
                    name = value;
                    DataEventPublisher.AfterChange(this, "Name");
                }
            }
        }
        /// <summary>
        /// Geographic location
        /// </summary>
        [XmlOrder(11), Browsable(false)]
        public IGeographicPoint Location
        {
            get
            {
                return location;
            }
            set
            {
                // Compared by reference, so assigning a different point with the same coordinates
                // still publishes a change.
                if (!System.Object.ReferenceEquals(value,location))
                {
                    DataEventPublisher.BeforeChange(this, "Location");
                    location = value;
                    DataEventPublisher.AfterChange(this, "Location");
                }
            }
        }
        /// <summary>
        /// Pre-consolidation stress       
        /// </summary>
        [XmlOrder(10),Browsable(false)]
        [Validate]
        [Description("Pre-consolidation stress")]
        public virtual List<PreConsolidationStress> PreconsolidationStresses
        {
            get
            {
                return preconsolidationStresses;
            }
        }
        /// <summary>
        /// sets all properties of this from the given soilprofile
        /// </summary>
        /// <param name="soilProfile"></param>
        public void Assign(SoilProfile soilProfile)
        {

            // Going through the setters publishes change events for name and location.
            Name = soilProfile.Name;
            // The location object is shared with the source profile, not copied.
            Location = soilProfile.Location;
            // Stresses are cloned and replace the contents of the existing list.
            preconsolidationStresses.Clear();
            foreach (PreConsolidationStress stress in soilProfile.PreconsolidationStresses)
            {
                PreConsolidationStress preConsolidationStress = (PreConsolidationStress) stress.Clone();
                preconsolidationStresses.Add(preConsolidationStress);
            }
        }

    }
}
