using System.Collections.Generic;

namespace Quarovan.DamEngine.Data.Geotechnics
{
    public enum ShearStrengthModel
    {
        Cpphi,
        CpphiC,
        SigmaTauTable,
        SuTable
    }

    public enum WaterpressureInterpolationModel
    {
        DIjkmaGemiddeld,
        Bilineair
    }

    /// <summary>
    /// A point of a shear stress (tau) against normal effective stress (sigma) curve, in kPa.
    /// </summary>
    public class SigmaTauPoint
    {
        public SigmaTauPoint(double sigma, double tau)
        {
            Sigma = sigma;
            Tau = tau;
        }

        public double Sigma { get; set; }

        public double Tau { get; set; }
    }

    public class SigmaTauCurve
    {
        public List<SigmaTauPoint> Points { get; } = new List<SigmaTauPoint>();
    }

    /// <summary>
    /// A point of an undrained shear strength (Su) against effective stress (sigma) table, in kPa.
    /// </summary>
    public class SigmaSuPoint
    {
        public SigmaSuPoint(double sigma, double su)
        {
            Sigma = sigma;
            Su = su;
        }

        public double Sigma { get; set; }

        public double Su { get; set; }
    }

    public class SuTableCurve
    {
        public List<SigmaSuPoint> Points { get; } = new List<SigmaSuPoint>();
    }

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

        /// <summary>
        /// Undrained shear strength ratio (Su / effective stress at normal consolidation).
        /// </summary>
        public double RatioCuPc { get; set; }

        public double StrengthIncreaseExponent { get; set; } = double.NaN;

        /// <summary>
        /// The shear strength model of the kernel's XML interface; null when not set.
        /// </summary>
        public ShearStrengthModel? ShearStrengthModel { get; set; }

        public SigmaTauCurve SigmaTauCurve { get; set; } = new SigmaTauCurve();

        public SuTableCurve SuTableCurve { get; set; } = new SuTableCurve();

        public override string ToString()
        {
            return Name;
        }
    }
}
