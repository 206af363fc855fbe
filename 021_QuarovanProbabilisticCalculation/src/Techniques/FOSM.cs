/*
 * Estimates the distribution of the z-value with a first-order second-moment approach. z is
 * evaluated in one batch at the means of the varying stochasts, and once more per stochast with
 * that mean raised by 1 percent, which gives a gradient with respect to relative changes. That
 * gradient is combined with a covariance of relative deviations (deviation over mean), so gradient
 * · covariance · transposed gradient is the variance in absolute units. CalculateBound fills the
 * matrix fields in that order. The result is a normal stochast with the z-value at the means as
 * mean and the root of that variance as deviation.
 */
using System;
using System.Collections.Generic;
using Quarovan.Probabilistic;
using Quarovan.Standard.Logging;
using Quarovan.Mathematics;

namespace Quarovan.Probabilistic.Calculation.Techniques
{
    public class FOSM : BandWidthCalculator
    {

        private double[] fPredictionExpectation;
        private TMatrix fParameterCovariance;
        private TMatrix fParameterCovarianceUpdate;
        private TMatrix fJacobianPrediction;
        private TMatrix fGradient;
        private TMatrix fPredictionCovariance;

        public FOSM()
        {
            this.fParameterCovariance = null;
            this.fParameterCovarianceUpdate = null;
            this.fJacobianPrediction = null;
            this.fGradient = null;
            this.fPredictionCovariance = null;
        }


        protected override Stochast GetBandWidth(ProbabilisticSettings probdb, int nstochasts)
        {
            int stochasticCount = nstochasts;
            double[] expectation = new double[nstochasts];
            double[] stdDev = new double[nstochasts];
            for (int j = 0; j < nstochasts; j++)
            {
                expectation[j] = this.varyingStochasts[j].Mean;
                stdDev[j] = this.varyingStochasts[j].Deviation;
                // Means with an absolute value below 0.01 become +0.01, whatever their sign,
                // because the covariance step divides by each mean and rejects 0.
                if (Math.Abs(expectation[j]) < 0.01)
                {
                    expectation[j] = 0.01;
                }
            }

            double[,] corr = this.correlation;
            // Without a correlation matrix, the stochasts are treated as uncorrelated.
            if (corr == null)
            {
                corr = new double[nstochasts, nstochasts];
                for (int j = 0; j < nstochasts; j++)
                {
                    corr[j, j] = 1.0;
                }
            }

            FOSM.BoundCalculationRec boundValuesFOSM = new FOSM.BoundCalculationRec()
            {
                Alphas = new double[nstochasts]
            };
            // A failure in the bound calculation is logged and passed on, so that no stochast with
            // the record's default mean and deviation of 0 is returned as a result.
            try
            {
                this.CalculateBound(stochasticCount, expectation, stdDev, corr, ref boundValuesFOSM);
            }
            catch (Exception projectException)
            {
                LogManager.Add(new LogMessage(LogMessageType.Error, this, projectException.ToString()));
                throw;
            }

            return new Stochast("Value", DistributionType.Normal, new double[]
            {
                    boundValuesFOSM.EMean,
                    boundValuesFOSM.Stdv
            });

        }


        private void CalculateBound(int aStochasticCount, double[] aExpectation, double[] aStdDev, double[,] aCorrelation, ref FOSM.BoundCalculationRec aBoundValues)
        {
            this.fParameterCovariance = new TMatrix();
            this.fJacobianPrediction = new TMatrix();
            this.fGradient = new TMatrix();

            // Order matters here. DetermineExpectedZ fills fGradient, which FillJacobianPrediction
            // copies, and the covariance must exist before it is duplicated.
            this.DetermineExpectedZ(aExpectation);
            this.FillParameterCovariance(ref aExpectation, ref aStdDev, ref aCorrelation);
            this.FillJacobianPrediction();

            this.fPredictionCovariance = null;
            this.fParameterCovarianceUpdate = null;
            // The duplicate is the covariance used in the prediction. Afterwards it is scaled to
            // absolute units, while fParameterCovariance stays in relative units.
            this.fParameterCovarianceUpdate = fParameterCovariance.Duplicate();
            this.DeterminePredictionCovariance(ref aBoundValues);
            // The 1 × 1 product holds the variance at [0, 0]. Vector[0] was set to z at the means
            // in DeterminePredictionCovariance.
            aBoundValues.Stdv = Math.Sqrt(this.fPredictionCovariance[0, 0]);
            aBoundValues.EMean = this.fPredictionCovariance.Vector[0];
            for (int i = 0; i < aStochasticCount; i++)
            {
                for (int j = 0; j < aStochasticCount; j++)
                {
                    // Multiplying entry [i, j] by both means turns relative covariances back into
                    // absolute ones. A negative variance on the diagonal is replaced by 0.00001
                    // with a warning.
                    this.fParameterCovarianceUpdate[i, j] *= aExpectation[i] * aExpectation[j];
                }

                if (this.fParameterCovarianceUpdate[i, i] < 0.0)
                {
                    string message = "Updated standard deviation " + i.ToString() + " amounts " + Convert.ToString(this.fParameterCovarianceUpdate[i, i]) + ". Set to " + Convert.ToString(0.00001) + ".";
                    LogManager.Add(new LogMessage(LogMessageType.Warning, this, message));
                    this.fParameterCovarianceUpdate[i, i] = 0.00001;
                }
            }
        }

        private void DetermineExpectedZ(double[] expectation)
        {
            List<double[]> ArgValues = new List<double[]>();
            double[] e = new double[expectation.Length];

            for (int j = 0; j < expectation.Length; j++)
            {
                // The base point is the means mapped to u-space. Each following point changes
                // exactly one stochast, to 1.01 times its mean, so z-value k + 1 belongs to
                // stochast k.
                e[j] = this.varyingStochasts[j].GetUFromX(expectation[j]);
            }

            ArgValues.Add(e);

            for (int i = 0; i < expectation.Length; i++)
            {
                double[] temp = new double[expectation.Length];
                for (int j = 0; j < expectation.Length; j++)
                {
                    if (j == i)
                    {
                        temp[j] = this.varyingStochasts[j].GetUFromX(expectation[j] * 1.01);
                    }
                    else
                    {
                        temp[j] = e[j];
                    }
                }
                ArgValues.Add(temp);
            }

            double[] zvalue = GetZValues(ArgValues);

            double qi = zvalue[0];
            int columns = expectation.Length;
            this.fGradient.SetDimensions(1, columns);
            this.fPredictionExpectation = new double[1];
            for (int j = 0; j < columns; j++)
            {
                this.fGradient[0, j] = qi;
            }
            // Every gradient entry first holds z at the means, so the loop below can subtract it
            // in place.
            this.fGradient.Vector[0] = qi;
            this.fPredictionExpectation[0] = qi;
            for (int j = 0; j < columns; j++)
            {
                qi = zvalue[j + 1];
                for (int i2 = 0; i2 < 1; i2++)
                {
                    // This is a difference quotient over a relative step of about 0.01. Example
                    // for z = 2x with mean 10: (20.2 - 20) / 0.01 = 20.
                    this.fGradient[i2, j] = (qi - this.fGradient[i2, j]) / 0.010000000000000009;
                }
            }
        }

        private void FillParameterCovariance(ref double[] aExpectation, ref double[] aStdDev, ref double[,] aCorrelation)
        {
            int rows = aExpectation.Length;
            for (int i = 0; i < rows; i++)
            {
                if (aExpectation[i] == 0.0)
                {
                    throw new Exception("All elements of aExpection must be <> 0.");
                }
            }

            this.fParameterCovariance.SetDimensions(rows, rows);
            // Entry [j, k] = correlation · (deviation_j / mean_j) · (deviation_k / mean_k). If the
            // correlation matrix has another size, only the diagonal is filled, as for
            // uncorrelated stochasts.
            if (aCorrelation.GetLength(0) == rows)
            {
                for (int j = 0; j < rows; j++)
                {
                    for (int k = 0; k < rows; k++)
                    {
                        this.fParameterCovariance[j, k] = aCorrelation[j, k] * aStdDev[j] / aExpectation[j] * aStdDev[k] / aExpectation[k];
                    }
                }
            }
            else
            {
                for (int j = 0; j < rows; j++)
                {
                    this.fParameterCovariance[j, j] = Math.Pow(aStdDev[j] / aExpectation[j], 2.0);
                }
            }
        }

        private void FillJacobianPrediction()
        {
            int aWidth = this.fParameterCovariance.ColumnCount;
            this.fJacobianPrediction.SetDimensions(1, aWidth);
            // The prediction Jacobian is a plain copy of the gradient row, with Vector[0] cleared.
            this.InterpolateGradient(ref this.fJacobianPrediction.Matrix[0]);
            this.fJacobianPrediction.Vector[0] = 0.0;
        }

        private void InterpolateGradient(ref double[] aMatrixRow)
        {
            int nStochastics = aMatrixRow.Length;
            for (int nStochastic = 0; nStochastic < nStochastics; nStochastic++)
            {
                aMatrixRow[nStochastic] = this.fGradient[0, nStochastic];
            }
        }

        private void DeterminePredictionCovariance(ref FOSM.BoundCalculationRec aBoundValue)
        {
            // product = C · Jᵀ is a column of length n, and J · product is the 1 × 1 variance.
            // Continuing the example with deviation 1: the relative variance is (1/10)² = 0.01, so
            // the variance is 20 · 0.01 · 20 = 4 and Stdv is 2.
            TMatrix transposedGradient = fJacobianPrediction.Transpose();
            TMatrix product = this.fParameterCovarianceUpdate.Multiply(transposedGradient);
            this.fPredictionCovariance = this.fJacobianPrediction.Multiply(product);

            for (int i = 0; i < product.ColumnCount; i++)
            {
                for (int j = 0; j < product.RowCount; j++)
                {
                    // Alphas[j] = sqrt(|J_j · (C·Jᵀ)_j|) is the share of stochast j. When every
                    // term is non-negative, their squares add up to the variance. The outer loop
                    // runs once, since product has one column.
                    aBoundValue.Alphas[j] = Math.Sqrt(Math.Abs(fJacobianPrediction[i, j] * product[j, i]));
                }
            }

            for (int i = 0; i < fPredictionExpectation.Length; i++)
            {
                fPredictionCovariance.Vector[i] = fPredictionExpectation[i];
            }
        }

        /// <summary>
        /// Result of CalculateBound: the per-stochast shares, and the mean and deviation of the
        /// z-value.
        /// </summary>
        private struct BoundCalculationRec
        {
            public double[] Alphas;
            public double EMean;
            public double Stdv;
        }
    }
}
