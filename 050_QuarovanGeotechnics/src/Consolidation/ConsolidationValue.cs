/*
 * Holds one cell of a consolidation matrix: a percentage tied to an untyped consolidator object
 * and an untyped consolidated object. The parameterless constructor yields nulls and 100. Each
 * property setter does not assign its backing field directly. Instead it passes the field by out
 * to DataEventPublisherHelper.SetAndNotify2, together with a lambda that selects that property.
 */
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.Consolidation
{
    /// <summary>
    /// Class for consolidation value.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.ConsolidationValue")]
    public class ConsolidationValue
    {
        /// <summary>
        /// Percentage, bounded 0 to 100 by the attributes on Value; the parameterless constructor
        /// and DegreeofConsolidationMatrix use 100 as the default when nothing was set.
        /// </summary>
        private double consValue;
        private object consolidated;
        private object consolidator;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConsolidationValue() : this(null, null, 100) {}

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConsolidationValue(object consolidator, object consolidated, double value)
        {
            this.consolidator = consolidator;
            this.consolidated = consolidated;
            consValue = value;
        }

        /// <summary>
        /// Gets or sets the consolidator.
        /// </summary>
        public object Consolidator
        {
            get
            {
                return consolidator;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out consolidator, value, cv => cv.Consolidator, true, true);
            }
        }

        /// <summary>
        /// Gets or sets the consolidated object.
        /// </summary>
        [PropertyOrder(0)]
        public object Consolidated
        {
            get
            {
                return consolidated;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out consolidated, value, cv => cv.Consolidated, true, true);
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [Unit(UnitType.Percentage)]
        [Minimum(0.0, true, 1e-06)]
        [Maximum(100.0, true, 1e-06)]
        [PropertyOrder(1)]
        [Format("F0")]
        public double Value
        {
            get
            {
                return consValue;
            }
            set
            {
                // The setter does not check the 0 to 100 bounds declared above; any double given
                // is passed on to the helper as is.
                DataEventPublisherHelper.SetAndNotify2(this, out consValue, value, cv => cv.Value, true, true);
            }
        }
    }
}
