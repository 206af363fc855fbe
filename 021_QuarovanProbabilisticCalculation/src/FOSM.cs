/*
 * Estimates the mean and standard deviation of the z-function by first-order second-moment
 * propagation and returns them as a normal Stochast. GetBandWidth gathers means, deviations and
 * correlations and calls CalculateBound, whose steps must run in order. DeterminePredictions
 * evaluates z at the means and with each mean raised by 1 percent to get a relative gradient;
 * FillParameterCovariance builds the covariance of relative deviations; FillJacobianPrediction
 * copies the gradient into a 1-by-n matrix; DeterminePredictionCovariance forms J C J^T. The
 * matrices are fields so these steps can share them, and each CalculateBound call sets them up
 * again.
 */
using System;
using System.Collections.Generic;

using Quarovan.Standard.Logging;
using Quarovan.Mathematics;

namespace Quarovan.Probabilistic.Calculation
{
    public class FOSM : BandWidthCalculator
    {
        private TMatrix
            fGradient;

        private TMatrix
            fJacobianPrediction;

        private TMatrix
            fParameterCovariance;

        private TMatrix
            fParameterCovarianceUpdate;

        private TMatrix
            fPredictionCovariance;

        /// <summary>
        /// z at the mean point; it is copied into the prediction covariance's Vector and read back
        /// as the mean.
        /// </summary>
        private double[] fPredictionExpectation;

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
            var expectations = new double[nstochasts];
            var deviations = new double[nstochasts];

            for (var i = 0; i < nstochasts; i++)
            {
                expectations[i] = varyingStochasts[i].Mean;
                deviations[i] = varyingStochasts[i].Deviation;

                // Means smaller than 0.01 in size, including negative ones such as -0.005, become
                // +0.01, because the covariance and the gradient are scaled relative to the mean.
                if(Math.Abs(expectations[i])<0.01)
                {
                    expectations[i] = 0.01;
                }
            }

            var correlations = this.correlation;
            // Without a correlation matrix the stochasts are treated as uncorrelated, using the
            // identity.
            if(correlations == null)
            {
                correlations = new double[nstochasts, nstochasts];
                for (var i = 0; i < nstochasts; i++)
                {
                    correlations[i, i] = 1;
                }
            }

            BoundCalculationRec rec = new BoundCalculationRec()
            {
                Alphas = new double[nstochasts]
            };

            // Exceptions are logged and rethrown, so that no result with rec's default zero mean
            // and deviation is returned.
            try
            {
                CalculateBound(stochasticCount, expectations, deviations, correlations, ref rec);

            }
            catch (Exception ex)
            {
                LogManager.Add(
                    new LogMessage(LogMessageType.Error,this, ex.ToString()));
                throw;
            }

            // The mean is z at the (possibly clamped) means; the standard deviation is the square
            // root of J C J^T.
            return new Stochast("Value", DistributionType.Normal, 
                new double[]
                    { rec.EMean, rec.Stdv });
        }

        /// <summary>
        /// Fills aBoundValues with the z mean, its standard deviation and the per-stochast alphas,
        /// then converts the duplicated relative covariance back to absolute units.
        /// </summary>
        private void CalculateBound(int aStochasticCount, 
                                    double [] aExpectation,
                                    double [] aStdDev,
                                    double[,] aCorrelation,
                                    ref BoundCalculationRec aBoundValues)
        {
            fParameterCovariance = new TMatrix();
            fJacobianPrediction = new TMatrix();
            fGradient = new TMatrix();

            // Order matters: the gradient must exist before FillJacobianPrediction copies it, and
            // the covariance must exist before it is duplicated.
            DeterminePredictions(aExpectation);
            FillParameterCovariance(aExpectation, aStdDev, aCorrelation);
            FillJacobianPrediction();

            fPredictionCovariance = null;
            fParameterCovarianceUpdate = null;
            // The prediction uses this duplicate while it is still relative; it is scaled to
            // absolute values only afterwards.
            fParameterCovarianceUpdate = fParameterCovariance.Duplicate();
            DeterminePredictionCovariance(ref aBoundValues);

            aBoundValues.Stdv = Math.Sqrt(fPredictionCovariance[0, 0]);
            aBoundValues.EMean = fPredictionCovariance.Vector[0];

            for (var i = 0; i < aStochasticCount; i++)
            {
                // Multiplying by both means turns rho*CV_i*CV_j back into rho*sd_i*sd_j; e.g. CV
                // 0.2 at mean 10 gives a variance of 0.04*100 = 4.
                for (var j = 0; j < aStochasticCount; j++)
                {
                    // normal stdev update; 
                    fParameterCovarianceUpdate[i,j] = fParameterCovarianceUpdate[i,j]*aExpectation[i]*aExpectation[j];
                }

                // A negative variance on the diagonal is logged as a warning and replaced by 1E-5.
                if (fParameterCovarianceUpdate[i, i] < 0)
                {
                    var message = "Updated standard deviation " + i 
                                  + " amounts " + Convert.ToString(fParameterCovarianceUpdate[i, i]) 
                                  + ". Set to " + Convert.ToString(0.00001) + '.' ;
                    LogManager.Add(
                        new LogMessage(LogMessageType.Warning,this, message));
                    fParameterCovarianceUpdate[i, i] = 1E-5;
                }
            }
        }

        /// <summary>
        /// Evaluates z at the means and at n points where one mean is multiplied by 1.01, all in
        /// one batch. It stores z at the means and a gradient per relative change, (z_i -
        /// z_0)/0.01; e.g. z_0 = 10 and z_i = 10.2 give 20.
        /// </summary>
        private void DeterminePredictions(double[] expectation)
        {
            var uvalues = new List<double[]>();
            var uexpect = new double[expectation.Length];

            for (int i = 0; i < expectation.Length; i++)
            {
                // Each stochast maps its mean to u-space, since the z evaluations take u-vectors.
                // Index 0 is the base point, and index i+1 is the point with stochast i raised.
                uexpect[i] = varyingStochasts[i].GetUFromX(expectation[i]);
            }
            uvalues.Add(uexpect);
            for (int i = 0; i < expectation.Length; i++)
            {
                var utemp = new double[expectation.Length];
                for (int k = 0; k < expectation.Length; k++)
                {
                    if (k == i) { utemp[k] = varyingStochasts[k].GetUFromX(expectation[k] * (1.01)); }
                    else { utemp[k] = uexpect[k];}
                }
                uvalues.Add(utemp);
            }

            double[] zvalues = GetZValues(uvalues);
            
            double aExpectation = zvalues[0];
            int aStochasticCount = expectation.Length;

            fGradient.SetDimensions(1, aStochasticCount);
            fPredictionExpectation = new double[1];
            for (int i = 0; i < aStochasticCount; i++)
            {
                // Each gradient slot first holds z_0, which the loop below turns into a difference
                // quotient in place.
                fGradient[0, i] = aExpectation;
            }
            fGradient.Vector[0] = aExpectation;
            fPredictionExpectation[0] = aExpectation;

            for (int j = 0; j < aStochasticCount; j++)
            {
                aExpectation = zvalues[j + 1];
                for (int i = 0; i < 1; i++)
                {
                    fGradient[i, j] = (aExpectation - fGradient[i, j]) / (1.01 - 1.0);
                }
            }
        }

        /// <summary>
        /// Builds the covariance of relative deviations, rho_ij*(sd_i/mu_i)*(sd_j/mu_j); together
        /// with the relative gradient, J C J^T comes out in absolute units of z. Example: sd 2 at
        /// mean 10 gives a diagonal entry of 0.04.
        /// </summary>
        private void FillParameterCovariance(double[] aExpectation, double[] aStdDev, double[,] aCorrelation)
        {
            int aStochasticCount = aExpectation.Length;
            for (int i = 0; i < aStochasticCount; i++)
            {
                if (aExpectation[i] == 0.0)
                {
                    throw new Exception("All elements of aExpection must be <> 0.");
                }
            }
            this.fParameterCovariance.SetDimensions(aStochasticCount, aStochasticCount);
            // A correlation matrix of another size is ignored, and only the diagonal variances are
            // filled.
            if (aCorrelation.GetLength(0) == aStochasticCount)
            {
                for (int i = 0; i < aStochasticCount; i++)
                {
                    for (int j = 0; j < aStochasticCount; j++)
                    {
                        this.fParameterCovariance[i, j] =
                            aCorrelation[i, j]*aStdDev[i]/aExpectation[i]*aStdDev[j]/aExpectation[j];
                    }
                }
            }
            else
            {
                for (int i = 0; i < aStochasticCount; i++)
                {
                    this.fParameterCovariance[i, i] = Math.Pow(Convert.ToDouble(aStdDev[i]/aExpectation[i]), 2.0);
                }
            }
        }

        private void FillJacobianPrediction()
        {
            // The number of stochasts is read from the covariance, so FillParameterCovariance must
            // run first.
            int aStochasticCount = this.fParameterCovariance.ColumnCount;
            this.fJacobianPrediction.SetDimensions(1, aStochasticCount);
            // The Jacobian's first row is filled in place with the gradient; its Vector entry is
            // then zeroed.
            this.InterpolateGradient(ref this.fJacobianPrediction.Matrix[0]);
            this.fJacobianPrediction.Vector[0] = 0.0;
        }

        private void InterpolateGradient(ref double[] aMatrixRow)
        {
            for (int i = 0; i < aMatrixRow.Length; i++)
            {
                aMatrixRow[i] = this.fGradient[0, i];
            }
        }

        private void DeterminePredictionCovariance(ref BoundCalculationRec aBoundValue)
        {
            // Despite their names, these locals are J^T and C*J^T, both n-by-1; the product
            // J*(C*J^T) is the 1-by-1 variance of z.
            TMatrix aStochasticCount = this.fJacobianPrediction.Transpose();
            TMatrix aExpectation = this.fParameterCovarianceUpdate.Multiply(aStochasticCount);
            this.fPredictionCovariance = this.fJacobianPrediction.Multiply(aExpectation);

            for (int i = 0; i < aExpectation.ColumnCount; i++)
            {
                for (int j = 0; j < aExpectation.RowCount; j++)
                {
                    // Alpha_j is the square root of stochast j's term J_j*(C J^T)_j; the terms of
                    // all j sum to the variance before the absolute value is taken.
                    aBoundValue.Alphas[j] = Math.Sqrt(Math.Abs(this.fJacobianPrediction[i, j]*aExpectation[j, i]));
                }
            }
            for (int i = 0; i < this.fPredictionExpectation.Length; i++)
            {
                // The result's Vector carries z at the means, which CalculateBound reads as EMean.
                this.fPredictionCovariance.Vector[i] = this.fPredictionExpectation[i];
            }
        }

        /// <summary>
        /// Passed by ref, so the values set in CalculateBound reach GetBandWidth.
        /// </summary>
        private struct BoundCalculationRec
        {
            public double[] Alphas;
            public double EMean;
            public double Stdv;
        }

    }
}
