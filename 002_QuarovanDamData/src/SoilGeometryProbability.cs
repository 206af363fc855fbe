using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// A soil profile (1D) or 2D soil geometry (by file name) of a segment with its probability
    /// of occurrence (percent) for a failure mechanism; no mechanism means for all.
    /// </summary>
    public class SoilGeometryProbability
    {
        public SoilProfile1D SoilProfile { get; set; }
        public string SoilGeometry2DName { get; set; }
        public double Probability { get; set; }
        public FailureMechanismSystemType? SegmentFailureMechanismType { get; set; }

        public SoilGeometryType SoilGeometryType =>
            SoilProfile != null ? SoilGeometryType.SoilGeometry1D : SoilGeometryType.SoilGeometry2D;

        /// <summary>
        /// The name of the 1D profile, else the 2D geometry name.
        /// </summary>
        public string SoilGeometryName => SoilProfile != null ? SoilProfile.Name : SoilGeometry2DName;

        public override string ToString()
        {
            return SoilGeometryName + " (" + Probability + ")";
        }
    }
}
