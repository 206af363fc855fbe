/*
 * Pairs a cone penetration test record with a one-dimensional soil profile and exposes the test's
 * name, top and bottom for display. Both setters go through SetAndNotify2 so that change
 * notifications are raised. The derived values fall back to an empty name and 0.0 when no test is
 * set.
 */
using System.Xml.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.ConePenetrationTest
{
    /// <summary>
    /// Contains the information necessary to do lookup analysis for a <see cref="SoilProfile1D"/> and a <see cref="ConePenetrationTestData"/>.
    /// </summary>
    [TrackChanges]
    public class ConePenetrationTestLookup1D
    {
        private ConePenetrationTestData conePenetrationTestData;
        private SoilProfile1D soilProfile1D;

        public ConePenetrationTestData ConePenetrationTestData
        {
            get => conePenetrationTestData;
            set => this.SetAndNotify2(out conePenetrationTestData, value, cl => cl.ConePenetrationTestData);
        }

        public SoilProfile1D SoilProfile1D
        {
            get => soilProfile1D;
            set => this.SetAndNotify2(out soilProfile1D, value, cl => cl.SoilProfile1D);
        }

        /// <summary>
        /// Read from the test on each access rather than stored, so it follows later renames;
        /// ToString returns the same text.
        /// </summary>
        public string Name => conePenetrationTestData == null ? "" : conePenetrationTestData.Name;

        [XmlIgnore]
        public double Top => conePenetrationTestData == null ? 0.0 : conePenetrationTestData.Top;

        [XmlIgnore]
        public double Bottom => conePenetrationTestData == null ? 0.0 : conePenetrationTestData.Bottom;

        public override string ToString()
        {
            return Name;
        }
    }
}
