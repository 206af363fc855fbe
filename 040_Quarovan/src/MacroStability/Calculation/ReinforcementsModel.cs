/*
 * Sums the reinforcement contributions to a slip circle's resistance. Nail moments come from a
 * NailMoment per nail that shares the model's StressCalculation, and outputs are collected only
 * for nails that cross the circle. Geotextile moments are summed through GeotextileCalculation,
 * which also receives the driving moment.
 */
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.Calculation
{
    public class ReinforcementsModel
    {
        private readonly StressCalculation stressCalculation;

        public List<Geotextile> Geotextiles { get; } = new List<Geotextile>();

        public List<Nail> Nails { get; } = new List<Nail>();

        public ReinforcementsModel(StressCalculation stressCalculation)
        {
            this.stressCalculation = stressCalculation;
        }

        public double GetNailMoment(Circle circle, out List<NailOutput> nailsOutput)
        {
            double moment = 0;
            nailsOutput = new List<NailOutput>();
            // Select is lazy, so a fresh NailMoment is built for each nail while the loop runs.
            var clacs = Nails.Select(nail => new NailMoment {StressCalculation = stressCalculation, Nail = nail});
            foreach (var calc in clacs)
            {
                NailOutput nailOutput;
                moment += calc.GetResistingMoment(circle, out nailOutput);
                // Nails that miss the circle add 0 to the sum and no output entry.
                if (nailOutput != null)
                {
                    nailsOutput.Add(nailOutput);
                }
            }

            return moment;
        }

        public double GetGeotextileMoment(Circle circle, double drivingMoment)
        {
            var xCenter = circle.Xcentre;
            var yCenter = circle.Zcentre;
            var radius = circle.Radius;
            var calc = new GeotextileCalculation();
            double moment = 0;
            foreach (var geotextile in Geotextiles)
            {
                // The same calculation object serves every geotextile, and each one receives the
                // full driving moment.
                moment += calc.GetGeotextilesMoment(xCenter, yCenter, radius, drivingMoment, geotextile);
            }
            return moment;
        }
    }
}
