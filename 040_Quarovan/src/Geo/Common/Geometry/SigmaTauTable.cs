/*
 * Holds an ordered list of sigma–tau points and can copy them, compare them, check them and read
 * shear strength from them by piecewise linear interpolation. Validate turns each broken rule into
 * an error result with a translated message that names the points property.
 * DetermineStrengthParametersForGivenSigmaValue walks consecutive pairs of points to find the
 * segment that contains a given sigma. From that segment it derives tau, the segment's slope angle
 * and its tau-axis intercept. The interpolation relies on the shape that Validate enforces: at
 * least two points, the first sigma at zero and sigmas strictly rising.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.Geo.Common.Geometry
{
    /// <summary>
    /// Summary description for SigmaTauTable.
    /// </summary>
    public class SigmaTauTable
    {
        #region Public methods
        /// <summary>
        /// Assigns the specified sigma tau table.
        /// </summary>
        /// <param name="sigmaTauTable">The sigma tau table.</param>
        public void Assign(SigmaTauTable sigmaTauTable)
        {
            // The list is cleared first so that afterwards it holds only the source points. Each
            // point is re-created from its Sigma and Tau, so later edits to points in one table do
            // not touch the other.
            SigmaTauTablePoints.Clear();
            foreach (SigmaTauTablePoint aSigmaTauTablePoint in sigmaTauTable.SigmaTauTablePoints)
            {
                SigmaTauTablePoints.Add(new SigmaTauTablePoint(aSigmaTauTablePoint.Sigma, aSigmaTauTablePoint.Tau));
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        public ValidationResult[] Validate()
        {
            var validationResults = new List<ValidationResult>();
            // With zero or one point the method returns this single error at once.
            // IsFirstSigmaZero reads the first point and would fail on an empty list, and no
            // segment exists to interpolate on.
            if (SigmaTauTablePoints.Count <= 1)
            {
                var validationResult = new ValidationResult(ValidationResultType.Error,
                                                            TranslateHelper.Translate(this, "SigmaTauNotEnoughPoints"), this,
                                                            StaticReflection.GetMemberName<SigmaTauTable>(this,
                                                                                                            sl => sl.SigmaTauTablePoints),
                                                            "");
                validationResults.Add(validationResult);
                return (validationResults.ToArray());
            }

            // From here on, each failing check adds its own error, so one table can yield up to
            // three results; an empty array means the table passed.
            if (ContainsNegatives())
            {
                var validationResult = new ValidationResult(ValidationResultType.Error,
                                                            TranslateHelper.Translate(this, "SigmaTauNegativeStressValues"), this,
                                                            StaticReflection.GetMemberName<SigmaTauTable>(this,
                                                                                                           sl =>
                                                                                                           sl.
                                                                                                               SigmaTauTablePoints),
                                                            "");
                validationResults.Add(validationResult);
            }

            if (!IsFirstSigmaZero())
            {
                var validationResult = new ValidationResult(ValidationResultType.Error,
                                                            TranslateHelper.Translate(this,
                                                                                       "SigmaTauFirstNormalStressValueNotZero"), this,
                                                            StaticReflection.GetMemberName<SigmaTauTable>(this,
                                                                                                           sl =>
                                                                                                           sl.
                                                                                                               SigmaTauTablePoints),
                                                            "");
                validationResults.Add(validationResult);
            }

            if (NormalStressValuesAreNotStrictlyAscending())
            {
                var validationResult = new ValidationResult(ValidationResultType.Error,
                                                            TranslateHelper.Translate(this,
                                                                                       "SigmaTauNormalStressValuesNotStrictlyAscending"),
                                                            this,
                                                            StaticReflection.GetMemberName<SigmaTauTable>(this,
                                                                                                           sl =>
                                                                                                           sl.
                                                                                                               SigmaTauTablePoints),
                                                            "");
                validationResults.Add(validationResult);
            }
            return (validationResults.ToArray());
        }

        /// <summary>
        /// Determines the strength parameters for a given sigma value.
        /// </summary>
        /// <param name="sigma">The sigma.</param>
        /// <param name="tauMultiplier">The tau multiplier.</param>
        /// <param name="tau">The tau.</param>
        /// <param name="cohesion">The cohesion.</param>
        /// <param name="phi">The phi.</param>
        public void DetermineStrengthParametersForGivenSigmaValue(double sigma, double tauMultiplier, out double tau,
                                                                  out double cohesion, out double phi)
        {
            // All outputs start at zero. They stay zero when no segment matches, for example when
            // sigma lies below the first point and is not within 0.0001 of it.
            cohesion = 0.0;
            phi = 0.0;
            tau = 0.0;

            if (sigma < 0.0)
            {
                tau = 0.0;
            }
            // The table must hold at least one point or this index fails. Above the last sigma,
            // tau is capped at the last tau times the multiplier with a zero angle, and the loop
            // normally finds no segment and keeps these values.
            if (sigma > SigmaTauTablePoints[SigmaTauTablePoints.Count - 1].Sigma)
            {
                cohesion = SigmaTauTablePoints[SigmaTauTablePoints.Count - 1].Tau * tauMultiplier;
                phi = 0.0;
                tau = cohesion;
            }

            bool found = false;
            // Pairs (i-1, i) are tried in order and the loop stops at the first match. At a point
            // shared by two segments, the earlier segment therefore supplies the gradient.
            for (int i = 1; i < SigmaTauTablePoints.Count && !found; i++)
            {
                var tau1 = SigmaTauTablePoints[i - 1].Tau * tauMultiplier;
                var tau2 = SigmaTauTablePoints[i].Tau * tauMultiplier;

                var sigma1 = SigmaTauTablePoints[i - 1].Sigma;
                var sigma2 = SigmaTauTablePoints[i].Sigma;

                // This branch only matches points up to the second-to-last; the last point is
                // matched through the sigma2 branch below.
                if (sigma.AlmostEquals(sigma1, 0.0001))
                {
                    tau = tau1;
                    found = true;
                }
                else if (sigma >= sigma1 && sigma <= sigma2)
                {
                    if (sigma.AlmostEquals(sigma2, 0.0001))
                    {
                        tau = tau2;
                        found = true;
                    }
                    else
                    {
                        // pos is the fraction of the way from sigma1 to sigma2; for example, sigma
                        // 25 between 0 and 100 gives 0.25.
                        double pos = (sigma - sigma1)/(sigma2 - sigma1);
                        tau = GeneralMathRoutines.LinearInterpolate(tau1, tau2, pos);
                        found = true;
                    }
                }
                if (found)
                {
                    // Example: points (0,10) and (100,60) with multiplier 1 and sigma 50 give
                    // gradient 0.5, so phi = atan(0.5) ≈ 26.57 degrees and cohesion = 60 − 0.5·100
                    // = 10, the segment line's value at sigma zero. The multiplier scales both
                    // taus first, so it scales gradient and cohesion as well.
                    var gradient = (tau2 - tau1)/(sigma2 - sigma1);
                    phi = Math.Atan(gradient)*(180.0/Math.PI);
                    cohesion = tau2 - gradient*sigma2;
                }
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal.
        /// </summary>
        /// <param name="sigmaTauTable">The sigma tau table.</param>
        /// <returns></returns>
        public bool IsEqual(SigmaTauTable sigmaTauTable)
        {
            // The comparison is order-sensitive: points are matched by index, and each Sigma and
            // Tau must agree within 0.0001.
            if (SigmaTauTablePoints.Count != sigmaTauTable.SigmaTauTablePoints.Count)
            {
                return false;
            }

            for (int i = 0; i < SigmaTauTablePoints.Count; i++)
            {
                if (!SigmaTauTablePoints[i].Tau.AlmostEquals(sigmaTauTable.SigmaTauTablePoints[i].Tau, 0.0001) ||
                    !SigmaTauTablePoints[i].Sigma.AlmostEquals(sigmaTauTable.SigmaTauTablePoints[i].Sigma, 0.0001))
                {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Determines whether there are any negatives in the table.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [contains negatives]; otherwise, <c>false</c>.
        /// </returns>
        private bool ContainsNegatives()
        {
            var containsNegatives = false;
            for (int i = 0; i < SigmaTauTablePoints.Count; i++)
            {
                // A point counts when either its Sigma or its Tau falls below zero under
                // ComputeDoubles with a 0.001 tolerance. The loop keeps going after a hit, but
                // only the true/false result matters.
                if (ComputeDoubles.IsLessThan(SigmaTauTablePoints[i].Sigma, 0.0, 0.001) ||
                    ComputeDoubles.IsLessThan(SigmaTauTablePoints[i].Tau, 0.0, 0.001))
                {
                    containsNegatives = true;
                }
            }
            return containsNegatives;
        }

        private bool IsFirstSigmaZero()
        {
            // Zero is judged with a 1e-4 tolerance, and the list must hold at least one point,
            // which Validate ensures before calling this.
            return Math.Abs(SigmaTauTablePoints[0].Sigma) < 1e-4;
        }

        private bool NormalStressValuesAreNotStrictlyAscending()
        {
            var increasing = false;
            for (int i = 0; i < SigmaTauTablePoints.Count - 1; i++)
            {
                // Example: sigmas 0, 50, 50 flag the second pair. The flag named increasing
                // becomes true whenever a step is equal or falling within 0.001.
                if (ComputeDoubles.IsLessThanOrEqualTo(SigmaTauTablePoints[i + 1].Sigma, SigmaTauTablePoints[i].Sigma, 0.001))
                {
                    increasing = true;
                }
            }
            return increasing;
        }

        #endregion

        /// <summary>
        /// Gets the sigma tau table points.
        /// </summary>
        /// <value>
        /// The sigma tau table points.
        /// </value>
        public List<SigmaTauTablePoint> SigmaTauTablePoints { get; } = new List<SigmaTauTablePoint>();
    }
}
