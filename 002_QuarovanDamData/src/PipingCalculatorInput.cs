using Quarovan.Piping.Data;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The input of a piping calculation over two aquifer layers (in-between and bottom): seepage
    /// length, layer thicknesses, sand parameters (D70 in micrometres) and, for a probabilistic
    /// calculation, their stochasts.
    /// </summary>
    public class PipingCalculatorInput
    {
        public double Length { get; set; }
        public double DInBetweenAquiferlayer { get; set; }
        public double DBottomAquiferlayer { get; set; }
        public double WhitesConstant { get; set; }
        public double WaterViscosity { get; set; }
        public double BeddingAngle { get; set; }
        public double D70 { get; set; }
        public double PermeabilityInBetweenAquiferlayer { get; set; }
        public double PermeabilityBottomAquiferlayer { get; set; }
        public ProbabilisticStruct ProbPermeabilityInBetweenAquiferlayer { get; set; }
        public ProbabilisticStruct ProbPermeabilityBottomAquiferlayer { get; set; }
        public ProbabilisticStruct ProbWhitesConstant { get; set; }
        public ProbabilisticStruct ProbBeddingAngle { get; set; }
        public ProbabilisticStruct ProbD70 { get; set; }
    }
}
