/*
 * Computes the resisting moment one nail adds to a circular slip surface, per unit width when a
 * horizontal spacing is set. GetResistingMoment finds where the nail line crosses the circle,
 * builds soil-dependent limits there (Pu, L0, Crit1, Crit2), and picks axial force fn and shear
 * force fd from the angle between nail and radius: pull only, shear only, or a combined case that
 * searches corner points of the region bounded by the Criterium functions. The pair is resolved
 * into normal and shear parts and turned into moments with the radius. Nail and StressCalculation
 * must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Calculation;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
    public class NailMoment
    {
        /// <summary>
        /// Supplies effective stress, soil, friction, cohesion and uplift factor at a point;
        /// GetResistingMoment dereferences it, so it must be set before a call.
        /// </summary>
        public StressCalculation StressCalculation { get; set; }
        public Nail Nail { get; set; }
        /// <summary>
        /// Calculates the resistance of a nail in the given sliding circle
        /// </summary>
        /// <param name="circle">In which circle</param>
        public double GetResistingMoment(Circle circle)
        {
            // Remains 0 when the nail line misses the circle.
            double resultMoment = 0;
            var intersection = FindIntersectionPoints(circle);
            if (intersection != null)
            {
                NailCircleParameters parameters =
                    CalculateNeededParameters(intersection);

                // Angle from the crossing point toward the circle centre in radians; DArctan2 maps
                // a horizontal offset near zero to plus or minus pi/2.
                double theta = DArctan2(circle.Zcentre - intersection.Z, circle.Xcentre - intersection.X);
                // Direction is in degrees and is turned by pi; Direction 180 gives 2 pi, which the
                // check below folds to 0 to match theta's range, while Direction 0 gives pi.
                double nailAngle = (Nail.Direction * (Math.PI / 180.0)) + Math.PI;
                if (Math.Abs(nailAngle - (2 * Math.PI)) < 0.00001)
                {
                    nailAngle = 0.0;
                }
                var delta = nailAngle - theta;
                // gamma is 0 when delta is plus or minus pi/2 and pi/2 when delta is 0; for delta
                // of 30 degrees gamma is 60 degrees. CriticalAngle is compared with it directly,
                // so it is in radians.
                double gamma = ((Math.PI / 2.0) - Math.Abs(delta));

                double fn;
                double fd;

                // if delta == 90 
                if (Math.Abs(gamma) <= Nail.CriticalAngle)
                {
                    // Normal (Uplift)Only
                    fn = Math.Min(CalculateLateralMax(parameters, intersection), Nail.MaxPullForce);
                    // A nail almost tangent to the circle carries axial force only, limited by the
                    // smaller of its bond capacity and MaxPullForce.
                    fd = 0.0;
                }
                else if (Math.Abs(gamma) >= (Math.PI / 2.0) - Nail.CriticalAngle)
                {
                    // Shear Only
                    fn = 0.0;
                    fd = CalculateFdMaxShearOnly(parameters);
                }
                else
                {
                    // Combined Shear and Uplift
                    var u = CalculateFdAndFn(parameters, gamma);
                    fn = u.X;
                    fd = u.Z;
                }
                //{Now we will use superposition of the two above vectors to get the force in the nail (axial)
                var length = Math.Sqrt(fn * fn + fd * fd);
                // alpha is the resultant's angle measured from the fn axis; with fn near 0 DArctan
                // returns pi/2.
                var alpha = DArctan(fd, fn);
                var deltaAlpha = gamma - alpha;
                // Projecting the resultant by gamma - alpha splits it into the normal and shear
                // parts used below; with fn 3, fd 4 and gamma equal to alpha, normal is 5 and
                // shear 0.
                var normalForce = length * Math.Cos(deltaAlpha);
                var shearForce = length * Math.Sin(deltaAlpha);
                //{Calculate the friction action on the resulting axial load}
                double dTanPhi;
                double uplift = StressCalculation.GetUpliftReductionFactor(intersection.X, intersection.Z);
                double fi = StressCalculation.GetCalcFriction(intersection.X, intersection.Z, uplift,
                                                              out dTanPhi, LimitType.Calculation);
                // The friction angle comes back in degrees; its tangent times the shear force and
                // the radius gives a moment, and absolute values keep signs from lowering the
                // total.
                var frictionAction = Math.Abs(shearForce) * Math.Tan(fi * (Math.PI / 180.0)) * circle.Radius;
                var normalAction = Math.Abs(normalForce) * circle.Radius;

                resultMoment = frictionAction + normalAction;
                // A spacing of 0 or less leaves the moment per nail; otherwise it is per unit
                // width, e.g. 30 over spacing 1.5 gives 20.
                if (Nail.HorizontalSpacing > 0.0)
                {
                    resultMoment /= Nail.HorizontalSpacing;
                }
            }
            return resultMoment;
        }

        /// <summary>
        /// With two crossings the second point returned by Routines2D.IntersectCircleline is used,
        /// so that routine's ordering decides which one.
        /// </summary>
        private Point2D FindIntersectionPoints(Circle circle)
        {
            var points =
                Routines2D.IntersectCircleline(circle.Xcentre, circle.Zcentre, circle.Radius, Nail.X,
                                               Nail.XEnd, Nail.Z, Nail.ZEnd);
            if (points.Count == 1)
            {
                return points[0];
            }
            if (points.Count > 1)
            {
                return points[1];
            }
            return null;
        }

        private NailCircleParameters CalculateNeededParameters(Point2D point)
        {
            var parameters = new NailCircleParameters();
            parameters.Diameter = Math.Max(Nail.DiameterNail, Nail.DiameterGrout);

            double stress = StressCalculation.GetEffectiveStress(point.X, point.Z);

            parameters.Pu = GetPu(point, stress);

            SoilProperties soil = StressCalculation.GetSoil(point.X, point.Z);
            double Es = GetEs(soil, stress);
            // Floored at 1.0 so L0 stays finite, for instance when effective stress is 0 and GetEs
            // returns 0.
            Es = Math.Max(Es, 1.0);

            // L0 is the fourth root of 4 times BendingStiffness over Es, kept at least 1e-5
            // because Criterium4 and its inverse divide by it; stiffness 100 with Es 400 gives L0
            // = 1.
            parameters.L0 = Math.Max(1e-05, Math.Pow(4 * Nail.BendingStiffness / Es, 0.25));

            // Crit1 is the pull-out capacity at this crossing and Crit2 the shear ceiling used by
            // GetLowestFd.
            parameters.Crit1 = CalculateLateralMax(parameters, point);
            parameters.Crit2 = 0.5 * parameters.Pu * parameters.Diameter * parameters.L0;
            return parameters;
        }

        private double GetPu(Point2D point, double stress)
        {
            if (Nail.UseLateralStress)
            {
                // Lateral stress from the nail's curve is read at the crossing's distance from the
                // nail start (X, Z).
                double distance = Routines2D.Compute2DDistance(point.X, point.Z, Nail.X, Nail.Z);
                return Nail.LateralStressCurve.GetSigmaAtDistance(distance);
            }
            double uplift = StressCalculation.GetUpliftReductionFactor(point.X, point.Z);
            SoilProperties soil = StressCalculation.GetSoil(point.X, point.Z);
            if (soil.ShearStrengthModel == ShearStrengthModel.CPhi)
            {
                double dTanPhi;
                double sinPhi =
                    Math.Sin(StressCalculation.GetCalcFriction(point.X, point.Z, uplift, out dTanPhi,
                                                               LimitType.Calculation) * (Math.PI / 180.0));
                // For the CPhi model Pu is 3 times stress times kac: phi 30 degrees gives sinPhi
                // 0.5, kac 3, Pu = 9 times stress. Otherwise Pu is 9 times the cohesion.
                double kac = (1.0 + sinPhi) / (1.0 - sinPhi);
                return 3.0 * stress * kac;
            }
            else
            {
                double dCohesion;
                double cohesion = StressCalculation.GetCalcCohesion(point.X, point.Z, uplift, stress, out dCohesion,
                                                                    LimitType.Calculation);
                return 9.0 * cohesion;
            }
        }

        private double GetEs(SoilProperties soil, double effectiveStress)
        {
            // Es is proportional to effective stress, so zero stress gives 0, which the caller
            // raises to 1.
            double result = effectiveStress * soil.RheologicalCoefficient /
                   (soil.RRatio * ((0.2222222222222222 * Math.Pow(2.65, soil.RheologicalCoefficient)) +
                                      (soil.RheologicalCoefficient / 6.0)));
            return result;
        }

        private double CalculateLateralMax(NailCircleParameters parameters, Point2D intersection)
        {
            double distance;
            double calcLat;
            double tauMax;
            double x, z;

            // With a facing, the anchored length is always measured toward the nail end at (XEnd, ZEnd).
            if (Nail.UseFacing)
            {
                distance = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.XEnd, Nail.ZEnd);
                x = (intersection.X + Nail.XEnd) * 0.5;
                z = (intersection.Z + Nail.ZEnd) * 0.5;
                tauMax = GetTauMax(x, z);
            }
            else
            {
                // the closest part of the nail is taken
                double distance1 = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.XEnd, Nail.ZEnd);
                double distance2 = Routines2D.Compute2DDistance(intersection.X, intersection.Z, Nail.X, Nail.Z);
                // Without a facing the shorter side is used; on a tie the side toward the nail
                // start (X, Z) is taken.
                if (distance1 < distance2)
                {
                    distance = distance1;
                    x = (intersection.X + Nail.XEnd) * 0.5;
                    z = (intersection.Z + Nail.ZEnd) * 0.5;
                    tauMax = GetTauMax(x, z);
                }
                else
                {
                    distance = distance2;
                    x = (intersection.X + Nail.X) * 0.5;
                    z = (intersection.Z + Nail.Z) * 0.5;
                    tauMax = GetTauMax(x, z);
                }
            }

            // Capacity is tauMax times the shaft perimeter (pi times diameter) times the anchored
            // length, with tauMax taken at the anchored part's midpoint; tau 50, diameter 0.1 and
            // length 2 give about 31.4.
            calcLat = tauMax * parameters.Diameter * distance * Math.PI;

            return calcLat;
        }

        private Point2D CalculateFdAndFn(NailCircleParameters parameters, double initAngle)
        {
            var xvalues = new List<double>();

            const double tol = 0.000001;

            int i;
            double localX;

            double aFd;

            //set values
            double crit1 = parameters.Crit1;
            // crit4 is the smallest fn bound at fd 0 among Crit1, Criterium3Invert and
            // Criterium4Invert, and closes the fn search range.
            double crit2 = Criterium3Invert(0.0);
            double crit2B = Criterium4Invert(parameters, 0.0);
            double crit4 = crit1;
            if (crit2 < crit4)
            {
                crit4 = crit2;
            }
            if (crit2B < crit4)
            {
                crit4 = crit2B;
            }

            // Candidate fn values start as 0 and crit4; breakpoints of the criteria are added
            // between them.
            xvalues.Insert(0, 0.0);
            xvalues.Insert(1, crit4);

            //add x values
            AddXCoordinate(xvalues, crit1);
            AddXCoordinate(xvalues, crit2);
            AddXCoordinate(xvalues, crit2B);

            crit2 = Criterium3Invert(parameters.Crit2);
            AddXCoordinate(xvalues, crit2);

            crit2B = Criterium4Invert(parameters, parameters.Crit2);
            AddXCoordinate(xvalues, crit2B);


            // Item2 is the fn where the Criterium3 and Criterium4 curves meet, added only when
            // they do intersect.
            Tuple<IntersectType, double, double> oldTuple = CalcIntersectionCrit3AndCrit4(parameters);
            crit2B = oldTuple.Item2;

            if (oldTuple.Item1 == IntersectType.Intersect)
            {
                AddXCoordinate(xvalues, crit2B);
            }


            var evaluationpoints = new List<Point2D>();

            for (i = 0; i < xvalues.Count; i++)
            {
                localX = xvalues[i];
                aFd = GetLowestFd(parameters, localX);

                evaluationpoints.Add(new Point2D(localX, aFd));

                // At fn equal to Crit1 an extra point with fd 0 is added, the corner where the
                // pull-out limit ends.
                if (Math.Abs(parameters.Crit1 - localX) < tol)
                {
                    evaluationpoints.Add(new Point2D(localX, 0.0));
                }
            }

            // unitlength is the cotangent of |gamma|, so each point scores fn + fd times
            // tan|gamma|; at gamma 45 degrees that is fn + fd.
            double unitlength = Math.Tan((Math.PI / 2.0) - Math.Abs(initAngle));

            //calc the maximum
            double balanceTest = 0.0;
            // Starting at score 0 with a strict comparison, ties keep the earlier point and index
            // 0 is returned when no score is positive.
            int index = 0;

            for (i = 0; i < evaluationpoints.Count; i++)
            {
                double localBalanceTest = evaluationpoints[i].X + (evaluationpoints[i].Z / unitlength);
                if (localBalanceTest > balanceTest)
                {
                    balanceTest = localBalanceTest;
                    index = i;
                }
            }

            return evaluationpoints[index];
        }

        private static void AddXCoordinate(List<double> xValues, double x)
        {
            bool alreadyExist = false;
                //look whether the x value has to be added
            if (x < xValues[xValues.Count - 1] - 0.000001 && x > 0.0)
            {
                for (int j = 1; j <= xValues.Count; j++)
                {
                    if (Math.Abs(x - xValues[j - 1]) < 0.000001) alreadyExist = true;
                }
                //determine the value where the new x value has to be added
                if (!alreadyExist)
                {
                    int indexlowerthan = 1;
                    while (x < xValues[indexlowerthan - 1] && indexlowerthan < xValues.Count)
                    {
                        indexlowerthan += 1;
                    }
                    var m = indexlowerthan;
                    for (int j = xValues.Count - 1; j > m; j--)
                    {
                        xValues.Insert(j, xValues[j - 1]);
                    }
                    xValues.Insert(indexlowerthan, x);
                }
            }
        }

        private double GetLowestFd(NailCircleParameters parameters, double x)
        {
            // The allowed fd at a given fn is the lowest of Crit2, Criterium3 and Criterium4.
            double lowestValue = parameters.Crit2;

            double calcValue = Criterium3(x);

            if (calcValue < lowestValue)
            {
                lowestValue = calcValue;
            }

            calcValue = Criterium4(parameters, x);

            if (calcValue < lowestValue)
            {
                lowestValue = calcValue;
            }
            return lowestValue;
        }

        private double Criterium3(double fn)
        {
            double u = 0.0;
            if (Nail.MaxPullForce > fn)
            {
                // Criterium3 gives fd = 0.5 times sqrt(P² - fn²) with P the MaxPullForce: P 100
                // and fn 60 give 40; fn at or above P gives 0.
                u = 0.5 * Math.Sqrt((Nail.MaxPullForce * Nail.MaxPullForce) - fn * fn);
            }
            return u;
        }

        private double Criterium3Invert(double fd)
        {
            double u = 0.0;
            if (Nail.MaxPullForce > 2.0 * fd)
            {
                // Inverse of Criterium3: fd 40 with P 100 gives fn 60. When 2 times fd reaches P
                // the result is 0.
                u = Math.Sqrt((Nail.MaxPullForce * Nail.MaxPullForce) - (4 * fd * fd));
            }
            return u;
        }

        private double Criterium4(NailCircleParameters parameters, double fn)
        {
            double result = Nail.MaxPullForce;

            if (Nail.MaxPullForce > 0.0)
            {
                double api = fn / Nail.MaxPullForce;
                if (Nail.MaxPullForce > fn)
                {
                    // fd falls from a + b at fn 0 toward b as fn nears MaxPullForce, with a = 1.62
                    // times PlasticMoment over L0 and b = 0.24 times Pu, diameter and L0. When fn
                    // reaches MaxPullForce, or MaxPullForce is not positive, MaxPullForce itself
                    // is returned.
                    result = (1.62 * Nail.PlasticMoment / parameters.L0) * (1.0 - (api * api)) +
                             0.24 * parameters.Pu * parameters.Diameter * parameters.L0;
                }
            }
            return result;
        }

        private double Criterium4Invert(NailCircleParameters parameters, double fd)
        {
            double u = 0.0;
            double a = (1.62 * Nail.PlasticMoment / parameters.L0);
            double b = 0.24 * parameters.Pu * parameters.Diameter * parameters.L0;

            // ellips formula
            if (fd < a + b)
            {
                // Solves Criterium4 for fn: fn = P times sqrt((a + b - fd)/a); a 20, b 10, P 100
                // and fd 0 give about 122.5. For fd at or above a + b the result is 0.
                u = -(Nail.MaxPullForce * Nail.MaxPullForce / a) * (fd - a - b);
                u = Math.Sqrt(u);
            }
            return u;
        }

        private Tuple<IntersectType, double, double> CalcIntersectionCrit3AndCrit4(NailCircleParameters parameters)
        {
            double fd = 0.0;
            double fn = 0.0;
            IntersectType intersection = IntersectType.Unexpected;
            try
            {
                double a = (1.62 * Nail.PlasticMoment / parameters.L0);
                double b = 0.24 * parameters.Pu * parameters.Diameter * parameters.L0;

                // Equating the two criteria gives alpha times fd² - fd + b = 0 with alpha = 4a/P²,
                // and the smaller root is used. For P 100, a 20, b 10: right 0.68, fd about 10.96,
                // fn about 97.6.
                double alpha = 4.0 * a / (Nail.MaxPullForce * Nail.MaxPullForce);
                double beta = b;
                double right = 1.0 - (4.0 * alpha * beta);
                if (right > 0.0)
                {
                    fd = (1.0 - Math.Sqrt(right)) / (2.0 * alpha);
                    fn = Math.Sqrt((Nail.MaxPullForce * Nail.MaxPullForce) - 4.0 * fd * fd);
                    intersection = IntersectType.Intersect;
                }
                else
                {
                    double crit3AtZero = Criterium3Invert(0.0);
                    double crit4AtZero = Criterium4Invert(parameters, 0.0);

                    double crit3AtZeroFn = Criterium3(0.0);
                    double crit4AtZeroFn = Criterium4(parameters, 0.0);

                    // Without a real root the curves are compared at fd 0 and at fn 0; if both
                    // conditions hold, the later Crit4 assignment wins.
                    if (crit3AtZero <= crit4AtZero && crit3AtZeroFn <= crit4AtZeroFn)
                    {
                        // Ellips completly under 3rd Line
                        intersection = IntersectType.Crit3;
                    }
                    if (crit4AtZero <= crit3AtZero && crit4AtZeroFn <= crit3AtZeroFn)
                    {
                        // Ellips completly under 4rd Line
                        intersection = IntersectType.Crit4;
                    }
                }
            }
            catch
            {
                fd = 0.0;
                fn = 0.0;
                intersection = IntersectType.Unexpected;
            }
            // Tuple order is type, fn, fd; an exception resets all three to Unexpected and zeros.
            return new Tuple<IntersectType, double, double>(intersection, fn, fd);
        }

        private double CalculateFdMaxShearOnly(NailCircleParameters parameters)
        {
            // The following table gives the mathematical solution for fd according the
            // cases on the textpage.
            // j := Fn; p := Fd
            // Transfermoment        Critical                   = Crit 3       Intersection = Crit 3 & 4
            // j <= 2 p              p <= 0.5 Pu d l            p <= 0.5 m_p   j ^ 2 = m_p^2 - 4 p^2
            // 2 p <= j <= m_p       p <= 1.62m_p / l - 0.24 d Pu - 0.5 arcsin(j / m_p)  p <= 0.5 arcsin(j / m_p)
            // m_p <= j              p <= 1.62m_p / l           p <= 0.5 arcsin(j / m_p)
            double crit1 = 0.5 * parameters.Pu * parameters.Diameter * parameters.L0;
            double crit4B = ((1.62 * Nail.PlasticMoment / parameters.L0) + (0.24 * parameters.Pu * parameters.Diameter * parameters.L0));
            // Shear-only fd is the least of P/2, 0.5 times Pu, diameter and L0, and a + b, which
            // are the Criterium3, Crit2 and Criterium4 values at fn 0.
            return Math.Min(Math.Min(Nail.MaxPullForce / 2.0, crit1), crit4B);
        }

        private double GetTauMax(double x, double z)
        {
            // tauMax comes either from the nail's own shear stress curve at the distance from its
            // start, or from the soil's bond stress curve at the local effective stress.
            if (Nail.UseShearStress)
            {
                double distance = Routines2D.Compute2DDistance(x, z, Nail.X, Nail.Z);
                return Nail.ShearStressCurve.GetSigmaAtDistance(distance);
            }
            else
            {
                SoilProperties soil = StressCalculation.GetSoil(x, z);
                var stress = StressCalculation.GetEffectiveStress(x, z);
                return soil.BondStressCurve.GetTauAtSigma(stress);
            }
        }

        #region Private Helpers
        private double DArctan(double y, double x)
        {
            double atan;
            // Returns atan(y/x) between -pi/2 and pi/2; x within 1e-6 of 0 gives -pi/2 for
            // negative y and pi/2 otherwise, including y 0.
            if (Math.Abs(x - 0.0) < 1e-06)
            {
                if (y < 0.0)
                {
                    atan = -(Math.PI/2.0);
                }
                else
                {
                    atan = Math.PI/2.0;
                }
            }
            else
            {
                atan = Math.Atan(y/x);
            }

            return atan;
        }

        private double DArctan2(double y, double x)
        {
            double atan;
            if (Math.Abs(x - 0.0) < 1e-06)
            {
                if (y < 0.0)
                {
                    atan = -(Math.PI/2.0);
                }
                else
                {
                    atan = Math.PI/2.0;
                }
            }
            else
            {
                atan = Math.Atan2(y, x);
            }
            return atan;
        }
        #endregion
    }

    /// <summary>
    /// Values computed once per crossing in CalculateNeededParameters and read by the criterium
    /// methods.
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
