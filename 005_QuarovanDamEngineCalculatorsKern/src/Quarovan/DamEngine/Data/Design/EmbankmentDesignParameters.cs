namespace Quarovan.DamEngine.Data.Design
{
    /// <summary>
    /// The material of the embankment a design adds, and the geometry file of the previous
    /// iteration it adds to.
    /// </summary>
    public class EmbankmentDesignParameters
    {
        public string EmbankmentMaterialname { get; set; }

        public string PreviousGeometry2DFilename { get; set; }
    }
}
