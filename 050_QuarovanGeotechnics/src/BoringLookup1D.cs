using System.Xml.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Coupling object to link <see cref="Boring"/> and <see cref="SoilProfile1D"/>
    /// together for a 1D spatial element
    /// </summary>
    [TrackChanges]
    public class BoringLookup1D
    {
        private Boring boring;
        private SoilProfile1D soilProfile1D;

        /// <summary>
        /// Gets or sets the Boring associated with the current lookup
        /// </summary>
        public Boring Boring
        {
            get { return boring; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out boring, value, bl => bl.Boring, true, true); }
        }
        /// <summary>
        /// Gets or sets the SoilProfile1D associated with the current lookup
        /// </summary>
        public SoilProfile1D SoilProfile1D
        {
            get { return soilProfile1D; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out soilProfile1D, value, bl => bl.SoilProfile1D, true, true); }
        }

        /// <summary>
        /// Gets the top level of this boring-lookup
        /// <remarks>Same as the boring level</remarks>
        /// </summary>
        [XmlIgnore]
        public double Top
        {
            get
            {
                // With no boring, Top and Bottom return 0, the same value as a boring that has no
                // measured rows.
                if (boring == null)
                {
                    return 0;
                }
                // Reads straight from the boring with no offset, unlike the 2D lookup, which adds
                // Zlocal.
                return boring.Top;
            }
        }
        /// <summary>
        /// Gets the bottom level of this boring-lookup
        /// <remarks>Same as the boring level</remarks>
        /// </summary>
        [XmlIgnore]
        public double Bottom
        {
            get
            {
                if (boring == null)
                {
                    return 0;
                }
                return boring.Bottom;
            }
        }

        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        /// <returns><see cref="Boring.Name"/></returns>
        public override string ToString()
        {
            // Returns empty text when no boring is set, as Top and Bottom also handle that case.
            return boring != null ? boring.Name : string.Empty;
        }
    }
}
