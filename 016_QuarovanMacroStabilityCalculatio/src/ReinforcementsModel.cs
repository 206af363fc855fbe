/*
 * Totals the extra resisting moment that reinforcements give a slip circle. Nails are evaluated
 * one by one through NailMoment, using the stress calculation passed to the constructor.
 * Geotextiles all go through one GeotextileCalculation, which also receives the circle's centre,
 * its radius and the driving moment. Both lists start empty and callers fill them, so with no
 * reinforcement each method returns 0.
 */
using System.Collections.Generic;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;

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

        public double GetNailMoment(Circle circle)
        {
            var nailsMomemt = 0.0;
            foreach (var nail in Nails)
            {
                // Each nail gets a fresh NailMoment, but all of them share the same stress
                // calculation instance.
                var nailMoment = new NailMoment
                {
                    StressCalculation = stressCalculation, 
                    Nail = nail
                };

                nailsMomemt += nailMoment.GetResistingMoment(circle);
            }

            return nailsMomemt;
        }

        public double GetGeotextileMoment(Circle circle, double drivingMoment)
        {
            var xCentre = circle.Xcentre;
            var zCentre = circle.Zcentre;
            var radius = circle.Radius;
            // One calculator is reused for every geotextile; only the geotextile argument changes
            // between calls.
            var geoTextileMoment = new GeotextileCalculation();

            var totalGeotextileMoment = 0.0;
            foreach (var geoTextile in Geotextiles)
            {
                totalGeotextileMoment += geoTextileMoment.GetGeotextilesMoment(xCentre, zCentre, radius, drivingMoment, geoTextile);
            }

            return totalGeotextileMoment;
        }
    }
}
