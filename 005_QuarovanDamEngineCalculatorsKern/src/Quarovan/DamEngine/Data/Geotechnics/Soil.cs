namespace Quarovan.DamEngine.Data.Geotechnics
{
    /// <summary>
    /// A soil with the parameters the kernels use. Unit weights in kN/m3, cohesion in kPa, angles in
    /// degrees, permeability in m/s, grain diameters in m.
    /// </summary>
    public class Soil
    {
        public string Name { get; set; }

        public double AbovePhreaticLevel { get; set; }

        public double BelowPhreaticLevel { get; set; }

        public double Cohesion { get; set; }

        public double FrictionAngle { get; set; }

        public double PermeabKx { get; set; }

        public double DiameterD50 { get; set; }

        public double DiameterD70 { get; set; }

        public double WhitesConstant { get; set; } = 0.25;

        public double BeddingAngle { get; set; } = 37.0;

        public override string ToString()
        {
            return Name;
        }
    }
}
