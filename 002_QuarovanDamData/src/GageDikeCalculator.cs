/*
 * Turns an outside water level h into a predicted piping length 1.5·(p·h)^5.2, where p is the
 * prediction parameter, and hands measured lengths from a head line to a stability service agent.
 */
using Quarovan.Geometry;

namespace Quarovan.Dam.Data
{
    public class GageDikeCalculator
    {
        public double ijkdijkPipingLengthPredictionParameter { get; set; }

        public GageDikeCalculator()
        {
            ijkdijkPipingLengthPredictionParameter = 0.66;
        }

        public double? CalculatePredictedPipingLength(double waterLevelOutside)
        {
            // With the default p = 0.66 and h = 2, 1.32^5.2 ≈ 4.24, so the result is about 6.35.
            var pipingDistance = 1.5 * System.Math.Pow(ijkdijkPipingLengthPredictionParameter * waterLevelOutside, 5.2);

            return pipingDistance;
        }

        public double? CalculateMonitoredPipingLength(PolyLine<GeometryPoint> headLine)
        {
            var agent = new StabilityServiceAgent();

            return agent.CalculatePipingLength(headLine);
        }
    }   
}
