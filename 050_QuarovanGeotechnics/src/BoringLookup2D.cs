using System.ComponentModel;
using System.Xml.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Coupling object to link <see cref="Boring"/> and <see cref="SoilProfile2D"/>
    /// together for a 2D spatial element
    /// </summary>
    [TrackChanges]
    public class BoringLookup2D
    {
        private Boring boring;
        private SoilProfile2D soilProfile2D;

        #region local coordinates
        private double xlocal;
        private double zlocal;
        #endregion

        /// <summary>
        /// Gets or sets the Boring associated with the current Lookup
        /// </summary>
        public Boring Boring
        {
            get { return boring; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out boring, value, bl => bl.Boring, true, true); }
        }
        /// <summary>
        /// Gets or sets the SoilProfile2D associated with the current Lookup
        /// </summary>
        public SoilProfile2D SoilProfile2D
        {
            get { return soilProfile2D; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out soilProfile2D, value, bl => bl.SoilProfile2D, true, true); }
        }

        /// <summary>
        /// Gets or sets the local X-coordinate
        /// </summary>
        public double Xlocal
        {
            get { return xlocal; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out xlocal, value, bl => bl.Xlocal, true, true); }
        }
        /// <summary>
        /// Gets or sets the local Z-coordinate
        /// </summary>
        public double Zlocal
        {
            get { return zlocal; }
            set { DataEventPublisherHelper.SetAndNotify2(this, out zlocal, value, bl => bl.Zlocal, true, true); }
        }

        /// <summary>
        /// Gets the top level of this boring-lookup using the <see cref="Boring"/>.<see cref="Boring.Top"/>
        /// and the <see cref="Zlocal"/>
        /// </summary>
        public double Top
        {
            get
            {
                if (Boring == null)
                {
                    return 0;
                }
                // Shifts the boring's levels by Zlocal. For a boring top of -1.5 and a Zlocal of
                // 2.0, the result is 0.5.
                return Boring.Top + zlocal;
            }
        }
        /// <summary>
        /// Gets the bottom level of this boring-lookup using the <see cref="Boring"/>.<see cref="Boring.Bottom"/>
        /// and the <see cref="Zlocal"/>
        /// </summary>
        public double Bottom
        {
            get
            {
                if (Boring == null)
                {
                    return 0;
                }
                return Boring.Bottom + zlocal;
            }
        }

        /// <summary>
        /// Gets or sets the name of the boring
        /// </summary>
        [PropertyOrder(0, 0)]
        [Label("Name")]
        [Description("Textual identification")]
        public string Name
        {
            get
            {
                if (Boring != null)
                {
                    return Boring.Name;
                }
                return null;
            }
            set
            {
                if (Boring == null)
                {
                    return;
                }
                var propname = StaticReflection.GetMemberName<BoringLookup2D>(this, bl => bl.Name);
                DataEventPublisher.BeforeChange(this, propname);
                // Renames the shared Boring itself, so every lookup and segment that uses that
                // boring sees the new name.
                Boring.Name = value;
                DataEventPublisher.AfterChange(this, propname);
            }
        }
        /// <summary>
        /// <see cref="object.ToString"/>
        /// </summary>
        /// <returns><see cref="Boring.Name"/>, or null when no boring is set (as <see cref="Name"/>)</returns>
        public override string ToString()
        {
            if (boring == null)
            {
                return null;
            }
            return boring.Name;
        }
    }
}
