/*
 * Computes the resisting moment that one nail adds to a circular slip surface. GetResistingMoment
 * finds where the nail segment crosses the circle and reads soil reaction, stiffness length and
 * capacity values there from the shared StressCalculation. It then picks an axial-only, shear-only
 * or combined force state from the angle between the nail and the circle's tangent. The combined
 * state is taken from an envelope of pull-out, Criterium3 and Criterium4 limits, sampled at
 * candidate normal forces. The forces are turned into a moment about the circle centre and divided
 * by the horizontal spacing. StressCalculation and Nail are dereferenced without checks, so both
 * must be set before the call.
 */
using Quarovan.Geo.Common.Geometry;
using Quarovan.MacroStability.Data;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;
using System;
using System.Collections.Generic;

namespace Quarovan.MacroStability.Calculation
{
    public class NailMoment
    {
        public StressCalculation StressCalculation { get; set; }
        public Nail Nail { get; set; }

        public double GetResistingMoment(Circle circle, out NailOutput nailOutput)
        {
            var neededMoment = 0.0;
            // A nail that does not cross the circle returns 0 and leaves nailOutput null, which
            // ReinforcementsModel uses to skip it.
            nailOutput = null;

            var point = FindIntersectionPoints(circle);
            if (point == null) return neededMoment;

            nailOutput = new NailOutput();
            var parameters = CalculateNeededParameters(point);
            // Angle of the line from the crossing point to the circle centre; the guard returns
            // ±π/2 when that line is vertical.
            var alpha1 = DArctan2(circle.Zcentre - point.Z, circle.Xcentre - point.X);
            // Nail direction is converted from degrees to radians and turned by π, so a direction
            // of 180° gives 2π, which the next check snaps back to 0.
            var alpha2 = Nail.Direction * Math.PI / 180.0 + Math.PI;
            if (Math.Abs(alpha2 - (2 * Math.PI)) < 1.0E-5)
            {
                alpha2 = 0.0;
            }
            var alpha = alpha2 - alpha1;
            // A nail along the radius (alpha 0) gives π/2 and lands in the shear-only branch; a
            // nail along the tangent (|alpha| π/2) gives 0 and lands in the axial-only branch.
            // CriticalAngle is compared with this radian value directly.
            var alphaAngle = (Math.PI / 2.0) - Math.Abs(alpha);

            double afn;
            double afd;

            if (Math.Abs(alphaAngle) <= Nail.CriticalAngle)
            {
                // Axial force is capped by both the pull-out capacity along the anchored length
                // and the nail's MaxPullForce.
                afn = Math.Min(CalculateLateralMax(parameters, point), Nail.MaxPullForce);
                afd = 0.0;
            }
            else if (Math.Abs(alphaAngle) >= (Math.PI / 2) - Nail.CriticalAngle)
            {
                afn = 0.0;
                afd = CalculateFdMaxShearOnly(parameters);
            }
            else
            {
                // The returned point holds the normal force in X and the shear force in Z.
                var fdFn = CalculateFdAndFn(parameters, alphaAngle);
                afn = fdFn.X;
                afd = fdFn.Z;
            }

            nailOutput.Key = Nail.Key;
            nailOutput.NormalForce = afn;
            nailOutput.ShearForce = afd;

            // The chosen force is re-split along alphaAngle. For example, afn 3 and afd 4 give
            // fmax 5 and nailAngle about 0.927; with alphaAngle also 0.927, fn becomes 5 and fd
            // becomes 0.
            var fmax = Math.Sqrt(afn * afn + afd * afd);
            var nailAngle = DArctan(afd, afn);
            var deltaAngle = alphaAngle - nailAngle;
            var fn = fmax * Math.Cos(deltaAngle);
            var fd = fmax * Math.Sin(deltaAngle);

            var upliftReductionFactor = StressCalculation.GetUpliftReductionFactor(point.X, point.Z);
            var calcFriction = StressCalculation.GetCalcFriction(point.X, point.Z, upliftReductionFactor, LimitType.None);
            // The fd part adds resistance as |fd|·tan(φ) at the crossing point, times the radius
            // as lever arm; the fn part acts directly with the radius as arm.
            var extraFriction = Math.Abs(fd) * Math.Tan(calcFriction * Math.PI / 180.0) * circle.Radius;
            var drivingMoment = Math.Abs(fn) * circle.Radius;
            neededMoment = extraFriction + drivingMoment;
            // The output keeps the moment for one nail; only the returned value is divided by the
            // spacing.
            nailOutput.ResistingMoment = neededMoment;

            // A zero or negative spacing leaves the per-nail moment unchanged.
            if (Nail.HorizontalSpacing > 0)
            {
                neededMoment /= Nail.HorizontalSpacing;
            }
            return neededMoment;
        }

        private Point2D FindIntersectionPoints(Circle circle)
        {
            var intersects = Routines2D.IntersectCircleline(circle.Xcentre, circle.Zcentre, circle.Radius,
                Nail.X, Nail.XEnd, Nail.Z, Nail.ZEnd);
            if (intersects.Count == 1) return intersects[0];
            // With two crossings, the second entry returned by IntersectCircleline is used.
            if (intersects.Count > 1) return intersects[1];
            return null;
        }

        private NailCircleParameters CalculateNeededParameters(Point2D point)
        {
            var parameters = new NailCircleParameters();

            // Whichever is larger, bar or grout, governs the lateral and pull-out capacities.
            parameters.Diameter = Math.Max(Nail.DiameterNail, Nail.DiameterGrout);

            var stress = StressCalculation.GetEffectiveStress(point.X, point.Z);
            parameters.Pu = CalculatePu(point, stress);

            var soil = StressCalculation.GetSoil(point.X, point.Z);
            var e = GetEs(soil, stress);
            // The stiffness is floored at 1.0 so that the fourth root below never divides by zero.
            e = Math.Max(e, 1.0);

            // Elastic length L0 = (4·EI/Es)^¼. For example, EI 4 and Es 16 give (16/16)^¼ = 1, and
            // the 1e-5 floor keeps later divisions by L0 finite.
            parameters.L0 = Math.Max(1.0E-5, Math.Pow(4.0 * Nail.BendingStiffness / e, 0.25));
            parameters.Crit1 = CalculateLateralMax(parameters, point);
            // Crit2 bounds the shear force at any normal force; CalculateFdMaxShearOnly uses the
            // same product.
            parameters.Crit2 = 0.5 * parameters.Pu * parameters.Diameter * parameters.L0;
            return parameters;
        }

        private double CalculatePu(Point2D point, double stress)
        {
            if (Nail.UseLateralStress)
            {
                var distance = Routines2D.Compute2DDistance(point.X, point.Z, Nail.X, Nail.Z);
                // With a user lateral-stress curve, Pu is read at the crossing's distance from the
                // nail start instead of being derived from soil.
                return Nail.LateralStressCurve.GetSigmaAtDistance(distance);
            }

            var soil = StressCalculation.GetSoil(point.X, point.Z);
            var upliftReductionFactor = StressCalculation.GetUpliftReductionFactor(point.X, point.Z);
            var modelShearStrength = soil.ShearStrengthModel;
            var modelUsesFriction = modelShearStrength == ShearStrengthModel.MohrCoulomb ||
                                    modelShearStrength == ShearStrengthModel.SigmaTauTable;
            if (modelUsesFriction)
            {
                var sin2PhiAtFailure = Math.Sin(StressCalculation.GetCalcFriction(point.X, point.Z, upliftReductionFactor,
                                                    LimitType.None) * Math.PI / 180.0);
                // Passive coefficient from the friction angle: φ 30° gives sin 0.5 and kp 3, so Pu
                // = 9·σ'.
                var kp = (1.0 + sin2PhiAtFailure) / (1.0 - sin2PhiAtFailure);
                return 3.0 * stress * kp;
            }

            double optCohesion;
            var cohesion = StressCalculation.GetCalcCohesion(point.X, point.Z, upliftReductionFactor, out optCohesion,
                                                             LimitType.None);
            // Models without a friction angle use 9·cohesion as the lateral limit stress.
            return 9.0 * cohesion;
        }

        private double GetEs(SoilProperties soil, double effectiveStress)
        {
            // With a rheological coefficient of 0 the numerator is 0, so Es is 0 and the caller's
            // floor of 1.0 takes over.
            return (effectiveStress * soil.RheologicalCoefficient) / (soil.RRatio *
                    (2.0 / 9.0 * Math.Pow(2.65, soil.RheologicalCoefficient) + soil.RheologicalCoefficient / 6.0));
        }

        /// <summary>
        /// Pull-out capacity = bond stress * pi * D * anchored length. With facing the length is
        /// measured to the nail end; without, the shorter side of the crossing is used, sampling
        /// bond stress at its midpoint.
        /// </summary>
        private double CalculateLateralMax(NailCircleParameters parameters, Point2D intersection)
        {
            double tauMaximalLateral;
            double length;
            double x;

            if (Nail.UseFacing)
            {
                length = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.XEnd, Nail.ZEnd);
                x = 0.5 * (intersection.X + Nail.XEnd);
                var z = 0.5 * (intersection.Z + Nail.ZEnd);
                tauMaximalLateral = GetTauMax(x, z);
            }
            else
            {
                var dxEnd = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.XEnd, Nail.ZEnd);
                var dx = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.X, Nail.Z);
                // When both sides are equally long, the side toward the nail start is used.
                if (dxEnd < dx)
                {
                    length = dxEnd;
                    x = 0.5 * (intersection.X + Nail.XEnd);
                    var z = 0.5 * (intersection.Z + Nail.ZEnd);
                    tauMaximalLateral = GetTauMax(x, z);
                }
                else
                {
                    length = dx;
                    x = 0.5 * (intersection.X + Nail.X);
                    var z = 0.5 * (intersection.Z + Nail.Z);
                    tauMaximalLateral = GetTauMax(x, z);
                }
            }

            return tauMaximalLateral * parameters.Diameter * length * Math.PI;
        }

        private Point2D CalculateFdAndFn(NailCircleParameters parameters, double alphaAngle)
        {
            var xs = new List<double>();

            var fxmax = parameters.Crit1;
            var fx3 = Criterium3Invert(0);
            var fx4 = Criterium4Invert(parameters, 0);

            // fxmax2 is the smallest normal force at zero shear among the pull-out, Criterium3 and
            // Criterium4 limits, and becomes the upper end of the candidate list.
            var fxmax2 = fxmax;
            if (fx3 < fxmax2)
            {
                fxmax2 = fx3;
            }
            if (fx4 < fxmax2)
            {
                fxmax2 = fx4;
            }

            // Strain at rest condition is neglected so 0 and critical value are placed to know the interval
            xs.Insert(0, 0);
            xs.Insert(1, fxmax2);
            AddXCoordinate(xs, fxmax); // lateral capacity criterion
            AddXCoordinate(xs, fx3);
            AddXCoordinate(xs, fx4);

            // Each criterion is inverted at Fd = Crit2 to find where it crosses that shear cap.
            var fx = Criterium3Invert(parameters.Crit2);
            AddXCoordinate(xs, fx); // pull-out capacity criterion

            fx = Criterium4Invert(parameters, parameters.Crit2);
            AddXCoordinate(xs, fx); // buckling capacity

            var intersectionTuple = CalcIntersectionCrit3AndCrit4(parameters);
            fx = intersectionTuple.Item2;
            var tRes = intersectionTuple.Item1;
            // Only a true crossing of criteria 3 and 4 adds a candidate; the other outcomes are
            // ignored here.
            if (tRes == IntersectType.Intersect)
            {
                AddXCoordinate(xs, fx);
            }

            var fdFn = new List<Point2D>();
            for (var i = 0; i < xs.Count; i++)
            {
                var fnxs = xs[i];
                // Each candidate normal force is paired with the lowest shear that Crit2,
                // Criterium3 and Criterium4 allow, which traces the envelope.
                var fdxs = GetLowestFd(parameters, fnxs);
                fdFn.Add(new Point2D(fnxs, fdxs));
                if (Math.Abs(parameters.Crit1 - fnxs) < 1.0E-6)
                {
                    // At the pull-out capacity the envelope also gets a zero-shear corner point.
                    fdFn.Add(new Point2D(fnxs, 0.0));
                }
            }

            var distanceMax = 0.0;
            var imax = 0;
            for (var i = 0; i < fdFn.Count; i++)
            {
                // For Fn 0 the division yields infinity and Atan gives π/2; a (0,0) point yields
                // NaN, fails the comparison and is never picked.
                var deltaAlpha = Math.Abs(alphaAngle) - Math.Atan(fdFn[i].Z / fdFn[i].X);
                // The envelope point is projected onto the direction at |alphaAngle|, and the
                // point reaching farthest wins; if none is positive, the first point (Fn 0) is
                // returned.
                var distance = Math.Sqrt(fdFn[i].X * fdFn[i].X + fdFn[i].Z * fdFn[i].Z) * Math.Cos(deltaAlpha);
                if (distance > distanceMax)
                {
                    distanceMax = distance;
                    imax = i;
                }
            }
            return fdFn[imax];
        }

        private static void AddXCoordinate(List<double> xValues, double x)
        {
            const double eps = 1.0e-6;
            var contained = false;

            // Only values above 0 and more than 1e-6 below the current last entry are taken, so
            // the end value set first bounds all later candidates; values within eps of an
            // existing entry are skipped.
            if (x < xValues[xValues.Count - 1] - 1.0E-6 && x > 0.0)
            {
                for (var j = 1; j <= xValues.Count; j++)
                {
                    if (Math.Abs(x - xValues[j - 1]) < eps)
                    {
                        contained = true;
                    }
                }

                if (!contained)
                {
                    var location = 1;
                    while (x < xValues[location - 1] && location < xValues.Count)
                    {
                        ++location;
                    }

                    for (var i = xValues.Count - 1; i > location; i--)
                    {
                        xValues.Insert(i, xValues[i - 1]);
                    }

                    xValues.Insert(location, x);
                }
            }
        }

        private double GetLowestFd(NailCircleParameters parameters, double ax)
        {
            var fdProfile = parameters.Crit2;

            // Crit2 is the starting cap; each criterion can only lower it.
            var possibleFd = Criterium3(ax);
            if (possibleFd < fdProfile)
            {
                fdProfile = possibleFd;
            }

            possibleFd = Criterium4(parameters, ax);
            if (possibleFd < fdProfile)
            {
                fdProfile = possibleFd;
            }

            return fdProfile;
        }

        private double Criterium3(double afn)
        {
            var afd = 0.0;
            if (Nail.MaxPullForce > afn)
            {
                // Ellipse limit Fd = ½·√(T² − Fn²): T 100 and Fn 60 give 40, and Fn at or above T
                // gives 0.
                afd = 0.5 * Math.Sqrt(Nail.MaxPullForce * Nail.MaxPullForce - afn * afn);
            }
            return afd;
        }

        private double Criterium3Invert(double afd)
        {
            var fn = 0.0;
            if (Nail.MaxPullForce > 2 * afd)
            {
                // Inverse of Criterium3: Fd 40 with T 100 gives √(10000 − 6400) = 60; Fd of T/2 or
                // more gives 0.
                fn = Math.Sqrt(Nail.MaxPullForce * Nail.MaxPullForce - 4 * afd * afd);
            }
            return fn;
        }

        private double Criterium4(NailCircleParameters parameters, double afn)
        {
            var afd = Nail.MaxPullForce;

            if (Nail.MaxPullForce > 0)
            {
                var q = afn / Nail.MaxPullForce;
                if (Nail.MaxPullForce > afn)
                {
                    // Fd = e1·(1 − q²) + e2 with q = Fn/T; when T is not positive or Fn reaches T,
                    // the result is MaxPullForce itself.
                    afd = 1.62 * Nail.PlasticMoment / parameters.L0 * (1.0 - q * q) +
                          0.24 * parameters.Pu * parameters.Diameter * parameters.L0;
                }
            }

            return afd;
        }

        private double Criterium4Invert(NailCircleParameters parameters, double fd)
        {
            var fn = 0.0;
            var eigenfd = 1.62 * Nail.PlasticMoment / parameters.L0;
            var eigenfd2 = 0.24 * parameters.Pu * parameters.Diameter * parameters.L0;

            if (fd < eigenfd + eigenfd2)
            {
                // Solves e1·(1 − (Fn/T)²) + e2 = Fd for Fn: e1 10, e2 5, T 100 and Fd 0 give
                // 100·√1.5 ≈ 122.5, so the result can exceed T.
                fn = -(Nail.MaxPullForce * Nail.MaxPullForce / eigenfd) * (fd - eigenfd - eigenfd2);
                fn = Math.Sqrt(fn);
            }
            return fn;
        }

        private Tuple<IntersectType, double, double> CalcIntersectionCrit3AndCrit4(NailCircleParameters parameters)
        {
            double fn = 0.0;
            double fd = 0.0;
            var tRes = IntersectType.Unexpected;

            try
            {
                // find intersection between criteria 3 and 4
                var eigenfd = 1.62 * Nail.PlasticMoment / parameters.L0;
                var eigenfd2 = 0.24 * parameters.Pu * parameters.Diameter * parameters.L0;

                // Smaller root of a·v² − v + b = 0; a non-positive discriminant 1 − 4ab means no
                // real crossing.
                var a = 4 * eigenfd / (Nail.MaxPullForce * Nail.MaxPullForce);
                var b = eigenfd2;
                var x = 1.0 - 4 * a * b;
                if (x > 0)
                {
                    fn = (1.0 - Math.Sqrt(x)) / (2 * a);
                    fd = Math.Sqrt(Nail.MaxPullForce * Nail.MaxPullForce - 4 * fn * fn);
                    tRes = IntersectType.Intersect;
                }
                else
                {
                    var tmpFn3 = Criterium3Invert(0);
                    var tmpFn4 = Criterium4Invert(parameters, 0);
                    var tmpFd3 = Criterium3(0);
                    var tmpFd4 = Criterium4(parameters, 0);

                    // Without a crossing, the criterion lying inside the other on both axes is
                    // named; if both checks hold, Crit4 wins because it is checked last, and if
                    // neither holds the result stays Unexpected.
                    if (tmpFn3 <= tmpFn4 && tmpFd3 <= tmpFd4)
                    {
                        tRes = IntersectType.Crit3;
                    }

                    if (tmpFn4 <= tmpFn3 && tmpFd4 <= tmpFd3)
                    {
                        tRes = IntersectType.Crit4;
                    }
                }
            }
            catch
            {
                fn = 0.0;
                fd = 0.0;
                tRes = IntersectType.Unexpected;
            }
            // Item2 carries the value named fd here, which the caller adds as a normal-force
            // candidate.
            return new Tuple<IntersectType, double, double>(tRes, fd, fn);
        }

        private double CalculateFdMaxShearOnly(NailCircleParameters parameters)
        {
            var critA = 0.5 * parameters.Pu * parameters.Diameter * parameters.L0;
            var critB = 1.62 * Nail.PlasticMoment / parameters.L0 +
                        0.24 * parameters.Pu * parameters.Diameter * parameters.L0;
            // The three terms equal Criterium3, Crit2 and Criterium4 (when MaxPullForce is
            // positive) at zero normal force.
            return Math.Min(Math.Min(Nail.MaxPullForce / 2.0, critA), critB);
        }

        private double GetTauMax(double x, double z)
        {
            if (Nail.UseShearStress)
            {
                var distance = Routines2D.Compute2DDistance(x, z, Nail.X, Nail.Z);
                // With a user shear-stress curve, bond stress is read at the sample point's
                // distance from the nail start.
                return Nail.ShearStressCurve.GetSigmaAtDistance(distance);
            }

            var soil = StressCalculation.GetSoil(x, z);
            var effectiveStress = StressCalculation.GetEffectiveStress(x, z);
            return soil.BondStressCurve.GetTauAtSigma(effectiveStress);
        }

        private double DArctan(double y, double x)
        {
            const double eps = 1.0E-6;

            double result;

            // A near-zero x returns ±π/2 by the sign of y, with y 0 giving +π/2; otherwise the
            // result lies within (−π/2, π/2).
            if (Math.Abs(x - 0.0) < eps)
            {
                if (y < 0.0)
                {
                    result = -(0.5 * Math.PI);
                }
                else
                {
                    result = 0.5 * Math.PI;
                }
            }
            else
            {
                result = Math.Atan(y / x);
            }

            return result;
        }

        private double DArctan2(double y, double x)
        {
            const double eps = 1.0E-6;

            double result;

            // Same vertical guard as DArctan, but Atan2 gives the full-circle angle elsewhere.
            if (Math.Abs(x - 0.0) < eps)
            {
                if (y < 0.0)
                {
                    result = -(0.5 * Math.PI);
                }
                else
                {
                    result = 0.5 * Math.PI;
                }
            }
            else
            {
                result = Math.Atan2(y, x);
            }

            return result;
        }
    }

    /// <summary>
    /// Values shared by the force criteria for one crossing point: Crit1 is the pull-out capacity
    /// and Crit2 the lateral-reaction shear cap ½·Pu·D·L0.
    /// </summary>
    internal class NailCircleParameters
    {
        public double Diameter;
        public double Pu;
        public double L0;
        public double Crit1;
        public double Crit2;
    }
}
