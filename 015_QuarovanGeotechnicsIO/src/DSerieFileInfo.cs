/*
 * Plain data holder that records the file type, a flag for whether each of the geometry, soil,
 * yield stress and application sections is present, and a version number for each section.
 */
namespace Quarovan.Geotechnics.IO
{
    public class DSerieFileInfo
    {
        public DSerieFileType DSerieFileType { get; set; }
        public bool HasGeometryData { get; set; }
        public bool HasSoilData { get; set; }
        public bool HasYieldStressData { get; set; }
        public bool HasApplicationData { get; set; }
        public int GeometryVersionNumber { get; set; }
        public int SoilVersionNumber { get; set; }
        public int YieldStressVersionNumber { get; set; }
        public int ApplicationVersionNumber { get; set; }
    }
}
