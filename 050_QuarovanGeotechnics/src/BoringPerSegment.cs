using System;
using System.Collections;
using System.Collections.Generic;
using Quarovan.Standard;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Coupling a boring to a 2D profile.
    /// </summary>
    public class BoringPerSegment : IDomain
    {
        private Boring boring;
        private double xlocal;

        public Boring Boring
        {
            get { return boring; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out boring, value, bps => bps.Boring, true, true); }
        }
        public double Xlocal
        {
            get { return xlocal; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out xlocal, value, bps => bps.Xlocal, true, true); }
        }

        /// <summary>
        /// Static hook that must be assigned from outside; until it is, the domain is null for
        /// every instance.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public static Func<BoringPerSegment, IEnumerable<Boring>> GetBorings { get; set; }

        /// <summary>
        /// Gets the domain for this particular property.
        /// </summary>
        /// <param name="property">Name of the property to get a domain for.</param>
        /// <returns>Domain for that property.</returns>
        public ICollection GetDomain(string property)
        {
            // The same boring list is returned whatever property name is asked for.
            return GetBoringsDomain();
        }

        private ICollection GetBoringsDomain()
        {
            if (GetBorings == null)
            {
                return null;
            }
            // Materialised into a list so callers get an ICollection with a fixed count.
            return GetBorings(this).ToList();
        }
    }
}
