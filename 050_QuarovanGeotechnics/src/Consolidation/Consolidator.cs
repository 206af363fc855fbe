/*
 * Models a consolidator as nothing more than a ConsolidatorType, defaulting to Surface. Identity
 * is by value: Equals, GetHashCode and ToString all go through the type. So two separate instances
 * with the same type compare equal and can stand for one another as keys.
 */
using System;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics.Consolidation
{
    /// <summary>
    /// Class for modeling consolidators.
    /// </summary>
    [XmlOldName("Quarovan.Geotechnics.Consolidator")]
    public class Consolidator
    {
        private ConsolidatorType consolidatorType;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Consolidator() : this(ConsolidatorType.Surface) {}

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="consolidatorType">Type of the consolidator.</param>
        public Consolidator(ConsolidatorType consolidatorType)
        {
            this.consolidatorType = consolidatorType;
        }

        /// <summary>
        /// Gets or sets the type of the consolidator.
        /// </summary>
        public ConsolidatorType ConsolidatorType
        {
            get
            {
                return consolidatorType;
            }
            set
            {
                DataEventPublisherHelper.SetAndNotify2(this, out consolidatorType, value, c => c.ConsolidatorType, true, true);
            }
        }

        /// <summary>
        /// Equal only to another Consolidator with the same type; null or an object of any other
        /// class gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is Consolidator && ((Consolidator) obj).ConsolidatorType == ConsolidatorType;
        }

        /// <summary>
        /// The hash follows the mutable type, so an instance's type should not change while it sits
        /// in a hashed collection.
        /// </summary>
        public override int GetHashCode()
        {
            return ConsolidatorType.GetHashCode();
        }

        public override string ToString()
        {
            return ConsolidatorType.ToString();
        }
    }
}
