/*
 * Describes one soil profile: a name, a location in world coordinates and a list of
 * preconsolidation stresses. Changes to the name and the location are wrapped in
 * DataEventPublisher BeforeChange/AfterChange calls, but only when the new value differs by
 * reference or string comparison. Assign copies another profile into this one through those
 * setters, and refills the stress list with clones of the source's items.
 */
using Quarovan.Geographic;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using System.Collections.Generic;
using System.ComponentModel;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// Soil profile
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.SoilProfile")]
    public class SoilProfile : IName
    {
        /// <summary>
        /// Owned list, exposed read-only by reference. Callers change its contents directly, and
        /// Assign clears and refills it.
        /// </summary>
        private readonly List<PreConsolidationStress> preconsolidationStresses = new List<PreConsolidationStress>();
        /// <summary>
        /// Starts as a point with NaN coordinates until a real location is assigned.
        /// </summary>
        private IGeographicPoint location = new GeographicPoint(double.NaN, double.NaN);
        private string name = "Soil profile";

        /// <summary>
        /// Location in world coordinate system.
        /// </summary>
        [Browsable(false)]
        [XmlOrder(11)]
        public IGeographicPoint Location
        {
            get
            {
                return location;
            }
            set
            {
                // Compares by reference, so assigning a new point with the same coordinates still
                // publishes the change.
                if (value != location)
                {
                    DataEventPublisher.BeforeChange(this, "Location");
                    location = value;
                    DataEventPublisher.AfterChange(this, "Location");
                }
            }
        }

        /// <summary>
        /// List of layers with preconsolidation stresses.
        /// </summary>
        [Description("Pre-consolidation stress")]
        [Browsable(false)]
        [ValidateAttribute]
        [XmlOrder(10)]
        public virtual List<PreConsolidationStress> PreconsolidationStresses => preconsolidationStresses;

        /// <summary>
        /// Name of profile
        /// </summary>
        [PropertyOrder(0, 0)]
        [Label("Name")]
        [Description("Name")]
        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                // String comparison by value, so assigning an equal name raises no events.
                if (value != name)
                {
                    DataEventPublisher.BeforeChange(this, "Name");
                    name = value;
                    DataEventPublisher.AfterChange(this, "Name");
                }
            }
        }

        /// <summary>
        /// Assign
        /// </summary>
        /// <param name="soilProfile"></param>
        public void Assign(SoilProfile soilProfile)
        {
            Name = soilProfile.Name;
            // A new point is built from the source's X and Y, so the two profiles do not share one
            // location object.
            Location = new GeographicPoint(soilProfile.Location.X, soilProfile.Location.Y);
            // Clearing before filling ensures the result holds exactly the source's stresses, each
            // replaced by its Clone() result rather than shared.
            preconsolidationStresses.Clear();

            foreach (var preconsolidationStress in soilProfile.PreconsolidationStresses)
            { 
                var preconsolidationStressToAssign = (PreConsolidationStress) preconsolidationStress.Clone();
                preconsolidationStresses.Add(preconsolidationStressToAssign);
            }
        }
    }
}
