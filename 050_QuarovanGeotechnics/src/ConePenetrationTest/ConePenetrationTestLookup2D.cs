/*
 * Pairs a cone penetration test record with a two-dimensional soil profile and a local position
 * (Xlocal, Zlocal) within it. Setters notify through SetAndNotify2. Top and Bottom shift the
 * test's own levels by Zlocal, and the name properties fall back when nothing is set. Through
 * IVisibleEnabled every property is visible, while CPTName, SoilProfileName and Zlocal are
 * reported as not editable.
 */
using System.Xml.Serialization;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.ConePenetrationTest
{
    /// <summary>
    /// Contains the information necessary to do lookup analysis for a <see cref="SoilProfile2D"/> and a <see cref="ConePenetrationTestData"/>.
    /// </summary>
    [TrackChanges]
    public class ConePenetrationTestLookup2D : IVisibleEnabled
    {
        private ConePenetrationTestData conePenetrationTestData;
        private SoilProfile2D soilProfile2D;
        private double xlocal;
        private double zlocal;

        public ConePenetrationTestData ConePenetrationTestData
        {
            get => conePenetrationTestData;
            set => this.SetAndNotify2(out conePenetrationTestData, value, cl => cl.ConePenetrationTestData);
        }

        /// <summary>
        /// Uses null propagation, so a missing test gives null here, whereas Name gives an empty
        /// string.
        /// </summary>
        public string CPTName => conePenetrationTestData?.Name;

        public SoilProfile2D SoilProfile2D
        {
            get => soilProfile2D;
            set => this.SetAndNotify2(out soilProfile2D, value, cl => cl.SoilProfile2D);
        }

        public string SoilProfileName => soilProfile2D?.Name;

        public double Xlocal
        {
            get => xlocal;
            set => this.SetAndNotify2(out xlocal, value, cl => cl.Xlocal);
        }

        public double Zlocal
        {
            get => zlocal;
            set => this.SetAndNotify2(out zlocal, value, cl => cl.Zlocal);
        }

        public string Name => conePenetrationTestData == null ? "" : conePenetrationTestData.Name;

        /// <summary>
        /// Adds Zlocal to the test's own top: for example, a test top of -1.5 with Zlocal 2.0 gives
        /// 0.5, and Bottom shifts the same way. Without a test, both are 0.0 and Zlocal is ignored.
        /// </summary>
        [XmlIgnore]
        public double Top => conePenetrationTestData == null ? 0.0 : conePenetrationTestData.Top + zlocal;

        [XmlIgnore]
        public double Bottom => conePenetrationTestData == null ? 0.0 : conePenetrationTestData.Bottom + zlocal;

        public override string ToString()
        {
            return Name;
        }
        #region IVisibleEnabled

        /// <inheritdoc />
        public bool IsVisible(string property) => true;

        /// <inheritdoc />
        public bool IsEnabled(string property) => !(property == this.GetMemberName(cl => cl.CPTName) || property == this.GetMemberName(cl => cl.SoilProfileName) || property == this.GetMemberName(cl => cl.Zlocal));

        #endregion
    }
}
