using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The stability parameters of a calculation, and whether stability is only checked where
    /// uplift occurs; with the location, its surface line, soil profile and PL-lines that a
    /// stability project is built from.
    /// </summary>
    public class FailureMechanismeParamatersMStab
    {
        public MStabParameters MStabParameters { get; set; } = new MStabParameters();
        public bool IsStabilityCheckOnUplift { get; set; }
        public Location Location { get; set; }
        public SurfaceLine2 SurfaceLine { get; set; }
        public SoilProfile1D SoilProfile { get; set; }
        public PLLines PLLines { get; set; }

        /// <summary>A copy with its own MStab parameters; location, surface line, profile and PL-lines are shared.</summary>
        public FailureMechanismeParamatersMStab Clone()
        {
            var clone = (FailureMechanismeParamatersMStab)MemberwiseClone();
            clone.MStabParameters = MStabParameters.Clone();
            return clone;
        }
    }
}
