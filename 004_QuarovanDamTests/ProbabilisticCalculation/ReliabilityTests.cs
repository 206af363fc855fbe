using System.Collections.Generic;
using NUnit.Framework;
using Quarovan.Probabilistic;
using Quarovan.Probabilistic.Calculation;
using Quarovan.Probabilistic.Calculation.Techniques;

namespace Quarovan.Dam.Tests.ProbabilisticCalculation
{
    /// <summary>
    /// Reliability index of the linear limit state Z = R - S with R ~ N(10, 2) and S ~ N(5, 1.5),
    /// independent: beta = (10 - 5) / sqrt(2^2 + 1.5^2) = 5 / 2.5 = 2.0 exactly, with influence
    /// factors 2 / 2.5 = 0.8 for R and 1.5 / 2.5 = 0.6 for S, so the design point is
    /// R* = 10 - 0.8 * 2 * 2 = 6.8 and S* = 5 + 0.6 * 2 * 1.5 = 6.8.
    /// </summary>
    [TestFixture]
    public class ReliabilityTests
    {
        private class LinearModel : ZModel
        {
            public override string[] GetInputParameters() => new[] { "R", "S" };

            public override string[] GetResponseParameters() => new[] { "Z" };

            public override Solicitation ComputeSolicitation(double[] x) => new Solicitation("Z", x[0] - x[1]);
        }

        /// <summary>
        /// Z = R - S, where the model gives no result (NaN) above R = 20, far on the safe side.
        /// </summary>
        private class BoundedLinearModel : LinearModel
        {
            public override Solicitation ComputeSolicitation(double[] x) => new Solicitation("Z", x[0] > 20 ? double.NaN : x[0] - x[1]);
        }

        /// <summary>
        /// Z = R - S - T, with T ~ N(0, 1) beside R and S: beta = 5 / sqrt(2^2 + 1.5^2 + 1^2) = 1.857.
        /// </summary>
        private class ThreeVariableModel : ZModel
        {
            public override string[] GetInputParameters() => new[] { "R", "S", "T" };

            public override string[] GetResponseParameters() => new[] { "Z" };

            public override Solicitation ComputeSolicitation(double[] x) => new Solicitation("Z", x[0] - x[1] - x[2]);
        }

        /// <summary>
        /// Z = R - S, from a model whose preparation of the runs fails (as a run model that cannot
        /// write its input files).
        /// </summary>
        private class FailingPreparationModel : LinearModel, IPrepareRun
        {
            public bool CanPrepareRun => true;

            public void PrepareRun(double[] x) => throw new System.IO.IOException("The input file cannot be written");

            public void AfterPrepare()
            {
            }
        }

        private static List<Stochast> GetStochasts() => new List<Stochast>
        {
            new Stochast("R", DistributionType.Normal, 10, 2),
            new Stochast("S", DistributionType.Normal, 5, 1.5)
        };

        private static Realization Calculate(DesignPointCalculator calculator, ProbabilisticMethod method, List<Stochast> stochasts)
        {
            var settings = new ProbabilisticSettings { Method = method, Seed = 1, MaximumSamples = 200000 };
            // Failure when Z = response - 0 drops below zero.
            var limitStateFunction = new LimitStateFunction("Z", FailureEnum.TooLow, 0);
            return calculator.CalculateDesignPoint(new LinearModel(), limitStateFunction, settings, stochasts, new List<ZEvaluation>(), null, null);
        }

        [Test]
        public void FormGivesExactReliabilityIndexAndDesignPoint()
        {
            var stochasts = GetStochasts();
            var designPoint = Calculate(new FORM(), ProbabilisticMethod.FORM, stochasts);

            Assert.AreEqual(2.0, designPoint.Beta, 1e-3);
            Assert.AreEqual(0.02275, designPoint.ProbabilityFailure, 1e-4);
            // Influence factors: positive for the resistance, negative for the load.
            Assert.AreEqual(0.8, designPoint.Alphas[0].Alpha, 1e-3);
            Assert.AreEqual(-0.6, designPoint.Alphas[1].Alpha, 1e-3);
            // The iteration stops once beta has converged, with the point within 0.02 of R* = S* = 6.8.
            Assert.AreEqual(6.8, designPoint.Alphas[0].X, 0.02);
            Assert.AreEqual(6.8, designPoint.Alphas[1].X, 0.02);
        }

        [Test]
        public void MonteCarloApproachesReliabilityIndex()
        {
            // Pf = Phi(-2) = 0.02275; with 200000 samples its standard error is 0.00033, which is
            // 0.006 in beta.
            var designPoint = Calculate(new CrudeMonteCarlo(), ProbabilisticMethod.MonteCarlo, GetStochasts());

            Assert.AreEqual(2.0, designPoint.Beta, 0.03);
        }

        [Test]
        public void DirectionalSamplingApproachesReliabilityIndex()
        {
            var designPoint = Calculate(new DirectionalSampling(), ProbabilisticMethod.DirectionalSampling, GetStochasts());

            Assert.AreEqual(2.0, designPoint.Beta, 0.05);
        }

        [Test]
        public void DirectionalSamplingOfVaryingModelSkipsMissingResults()
        {
            var settings = new ProbabilisticSettings { Method = ProbabilisticMethod.DirectionalSampling, Seed = 1, MaximumSamples = 200000, ModelVaryingType = ModelVaryingType.Varying };
            var designPoint = new DirectionalSampling().CalculateDesignPoint(new BoundedLinearModel(), new LimitStateFunction("Z", FailureEnum.TooLow, 0),
                settings, GetStochasts(), new List<ZEvaluation>(), null, null);

            Assert.AreEqual(2.0, designPoint.Beta, 0.05);
        }

        [Test]
        public void FormWithSphereSearchStartGivesExactReliabilityIndex()
        {
            var stochasts = GetStochasts();
            stochasts.Add(new Stochast("T", DistributionType.Normal, 0, 1));
            var settings = new ProbabilisticSettings { Method = ProbabilisticMethod.FORM, StartMethod = StartMethodType.StartSphereSearch };
            settings.StartVector = new List<double> { -1, 1, 1 };
            var designPoint = new FORM().CalculateDesignPoint(new ThreeVariableModel(), new LimitStateFunction("Z", FailureEnum.TooLow, 0),
                settings, stochasts, new List<ZEvaluation>(), null, null);

            Assert.AreEqual(5 / System.Math.Sqrt(7.25), designPoint.Beta, 1e-3);
        }

        [Test]
        public void NumericalIntegrationDesignPointHoldsEveryValue()
        {
            var settings = new ProbabilisticSettings { Method = ProbabilisticMethod.NumericalIntegration, DpOption = RealizationType.Design };
            var designPoint = new NumericalIntegration().CalculateDesignPoint(new LinearModel(), new LimitStateFunction("Z", FailureEnum.TooLow, 0),
                settings, GetStochasts(), new List<ZEvaluation>(), null, null);

            // The grid cell nearest to R* = S* = 6.8 on the failing side, with cells of 0.1 in u.
            Assert.AreEqual(6.8, designPoint.Alphas[0].X, 0.2);
            Assert.AreEqual(6.8, designPoint.Alphas[1].X, 0.2);
        }

        /// <summary>
        /// A FOSM band width whose model runs fail gives no result, rather than a normal stochast with
        /// mean 0 and deviation 0.
        /// </summary>
        [Test]
        public void FosmBandWidthOfAFailingModelGivesNoResult()
        {
            var stochasts = GetStochasts();
            var settings = new ProbabilisticSettings { Method = ProbabilisticMethod.FOSM };

            Assert.Throws<System.IO.IOException>(() => new FOSM().CalculateBandWidth(new FailingPreparationModel(),
                new LimitStateFunction("Z", FailureEnum.TooLow, 0), settings, stochasts, stochasts, new List<ZEvaluation>(), null, null));
        }

        /// <summary>
        /// R, S and T with correlations 0.9 (R, S), 0 (R, T) and 0.5 (S, T): the determinant
        /// 1 - 0.81 - 0.25 = -0.06 is negative, so the matrix is not positive definite and the runner
        /// is not valid.
        /// </summary>
        [Test]
        public void CorrelationThatIsNotPositiveDefiniteMakesTheRunnerInvalid()
        {
            var stochasts = GetStochasts();
            stochasts.Add(new Stochast("T", DistributionType.Normal, 0, 1));
            stochasts[1].Correlation = new[] { 0.9 };
            stochasts[2].Correlation = new[] { 0.0, 0.5 };

            Assert.IsFalse(new ModelRunner(1, stochasts, new List<ZEvaluation>(), null).Valid);
        }
    }
}
