using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The soil geometry a calculation runs on: a 1D soil profile or a 2D geometry (by file name).
    /// When both are given, the 1D profile is the one used.
    /// </summary>
    public class SoilGeometry
    {
        public SoilGeometry(SoilProfile1D soilProfile, string soilGeometry2DName)
        {
            SoilProfile = soilProfile;
            SoilGeometry2DName = soilGeometry2DName;
        }

        public SoilGeometry(SoilProfile1D soilProfile) : this(soilProfile, null)
        {
        }

        public SoilProfile1D SoilProfile { get; set; }

        public string SoilGeometry2DName { get; set; }

        /// <summary>1D when a profile is set, else 2D when a name is set; neither is an error.</summary>
        public SoilGeometryType SoilGeometryType
        {
            get
            {
                if (SoilProfile != null)
                {
                    return SoilGeometryType.SoilGeometry1D;
                }
                if (SoilGeometry2DName != null)
                {
                    return SoilGeometryType.SoilGeometry2D;
                }
                throw new SoilGeometryException("The soil geometry has neither a 1D profile nor a 2D geometry");
            }
        }
    }
}
