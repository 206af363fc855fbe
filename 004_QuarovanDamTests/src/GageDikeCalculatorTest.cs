/*
 * Tests two calculations of GageDikeCalculator. The first is a predicted piping length from a
 * single input value, which also depends on the public field
 * ijkdijkPipingLengthPredictionParameter set on the instance beforehand. The second is a monitored
 * piping length computed from a polyline of geometry points. The prediction checks compare fifteen
 * inputs, from 0.2 to 3.0 in steps of 0.2, against tabulated values within 0.0001. Both
 * calculations return a nullable double, and the tests read .Value, which throws if the result is
 * null.
 */
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class GageDikeCalculatorTest
    {

        [Test]
        public void CanCalculatePredictedPipingLengthForExperiment1()
        {
            // A fresh instance is created per method, so the parameter set next cannot carry over
            // from another test.
            GageDikeCalculator gageDikeCalculator = new GageDikeCalculator();
            // With 0.66 the same inputs give far larger lengths than with 0.42 in the next method;
            // at input 3.0 the expected values are 52.3299 and 4.9891.
            gageDikeCalculator.ijkdijkPipingLengthPredictionParameter = 0.66;

            // At 0.2 the expected value is 0, so any result of magnitude up to 0.0001 passes. A
            // null result would throw at .Value rather than fail the assertion.
            Assert.AreEqual(0, gageDikeCalculator.CalculatePredictedPipingLength(0.2).Value, 0.0001);
            Assert.AreEqual(0.0015, gageDikeCalculator.CalculatePredictedPipingLength(0.4).Value, 0.0001);
            Assert.AreEqual(0.0121, gageDikeCalculator.CalculatePredictedPipingLength(0.6).Value, 0.0001);
            Assert.AreEqual(0.0542, gageDikeCalculator.CalculatePredictedPipingLength(0.8).Value, 0.0001);
            Assert.AreEqual(0.1729, gageDikeCalculator.CalculatePredictedPipingLength(1.0).Value, 0.0001);
            Assert.AreEqual(0.4461, gageDikeCalculator.CalculatePredictedPipingLength(1.2).Value, 0.0001);
            // The table rises steeply. Doubling the input from 1.0 to 2.0 raises the expected
            // length from 0.1729 to 6.3544, about 37 times.
            Assert.AreEqual(0.9945, gageDikeCalculator.CalculatePredictedPipingLength(1.4).Value, 0.0001);
            Assert.AreEqual(1.9913, gageDikeCalculator.CalculatePredictedPipingLength(1.6).Value, 0.0001);
            Assert.AreEqual(3.674, gageDikeCalculator.CalculatePredictedPipingLength(1.8).Value, 0.0001);
            Assert.AreEqual(6.3544, gageDikeCalculator.CalculatePredictedPipingLength(2.0).Value, 0.0001);
            Assert.AreEqual(10.4308, gageDikeCalculator.CalculatePredictedPipingLength(2.2).Value, 0.0001);
            Assert.AreEqual(16.399, gageDikeCalculator.CalculatePredictedPipingLength(2.4).Value, 0.0001);
            Assert.AreEqual(24.8646, gageDikeCalculator.CalculatePredictedPipingLength(2.6).Value, 0.0001);
            Assert.AreEqual(36.5546, gageDikeCalculator.CalculatePredictedPipingLength(2.8).Value, 0.0001);
            Assert.AreEqual(52.3299, gageDikeCalculator.CalculatePredictedPipingLength(3.0).Value, 0.0001);
        }

        /// <summary>
        /// Uses the same fifteen inputs as the method above, with the parameter at 0.42.
        /// </summary>
        public void CanCalculatePredictedPipingLengthForExperiment2()
        {
            GageDikeCalculator gageDikeCalculator = new GageDikeCalculator();
            gageDikeCalculator.ijkdijkPipingLengthPredictionParameter = 0.42;


            Assert.AreEqual(0, gageDikeCalculator.CalculatePredictedPipingLength(0.2).Value, 0.0001);
            Assert.AreEqual(0.0001, gageDikeCalculator.CalculatePredictedPipingLength(0.4).Value, 0.0001);
            Assert.AreEqual(0.0012, gageDikeCalculator.CalculatePredictedPipingLength(0.6).Value, 0.0001);
            Assert.AreEqual(0.0052, gageDikeCalculator.CalculatePredictedPipingLength(0.8).Value, 0.0001);
            Assert.AreEqual(0.0165, gageDikeCalculator.CalculatePredictedPipingLength(1.0).Value, 0.0001);
            Assert.AreEqual(0.0425, gageDikeCalculator.CalculatePredictedPipingLength(1.2).Value, 0.0001);
            Assert.AreEqual(0.0948, gageDikeCalculator.CalculatePredictedPipingLength(1.4).Value, 0.0001);
            Assert.AreEqual(0.1899, gageDikeCalculator.CalculatePredictedPipingLength(1.6).Value, 0.0001);
            Assert.AreEqual(0.3503, gageDikeCalculator.CalculatePredictedPipingLength(1.8).Value, 0.0001);
            Assert.AreEqual(0.6058, gageDikeCalculator.CalculatePredictedPipingLength(2.0).Value, 0.0001);
            // Both tables hold 0.9945: here at input 2.2 with 0.42, and above at input 1.4 with
            // 0.66. In each case the input times the parameter is 0.924.
            Assert.AreEqual(0.9945, gageDikeCalculator.CalculatePredictedPipingLength(2.2).Value, 0.0001);
            Assert.AreEqual(1.5635, gageDikeCalculator.CalculatePredictedPipingLength(2.4).Value, 0.0001);
            Assert.AreEqual(2.3705, gageDikeCalculator.CalculatePredictedPipingLength(2.6).Value, 0.0001);
            Assert.AreEqual(3.4851, gageDikeCalculator.CalculatePredictedPipingLength(2.8).Value, 0.0001);
            Assert.AreEqual(4.9891, gageDikeCalculator.CalculatePredictedPipingLength(3.0).Value, 0.0001);
        }


        [Test]
        public void CanCalculateMonitoredPipingLength()
        {
            // Eight points, all with y = 0 and x rising from 0 to 40. The z value climbs from 0 to
            // 8, except for one drop from 0.8 at x 4.90 to 0.75 at x 5.10.
            PolyLine<GeometryPoint> geometryPoints = new PolyLine<GeometryPoint>();
            geometryPoints.Points.Add(new GeometryPoint(0.0, 0.0, 0.0));
            geometryPoints.Points.Add(new GeometryPoint(4.90, 0.0, 0.8));
            geometryPoints.Points.Add(new GeometryPoint(5.10, 0.0, 0.75));
            geometryPoints.Points.Add(new GeometryPoint(9.90, 0.0, 1.35));
            geometryPoints.Points.Add(new GeometryPoint(10.10, 0.0, 1.45));
            geometryPoints.Points.Add(new GeometryPoint(20.0, 0.0, 3.70));
            geometryPoints.Points.Add(new GeometryPoint(30.0, 0.0, 5.90));
            geometryPoints.Points.Add(new GeometryPoint(40.0, 0.0, 8.00));

            // No prediction parameter is set on this instance before the monitored calculation.
            var gageDikeCalculator = new GageDikeCalculator();
            double? result = gageDikeCalculator.CalculateMonitoredPipingLength(geometryPoints);

            // The tolerance of 0.6 accepts any result from 18.6472 to 19.8472. That is far looser
            // than the 0.0001 used for the predictions.
            Assert.AreEqual(19.2472, result.Value, 0.6);
        }

    }
}
