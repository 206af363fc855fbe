/*
 * Static geometry and probability helpers for a stability calculation in an x-z plane. Surfaces
 * are TPoints arrays walked segment by segment. GetCurveNumberFromPoint finds the segment that
 * holds a point, and GetDistanceOnBoundary, GetSignedDistanceOnBoundary and
 * GetPointOnBoundaryAtDistance build on it to measure or step along the polyline. Line, circle and
 * polygon intersections fill parallel X and Z lists, which are checked for duplicate points and
 * sorted by X with the pairs kept aligned. Level lookups interpolate through LinInpolY, and the
 * inverse normal distribution refines its first estimate by calling the forward function.
 */
using System;
using Quarovan.Mathematics;

namespace Quarovan.Stability.Calculation.Inner
{

    /// <summary>
    /// Has no fields. Every method is static and works only on its arguments, giving results
    /// through return values, ref parameters or the lists passed in.
    /// </summary>
    public class MStabDatafunctions
    {
        
        #region NormalDistribution

        /// <summary>
        /// cumulatieve kansverdeling van de normale stochast met nul als verwachting en een als spreidingsbreedte
        /// https://en.wikipedia.org/wiki/Normal_distribution#Cumulative_distribution_function 
        /// </summary>
        /// <param name="Argm"></param>
        /// <returns></returns>
        public static double NormalDistribution(double Argm)
        {
            double W = 0.0D;
            double T = Argm * Argm;
            double F = Math.Abs(Argm);
            // The number of terms is fixed at 15. Because 15 is odd, R starts at +1 and flips sign
            // on each pass of the series branch.
            int I = 15;
            int R = 2 * (I % 2) - 1;
            // For |Argm| above 2.6 the tail is found with a continued fraction in F. Otherwise a
            // series in T (Argm squared) is used around zero.
            if (F > 2.6D)
            {
                // The continued fraction is built from the innermost term outward: W = I / (F + W)
                // for I = 15 down to 1.
                do
                {
                    W = I / (F + W);
                    I -= 1;
                }
                while (I != 0);
                // This is the tail probability beyond F. The same value serves both signs because
                // the distribution is symmetric.
                W = (Math.Exp(-T / 2.0D) / 2.506628274631D / (F + W));
                // A negative Argm keeps the lower tail as it is, and a positive Argm gets one
                // minus it. So Argm = 3 returns exactly one minus the result for Argm = -3.
                if (Argm > 0.0F)
                {
                    W = 1.0D - W;
                }
            }
            else
            {
                do
                {
                    W = T / (2.0D + (1.0D + R * W) / I);
                    I -= 1;
                    R = -R;
                }
                while (I != 0);
                // Adds the odd correction to 0.5. Example: Argm = 0 gives T = 0, so W stays 0 on
                // every pass and the result is exactly 0.5.
                W = (0.5D + Math.Exp(-T / 2.0D) / 2.506628274631D * Argm / (1.0D - W));
            }
            return W;
        }
        #endregion

        #region NormalDistrInverse

        public static double NormalDistrInverse(double Argm)
        {
            double W = 0.0D;
            // Probabilities at or outside 0 and 1 have no finite quantile, so a large negative
            // value is returned for Argm <= 0 and a large positive one for Argm >= 1.
            if (Argm <= 0.0D || Argm >= 1.0D)
            {
                if (Argm <= 0.0D)
                {
                    W = -1.7E308D;
                }
                if (Argm >= 1.0D)
                {
                    W = 1.7E308D;
                }
            }
            else
            {
                double T;
                // T is built from the smaller tail (Argm or 1 - Argm), so the logarithm always
                // gets a value in (0, 0.5].
                if (Argm < 0.5D)
                {
                    T = Math.Sqrt(-2.0D * Math.Log(Argm));
                }
                else
                {
                    T = Math.Sqrt(-2.0D * Math.Log(1.0D - Argm));
                }
                // A rational approximation in T gives a first estimate of the quantile's magnitude
                // for the smaller tail.
                W = T - (2.515517D + T * (0.802853D + T * 0.010328D)) / (1.0D + T * (1.432788D + T * (0.189269D + T * 0.001308D)));
                // The estimate is for the upper side, so probabilities below 0.5 get the mirrored,
                // negative quantile.
                if (Argm < 0.5D)
                {
                    W = -W;
                }
                // One refinement step. The residual Argm - NormalDistribution(W) is scaled by
                // exp(W²/2) and the fixed factor, and the square-root form turns it into a
                // correction that is added as T / W.
                T = 2.0D * W * (Argm - NormalDistribution(W));
                T = 1.0D - Math.Sqrt(1.0D - T * Math.Sqrt(2.0D * Math.PI) * Math.Exp(W * W / 2.0D));
                W += T / W;
            }
            return W;
        }
        #endregion
        #region GetCurveNumberFromPoint

        /// <summary>
        /// Indentify the segment number of a surface where a point can be found
        /// </summary>
        /// <param name="APoint"></param>
        /// <param name="ASurface"></param>
        /// <returns></returns>
        public static int GetCurveNumberFromPoint(TPoints APoint, TPoints[] ASurface)
        {
            // -1 signals that no segment holds the point. A hit is the index of the segment's
            // right vertex, so on a zero-based array it is at least 1.
            int S = -1;
            for (int N = ASurface.GetLowerBound(0) + 1; N <= ASurface.GetUpperBound(0); N++)
            {
                // The test is a bounding box widened by 1e-4 on every side, with x taken as rising
                // along the surface. Example: surface (0,0),(10,5),(20,5) and point (12,5).
                // Segment 1 fails because 12 > 10.0001; segment 2 matches, so the result is 2.
                if (APoint.XCoor >= ASurface[N - 1].XCoor - 1E-4D
                    && APoint.XCoor <= ASurface[N].XCoor + 1E-4D
                    && APoint.ZCoor >= Math.Min(ASurface[N - 1].ZCoor, ASurface[N].ZCoor) - 1E-4D && APoint.ZCoor <= Math.Max(ASurface[N - 1].ZCoor, ASurface[N].ZCoor) + 1E-4D)
                {
                    S = N;
                    break;
                }
            }
            return S;
        }
        #endregion

        #region GetSignedDistanceOnBoundary

        public static double GetSignedDistanceOnBoundary(TPoints AStartPoint, TPoints AEndPoint, TPoints[] ASurface)
        {
            double Fu;

            // Gives a positive distance when walking toward larger x and a negative one otherwise,
            // including equal x. Example: start (3,1), end (3,4) takes the vertical branch below,
            // giving 3, which is negated here to -3.
            if ((AStartPoint.XCoor < AEndPoint.XCoor)) {
                Fu = GetDistanceOnBoundary(AStartPoint, AEndPoint, ASurface);
            }
            else {
                Fu = -GetDistanceOnBoundary(AStartPoint, AEndPoint, ASurface);
            }
            return Fu;
        }
        #endregion

        #region GetArcLength
        
        public static double GetDistanceOnBoundary(TPoints AStartPoint, TPoints AEndPoint, TPoints[] ASurface)
        {
            double F = 0;
            int N;
            TPoints APointStart, APointEnd;
            int IstartElement;
            int IEndElement = 0;

            APointStart = AStartPoint;
            APointEnd = AEndPoint;

            // Points that share an x within 0.001 return the raw z difference, which can be
            // negative, and the surface is not consulted.
            if (Math.Abs(AStartPoint.XCoor - AEndPoint.XCoor) < 0.001D)
            {
                F = (AEndPoint.ZCoor - AStartPoint.ZCoor);
            }
            else
            {
                // The points are swapped so the walk always runs from smaller to larger x. The
                // segment lookup and the summing loop below depend on that order.
                if (((AStartPoint.XCoor > AEndPoint.XCoor)))
                {
                    APointStart = AEndPoint;
                    APointEnd = AStartPoint;
                }

                IstartElement = GetCurveNumberFromPoint(APointStart, ASurface);
                // If the start is on no segment (index -1), or the end segment comes before the
                // start segment, F stays 0.
                bool loopContinues = (IstartElement > 0);
                if (loopContinues)
                {
                    IEndElement = GetCurveNumberFromPoint(APointEnd, ASurface);
                    loopContinues = (IEndElement >= IstartElement) && IEndElement <= ASurface.Length;
                }

                if (loopContinues)
                {
                    // Both points are on one segment, so the straight distance is the path length.
                    // The original points are used, which does not matter because distance is
                    // symmetric.
                    if (IstartElement == IEndElement)
                    {
                        F = Distance2D(AStartPoint.XCoor, AStartPoint.ZCoor, AEndPoint.XCoor, AEndPoint.ZCoor);
                    }
                    else
                    {
                        // Sums start to the right vertex of its segment, then every whole segment
                        // in between, then the left vertex of the end segment to the end point.
                        // Example: flat surface at x = 0,10,20,30, start x = 5 in segment 1, end x
                        // = 25 in segment 3: 5 + 10 + 5 = 20.
                        F = Distance2D(APointStart.XCoor, APointStart.ZCoor, ASurface[IstartElement].XCoor, ASurface[IstartElement].ZCoor);
                        for (N = IstartElement + 1; N < IEndElement; N++)
                        {
                            F += Distance2D(ASurface[N].XCoor, ASurface[N].ZCoor, ASurface[N - 1].XCoor, ASurface[N - 1].ZCoor);
                        }
                        F += Distance2D(ASurface[IEndElement - 1].XCoor, ASurface[IEndElement - 1].ZCoor, APointEnd.XCoor, APointEnd.ZCoor);
                    }
                }
            }
            return F;
        }
        #endregion

        #region GetPointOnBoundaryAtDistance

        /// <summary>
        /// Moves ADistance along the surface from AOldPoint: toward higher vertex indices when
        /// positive, lower when negative. ANewPoint is written only when the target lies on the
        /// surface. If AOldPoint is on no segment, or the walk runs past either end, the caller's
        /// ANewPoint is left unchanged.
        /// </summary>
        public static void GetPointOnBoundaryAtDistance(ref TPoints ANewPoint, TPoints AOldPoint, double ADistance, TPoints[] ASurface)
        {

            int N, IstartElement;
            bool loopContinues;
            double Temp1 = 0;
            double Fac, Xseg, Zseg, XAct, ZAct;
            int ASL = ASurface.Length;
            IstartElement = GetCurveNumberFromPoint(AOldPoint, ASurface);
            loopContinues = IstartElement > 0;
            N = IstartElement;
            XAct = AOldPoint.XCoor;
            ZAct = AOldPoint.ZCoor;

            // Temp1 holds the length already covered. Each leg runs from the current position to
            // the next vertex, and the first leg is only the part of the start segment ahead of
            // AOldPoint.
            if (ADistance >= 0.0D)
            {
                // Example: surface (0,0),(10,0),(20,0), old point (5,0), distance 8. The leg to
                // (10,0) is 5, so Temp1 = 5. The next leg is 10 > 3, so Fac = 0.3 and the new
                // point is (13,0).
                while (loopContinues && N < ASL)
                {
                    Xseg = Distance2D(XAct, ZAct, ASurface[N].XCoor, ASurface[N].ZCoor);

                    // The test is strict, so a target that falls exactly on a vertex goes on to
                    // the next leg with Fac = 0 and lands on that vertex.
                    if (Xseg > ADistance - Temp1)
                    {
                        Fac = (ADistance - Temp1) / Xseg;
                        ANewPoint.XCoor = XAct + Fac * (ASurface[N].XCoor - XAct);
                        ANewPoint.ZCoor = ZAct + Fac * (ASurface[N].ZCoor - ZAct);
                        loopContinues = false;
                    }
                    else
                    {
                        Temp1 = Temp1 + Xseg;
                        XAct = ASurface[N].XCoor;
                        ZAct = ASurface[N].ZCoor;
                        N++;
                    }
                }
            }
            else
            {
                // The distance is made positive and the walk heads toward vertex N-1, the left end
                // of the start segment, and then further down.
                ADistance = -ADistance;
                // With the same surface and distance -8, the leg to (0,0) is only 5 and N drops to
                // 0. The loop then stops, and ANewPoint is not touched.
                while (loopContinues && N > 0)
                {
                    Xseg = Distance2D(XAct, ZAct, ASurface[N - 1].XCoor, ASurface[N - 1].ZCoor);
                    if (Xseg > ADistance - Temp1)
                    {
                        Fac = (ADistance - Temp1) / Xseg;
                        ANewPoint.XCoor = XAct + Fac * (ASurface[N - 1].XCoor - XAct);
                        ANewPoint.ZCoor = ZAct + Fac * (ASurface[N - 1].ZCoor - ZAct);
                        loopContinues = false;
                    }
                    else
                    {
                        Temp1 = Temp1 + Xseg;
                        XAct = ASurface[N - 1].XCoor;
                        ZAct = ASurface[N - 1].ZCoor;
                        N--;
                    }
                }
            }

        }
        #endregion

        #region SortIntersectionPoints

        /// <summary>
        /// Sorts by X in ascending order, making the same swaps in AZIntersect so each (X, Z) pair
        /// stays together. Note that Z comes first in the parameters. Example: X [5,2,8], Z [a,b,c]
        /// becomes X [2,5,8], Z [b,a,c].
        /// </summary>
        public static void SortIntersectionPoints(System.Collections.Generic.List<double> AZIntersect, System.Collections.Generic.List<double> AXIntersect) 
        {
            for (int N = 0; N < AXIntersect.Count; N++)
            {
                for (int I = N; I < AXIntersect.Count; I++)
                {
                    if ((AXIntersect[N] > AXIntersect[I]))
                    {

                        SwapDoubles(AXIntersect, N, I);
                        SwapDoubles(AZIntersect, N, I);
                    }
                }
            }
        }
        #endregion

        #region RemovePointFromArray
        
        /// <summary>
        /// Removes entry APointNo from both arrays by shifting later entries down one place. AY is
        /// cut to AX's length minus one, so both arrays must have the same length.
        /// </summary>
        public static void RemovePointFromArray(int APointNo, ref double[] AX, ref double[] AY)
        {
            int NP = AX.Length;
            for (int I = APointNo; I <= NP - 2; I++)
            {
                AX[I] = AX[I + 1];
                AY[I] = AY[I + 1];
            }
            // Array.Resize replaces the array instance, which is why both parameters are ref. On
            // an empty array the new size would be -1, and Array.Resize throws for a negative
            // size.
            Array.Resize(ref AX, NP - 1);
            Array.Resize(ref AY, NP - 1);
        }
        #endregion

        #region RemoveDoubleIntersectionPoints
        
        /// <summary>
        /// Only adjacent entries are compared, with a tolerance of 0.001. Equal points that are not
        /// neighbours both stay. In a run of three close points, only the first is kept.
        /// </summary>
        public static void RemoveDoubleIntersectionPoints(System.Collections.Generic.List<double> AXIntersect, System.Collections.Generic.List<double> AYIntersect)
        {
            var doubles = new System.Collections.Generic.List<int>();
            for (int I = 1; I < AXIntersect.Count; I++)
            {
                if (Distance2D(AXIntersect[I - 1], AYIntersect[I - 1], AXIntersect[I], AYIntersect[I]) < 0.001D)
                {
                    doubles.Add(I);
                }
            }
            // Indices are removed from the highest down, so removing one does not shift the
            // indices still waiting to be removed.
            for (int I = doubles.Count - 1; I >= 0; I--)
            {
                AXIntersect.RemoveAt(doubles[I]);
                AYIntersect.RemoveAt(doubles[I]);
            }
        }
        #endregion
        #region IntersectLines

        /// <summary>
        /// Intersects segment (x1,y1)-(x2,y2) with segment (x3,y3)-(x4,y4). xs and ys are reset to
        /// 0 first, so a false result always leaves them at 0.
        /// </summary>
        public static bool IntersectLines(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4, ref double xs, ref double ys)
        {

            bool IntersectLines = false;
            xs = 0;
            ys = 0;
            double dx12 = x2 - x1;
            double dy12 = y2 - y1;
            double dx34 = x4 - x3;
            double dy34 = y4 - y3;
            double denominatr = dx12 * dy34 - dy12 * dx34;
            // The cross product of the two directions is near zero for parallel or collinear
            // segments. Such segments are reported as not crossing, even when they overlap.
            if (Math.Abs(denominatr) > 1E-10)
            {
                double t1 = ((dx34 * (y1 - y3) - dy34 * (x1 - x3)) / denominatr);
                // t1 and t2 are the positions along each segment. The inclusive range lets a touch
                // at an endpoint count. Example: (0,0)-(2,2) with (0,2)-(2,0) gives a denominator
                // of -8, t1 = t2 = 0.5, and the point (1,1).
                if (t1 >= 0 && t1 <= 1)
                {
                    double t2 = ((dx12 * (y1 - y3) - dy12 * (x1 - x3)) / denominatr);
                    if (t2 >= 0 && t2 <= 1)
                    { // OK, it's in both segments, so let's return true
                        IntersectLines = true;
                        xs = (x1 + t1 * dx12);
                        ys = (y1 + t1 * dy12);
                    }
                }
            }
            return IntersectLines;
        }
        #endregion

        #region Intersect_Circle_line 
        
        /// <summary>
        /// The parameter order is x1, x2, y1, y2, not point by point. Ns returns 0, 1 or 2. Points
        /// along the segment are x1 + s·a, y1 + s·c, and a root s is accepted within [-1e-8, 1 +
        /// 1e-8].
        /// </summary>
        public static void Intersect_Circle_line(double Xm, double Ym, double R, double x1, double x2, double y1, double y2, ref int Ns, ref double xs1, ref double ys1, ref double xs2, ref double ys2)
        {
            double epsilon = 1E-08D;
            double a, b, c, d, e, f, h, As, Bs, xs, ys;

            // The arrays are indexed from 1, so slot 0 is never used. Slots that stay unfilled
            // keep 0, and so xs2 and ys2 read 0 when Ns is below 2.
            double[] px = new double[3];
            double[] py = new double[3];
            Ns = 0;
            a = (x2 - x1);
            b = (x1 - Xm);
            c = (y2 - y1);
            d = (y1 - Ym);
            // At least one direction component is non-zero, so the segment has length and the
            // quadratic below is well defined.
            if (Math.Abs(a) > epsilon || Math.Abs(c) > epsilon)
            {
                // These are the coefficients of e·s² + f·s + h = 0, found by putting the segment's
                // parameter form into the circle equation. As is the discriminant.
                e = (a * a + c * c);
                f = 2 * (a * b + c * d);
                h = (b * b + d * d - R * R);
                As = (f * f - 4 * e * h);
                // Example: centre (0,0), R 5, segment (-10,3)-(10,3) gives e 400, f -400, h 84 and
                // As 25600. The roots 0.7 and 0.3 give (4,3) first and (-4,3) second.
                if (As > epsilon)
                {
                    Bs = (-f + Math.Sqrt(As)) / (2 * e);
                    if (Bs >= -epsilon && Bs <= (1 + epsilon))
                    {
                        Ns = Ns + 1;
                        px[Ns] = x1 + Bs * a;
                        py[Ns] = y1 + Bs * c;
                    }
                    Bs = (-f - Math.Sqrt(As)) / (2 * e);
                    if (Bs >= -epsilon && Bs <= (1 + epsilon))
                    {
                        Ns = Ns + 1;
                        px[Ns] = x1 + Bs * a;
                        py[Ns] = y1 + Bs * c;
                    }
                }
                else if (Math.Abs(As) <= epsilon)
                {
                    Bs = (-f / (2 * e));
                    if (Bs >= -epsilon && Bs <= (1 + epsilon))
                    {
                        Ns = Ns + 1;
                        px[Ns] = x1 + Bs * a;
                        py[Ns] = y1 + Bs * c;
                    }
                }
            }
            else if (Math.Abs((Math.Pow(b, 2) + Math.Pow(d, 2) - Math.Pow(R, 2))) < epsilon)
            {
                // For a zero-length segment, the single point is returned only when it lies on the
                // circle within epsilon.
                Ns = Ns + 1;
                px[Ns] = x1;
                py[Ns] = y1;
            }
            xs1 = px[1];
            ys1 = py[1];
            xs2 = px[2];
            ys2 = py[2];
        }
        #endregion
  
        #region SnijCirkelLijnstuk 
        
        public static void SnijCirkelLijnstuk(double Xm, double Zm, double Rad, double Xl, double Zl, double Xr, double Zr, System.Collections.Generic.List<double> AXIntersect, System.Collections.Generic.List<double> AZIntersect)
        {

            //    Snijpunten van de cirkel (Xm,Zm) met straal Rad en het lijnstuk (Xl,Zl) - (Xr,Zr)
            //    N aantal snijpunten
            double XS1 = 0;
            double ZS1 = 0;
            double XS2 = 0;
            double ZS2 = 0;
            int N = 0;

            // A quick rejection that takes Xl as the left end and Xr as the right. Because &&
            // binds tighter than ||, the z test skips only when both ends lie below the circle's
            // lowest point.
            if (Xr < Xm - Rad || Xl > Xm + Rad || Zl < Zm - Rad && Zr < Zm - Rad)
            {
                N = 0;
                return;
            }

            // The arguments are reordered to match that method's (x1, x2, y1, y2) order. Points
            // found are appended, and the lists are never cleared here.
            Intersect_Circle_line(Xm, Zm, Rad, Xl, Xr, Zl, Zr, ref N, ref XS1, ref ZS1, ref XS2, ref ZS2);
            if (N > 0)
            {
                AXIntersect.Add(XS1);
                AZIntersect.Add(ZS1);
            }

            if (N > 1)
            {
                AXIntersect.Add(XS2);
                AZIntersect.Add(ZS2);
            }
        }
        #endregion

        #region Distance2D 
        /// <summary>
        /// Calculation of Distance between 2D points
        /// </summary>
        /// <param name="X1"></param>
        /// <param name="Y1"></param>
        /// <param name="X2"></param>
        /// <param name="Y2"></param>
        /// <returns></returns>
        public static double Distance2D(double X1, double Y1, double X2, double Y2)
        {
            double F;
            double DX = X1 - X2;
            double DY = Y1 - Y2;
            F = Math.Sqrt(DX * DX + DY * DY);
            return F;
        }
        #endregion

        #region DistanceToLine

        /// <summary>
        /// Gives the distance from (XS,YS) to the segment (X1,Y1)-(X2,Y2), not to the infinite
        /// line.
        /// </summary>
        public static double DistanceToLine(double XS, double YS, double X1, double Y1, double X2, double Y2)
        {
            double F, A, B;
            double C1, C2, C;

            C = Distance2D(X1, Y1, X2, Y2);
            C1 = Distance2D(X1, Y1, XS, YS);
            C2 = Distance2D(X2, Y2, XS, YS);
            if (C != 0)
            {
                // A is the projection of the point onto the segment, measured from (X1,Y1), found
                // by the law of cosines from the three side lengths.
                A = (Math.Pow(C1, 2) - Math.Pow(C2, 2) + Math.Pow(C, 2)) / (2 * C);
                // A projection before the first end or beyond the second means the nearest point
                // is that endpoint.
                if (A <= 0)
                {
                    F = C1;
                }
                else if (A >= C)
                {
                    F = C2;
                }
                else
                {
                    // This is the perpendicular height. Abs guards against a tiny negative from
                    // rounding. Example: segment (0,0)-(10,0), point (3,4): C 10, C1 5, C2² 65, so
                    // A = 3 and F = sqrt(25 - 9) = 4.
                    F = Math.Sqrt(Math.Abs(Math.Pow(C1, 2) - Math.Pow(A, 2)));
                }
            }
            else
            {
                // A zero-length segment falls back to the distance to its single point.
                F = C1;
            }
            return F;
        }
        #endregion

        #region LinInpolY 

        /// <summary>
        /// Linear interpolation through (Xs,Ys) and (Xe,Ye). Xi is not clamped, so values outside
        /// the segment are extrapolated. Example: (0,0),(10,5) at Xi = 4 gives 2.
        /// </summary>
        public static double LinInpolY(double Xs, double Ys, double Xe, double Ye, double Xi)
        {
            double Yi;
            // If Xe and Xs are equal within 1e-15, the slope cannot be formed, and the midpoint of
            // Ys and Ye is returned.
            if (Math.Abs(Xe - Xs) < 1E-15)
            {
                Yi = 0.5D * (Ye + Ys);
            }
            else
            {
                Yi = Ys + (Ye - Ys) * ((Xi - Xs) / (Xe - Xs));
            }
            return Yi;
        }
        #endregion

        #region ZTopAtSurface 
        
        public static double ZTopAtSurface(double Ax, TPoints[] ASurface)
        {
            double F;
            int N;
            bool IsFound;
            double PX0, PZ0, PX1, PZ1;
            // This sentinel is returned when Ax lies outside the surface's first-to-last x range,
            // or when no segment covers it.
            double HZ = -99999999.999D;
            IsFound = false;
            PX0 = ASurface[ASurface.GetLowerBound(0)].XCoor;
            PX1 = ASurface[ASurface.GetUpperBound(0)].XCoor;
            if (Ax >= PX0 && Ax <= PX1)
            {
                // All vertices within 0.001 of Ax are checked, and the highest z is taken, so a
                // vertical step returns its top. Example: (0,0),(5,0),(5,3),(10,3) at Ax = 5
                // returns 3.
                for (N = ASurface.GetLowerBound(0); N <= ASurface.GetUpperBound(0); N++)
                {
                    PX0 = ASurface[N].XCoor;
                    if (Math.Abs(Ax - PX0) < 0.001D)
                    {
                        IsFound = true;
                        HZ = Math.Max(HZ, ASurface[N].ZCoor);
                    }
                }
                // If no vertex matches, the first segment whose rising x range holds Ax is
                // interpolated. In the same example, Ax = 7 falls in (5,3)-(10,3) and gives 3.
                if (!IsFound)
                {
                    PX0 = ASurface[ASurface.GetLowerBound(0)].XCoor;
                    PZ0 = ASurface[ASurface.GetLowerBound(0)].ZCoor;
                    for (N = ASurface.GetLowerBound(0) + 1; N <= ASurface.GetUpperBound(0); N++)
                    {
                        PX1 = ASurface[N].XCoor;
                        PZ1 = ASurface[N].ZCoor;
                        if (Ax >= PX0 && Ax <= PX1)
                        {
                            IsFound = true;
                            HZ = LinInpolY(PX0, PZ0, PX1, PZ1, Ax);
                            break;
                        }
                        PX0 = PX1;
                        PZ0 = PZ1;
                    }
                }
            }
            F = HZ;
            return F;
        }
        #endregion

        #region ZBottomAtSurface 
        
        public static double ZBottomAtSurface(double Ax, TPoints[] ASurface)
        {
            double F;
            int N;
            bool IsFound;
            double PX0, PZ0, PX1, PZ1;

            // This is the mirror of ZTopAtSurface: a large positive sentinel and a minimum over
            // matching vertices. So Ax = 5 on the step example gives 0.
            double BZ = 99999999.999D;
            IsFound = false;
            PX0 = ASurface[ASurface.GetLowerBound(0)].XCoor;
            PX1 = ASurface[ASurface.GetUpperBound(0)].XCoor;
            if (Ax >= PX0 && Ax <= PX1)
            {
                for (N = ASurface.GetLowerBound(0); N <= ASurface.GetUpperBound(0); N++)
                {
                    PX0 = ASurface[N].XCoor;
                    if (Math.Abs(Ax - PX0) < 0.001D)
                    {
                        IsFound = true;
                        BZ = Math.Min(BZ, ASurface[N].ZCoor);
                    }
                }
                if (!IsFound)
                {
                    PX0 = ASurface[ASurface.GetLowerBound(0)].XCoor;
                    PZ0 = ASurface[ASurface.GetLowerBound(0)].ZCoor;
                    for (N = ASurface.GetLowerBound(0) + 1; N <= ASurface.GetUpperBound(0); N++)
                    {
                        PX1 = ASurface[N].XCoor;
                        PZ1 = ASurface[N].ZCoor;
                        if (Ax >= PX0 && Ax <= PX1)
                        {
                            IsFound = true;
                            BZ = LinInpolY(PX0, PZ0, PX1, PZ1, Ax);
                            break;
                        }
                        PX0 = PX1;
                        PZ0 = PZ1;
                    }
                }
            }
            F = BZ;
            return F;
        }
        #endregion

        #region FindVertical

        /// <summary>
        /// Determine highest and lowest points along a vertical line X = constant. 
        /// Calculation is based upon discrete points on the surface
        /// If there are more than two intersections then as a result the tip point remains that is used
        /// by the calling procedure
        /// </summary>
        /// <param name="ASurface"></param>
        /// <param name="IsVerticalFound"></param>
        /// <param name="AX"></param>
        /// <param name="AZ1"></param>
        /// <param name="AZ2"></param>
        public static void FindVertical(TPoints[] ASurface, ref bool IsVerticalFound, ref double AX, ref double AZ1, ref double AZ2)
        {


            double x1, z1, x2, z2;

            IsVerticalFound = false;
            // The first segment whose ends share an x within 0.0005 sets AX, AZ1 and AZ2. If none
            // is found, only IsVerticalFound changes.
            for (int i = ASurface.GetLowerBound(0); i < ASurface.GetUpperBound(0); i++)
            {
                x1 = ASurface[i].XCoor;
                z1 = ASurface[i].ZCoor;
                x2 = ASurface[i + 1].XCoor;
                z2 = ASurface[i + 1].ZCoor;

                if (Math.Abs(x1 - x2) < 0.0005D)
                {
                    if ((IsVerticalFound == true))
                    {
                        // A later vertical segment at the same x replaces AZ2 with its end z.
                        // Example: (0,0),(5,0),(5,2),(5,4),(10,4) gives AX 5, AZ1 0 and AZ2 first
                        // 2, then 4.
                        if (Math.Abs(AX - x2) < 0.0005D)
                        {
                            AZ2 = z2;
                        }
                    }
                    else
                    {
                        IsVerticalFound = true;
                        AX = x1;
                        AZ1 = z1;
                        AZ2 = z2;
                    }
                }
            }
        }
        #endregion

        #region ZAtXOnCircle 

        /// <summary>
        /// Returns the lower half of the circle, centre z minus the root. Example: centre (0,10),
        /// radius 5, Ax = 3 gives 10 - 4 = 6.
        /// </summary>
        public static double ZAtXOnCircle(double Ax, double Axmid, double AZmid, double ARadius)
        {
            double F;
            try
            {
                double x = (Axmid - Ax);
                double c = ARadius * ARadius - x * x;
                // At or beyond the circle's side edges, where the root would be near zero or
                // imaginary, the centre height AZmid is returned.
                if (c <= 0.000001D)
                {
                    F = AZmid;
                }
                else
                {
                    F = AZmid - Math.Sqrt(c);
                }
            }
            catch
            {
                F = AZmid;
            }
            return F;
        }
        #endregion

        #region SwapDoubles

        public static void SwapDoubles(ref double ADouble1, ref double ADouble2)
        {
            double S;
            S = ADouble1;
            ADouble1 = ADouble2;
            ADouble2 = S;
        }

        /// <summary>
        /// Swaps two list entries in place. This overload is what keeps the X and Z lists aligned
        /// during SortIntersectionPoints.
        /// </summary>
        public static void SwapDoubles(System.Collections.Generic.List<double> list, int index1, int index2)
        {
            var double0 = list[index1];
            list[index1] = list[index2];
            list[index2] = double0;
        }
        #endregion
        #region InSoilLayer

        /// <summary>
        /// Each ZCoor is used as the polygon's Y. Any result other than OutsidePolygon counts as
        /// inside.
        /// </summary>
        public static bool InPolygon(System.Collections.Generic.List<TPoints> Layerpoints, double AX, double AY)
        {
            var polygon = new System.Collections.Generic.List<Point2D>();
            for (int i = 0; i < Layerpoints.Count; i++)
            {
                Point2D p = new Point2D(Layerpoints[i].XCoor, Layerpoints[i].ZCoor);
                polygon.Add(p);
            }
            return Quarovan.Mathematics.Routines2D.CheckIfPointIsInPolygon(polygon, AX, AY) != PointInPolygon.OutsidePolygon;
        }

        #endregion
        #region InPolygon

        /// <summary>
        /// Check if an point is within a polygon (Fast Verrekend).
        /// </summary>
        /// <param name="APolynome">polygon the define the area to be tested</param>
        /// <param name="AX">x value of the point to be tested</param>
        /// <param name="AY">y value of the point to be tested</param>
        /// <returns></returns>
        public static bool InPolygon(PolyPoint[] APolynome, double AX, double AY)
        {
            bool F;
            int I;
            bool IsFound;
            double deltax, deltay, absDx, absDy, ang1, ang2, dang, sumang;
            double twopi15scale, onevw;
            twopi15scale = 5.969026041820607;
            onevw = Math.PI;

            // Fewer than three vertices always gives false. A point that matches any vertex within
            // 1e-20 gives true at once.
            int L = APolynome.GetUpperBound(0) + 1;
            F = false;
            if (L > 2)
            {
                deltax = (APolynome[0].X - AX);
                deltay = (APolynome[0].Y - AY);
                absDx = Math.Abs(deltax);
                absDy = Math.Abs(deltay);
                if (absDx < 1E-20D && absDy < 1E-20D)
                {
                    F = true;
                }
                else
                {
                    // The angle from the point to each vertex is tracked. Summing the signed
                    // changes between successive vertices gives the winding around the point.
                    ang1 = Math.Atan2(deltay, deltax);
                    sumang = 0;
                    IsFound = false;
                    for (I = 1; I < L && !IsFound; I++)
                    {
                        deltax = (APolynome[I].X - AX);
                        deltay = (APolynome[I].Y - AY);
                        absDx = Math.Abs(deltax);
                        absDy = Math.Abs(deltay);
                        if (absDx < 1E-20D && absDy < 1E-20D)
                        {
                            F = true;
                            IsFound = true;
                        }
                        ang2 = Math.Atan2(deltay, deltax);

                        // Each change is wrapped into [-π, π] so that crossing the atan2 cut does
                        // not add a false full turn. The sum runs from the first vertex to the
                        // last with no closing term back to the first.
                        dang = ang2 - ang1;
                        if (dang < -onevw)
                        {
                            dang = dang + 2 * onevw;
                        }
                        if (dang > onevw)
                        {
                            dang = dang - 2 * onevw;
                        }
                        sumang = sumang + dang;
                        ang1 = ang2;
                    }
                    if (!IsFound)
                    {
                        // If the summed angle is beyond the fixed threshold in either direction,
                        // the point counts as inside, whichever way the polygon is ordered.
                        if (sumang > twopi15scale || sumang < -twopi15scale)
                        {
                            F = true;
                        }
                        else
                        {
                            F = false;
                        }
                    }
                }
            }
            return F;
        }
        #endregion
        #region DetermineArea

        /// <summary>
        /// A signed trapezoid sum over consecutive points, with no edge from the last point back to
        /// the first. Lists with fewer than three points give 0. Example:
        /// (0,0),(1,0),(1,1),(0,1),(0,0) gives 1.
        /// </summary>
        public static double DetermineArea(System.Collections.Generic.List<TPoints> Points)
        {
            double F = 0.0D;
            F = 0;
            if (Points.Count > 2)
            {
                for (int I = 1; I < Points.Count; I++)
                {
                    F = F + (Points[I - 1].XCoor - Points[I].XCoor) * (Points[I - 1].ZCoor + Points[I].ZCoor) / 2;
                }
            }
            return F;
        }
        #endregion

        #region FindLayerNumberFromPoint

        /// <summary>
        /// Calculation of soil layer number for a specific x,z value.
        /// In case more layers define an area for an point, the smallest one will be chosen.
        /// If the soil layer can not be decided it will returns an value of -1
        /// </summary>
        /// <param name="ASoilLayers">list of soil layers</param>
        /// <param name="AXCoor">x value</param>
        /// <param name="AZCoor">z value</param>
        /// <returns>layer number</returns>
        public static int FindLayerNumberFromPoint(TLayerRecord[] ASoilLayers, double AXCoor, double AZCoor)
        {
            int F = 0;
            System.Collections.Generic.List<int> PossibleSoilLayers = new System.Collections.Generic.List<int>();
            F = -1;
            for (int NLay = 1; NLay <= ASoilLayers.Length; NLay++)
            {
                // A cheap bounding-box check on each layer comes before the polygon test.
                if ((ASoilLayers[NLay - 1].MinX <= AXCoor && ASoilLayers[NLay - 1].MaxX >= AXCoor
                     && ASoilLayers[NLay - 1].MinZ <= AZCoor && ASoilLayers[NLay - 1].MaxZ >= AZCoor))
                {
                    if (InPolygon(ASoilLayers[NLay - 1].Layerpoints, AXCoor, AZCoor))
                    {
                        PossibleSoilLayers.Add(NLay - 1);
                    }
                }
            }
            // The result is a zero-based index into ASoilLayers, even though the loop counts
            // layers from 1.
            if (PossibleSoilLayers.Count == 1)
            {
                F = PossibleSoilLayers[0];
            }
            if (PossibleSoilLayers.Count > 1)
            {
                double A = ASoilLayers[PossibleSoilLayers[0]].Area;
                F = PossibleSoilLayers[0];
                for (int NLay = 1; NLay < PossibleSoilLayers.Count; NLay++)
                {
                    // The stored Area field is compared, not a fresh calculation. Because the
                    // comparison is strict, ties keep the layer that comes first.
                    if (A > ASoilLayers[PossibleSoilLayers[NLay]].Area)
                    {
                        A = ASoilLayers[PossibleSoilLayers[NLay]].Area;
                        F = PossibleSoilLayers[NLay];
                    }

                }
            }

            return F;
        }
        #endregion

        #region GetAllXAtSurface

        /// <summary>
        /// Returns every x where the surface crosses level ZCoor, in surface order, with repeats
        /// within 1e-9 dropped. Example: (0,0),(10,10),(20,0) at z = 5 gives [5, 15].
        /// </summary>
        public static System.Collections.Generic.List<double> GetAllXAtSurface(TPoints[] SurfaceLine, double ZCoor)
        {
            int I;
            double Xk, Zk, Xk1, Zk1, X1;
            System.Collections.Generic.List<double> ResultList = new System.Collections.Generic.List<double>();
            for (I = SurfaceLine.GetLowerBound(0) + 1; I <= SurfaceLine.GetUpperBound(0); I++)
            {
                // The level may lie within the segment's z range in either direction, so both
                // rising and falling segments are checked.
                if (ZCoor >= SurfaceLine[I - 1].ZCoor && ZCoor <= SurfaceLine[I].ZCoor ||
                    ZCoor <= SurfaceLine[I - 1].ZCoor && ZCoor >= SurfaceLine[I].ZCoor)
                {
                    Xk = SurfaceLine[I - 1].XCoor;
                    Zk = SurfaceLine[I - 1].ZCoor;
                    Xk1 = SurfaceLine[I].XCoor;
                    Zk1 = SurfaceLine[I].ZCoor;
                    // A segment lying flat on the level gives its end x instead of interpolating,
                    // since its z values give no slope.
                    if (sameValue(Zk, ZCoor) && sameValue(Zk1, ZCoor))
                    {
                        X1 = Xk1;
                    }
                    else
                    {
                        // LinInpolY is called with z as the independent variable and x as the
                        // value, which inverts the segment.
                        X1 = LinInpolY(Zk, Xk, Zk1, Xk1, ZCoor);
                    }
                    // A vertex exactly at the level is shared by two segments and yields the same
                    // x twice. This check keeps only one copy.
                    bool exists = false;
                    for (int j = 0; j < ResultList.Count; j++)
                    {
                        if (sameValue(ResultList[j], X1))
                        {
                            exists = true;
                            break;
                        }
                    }
                    if (!exists)
                    {
                        ResultList.Add(X1);
                    }
                }
            }
            return ResultList;
        }
        #endregion

        #region GetZCoordinateSurfaceAtX

        /// <summary>
        /// Interpolates z on the first segment whose x range holds AXCoor, in either direction. It
        /// returns 0 when no segment covers the x.
        /// </summary>
        public static double GetZCoordinateSurfaceAtX(TPoints[] SurfaceLine, double AXCoor)
        {
            double F = 0;
            int I;
            double Xk, Zk, Xk1, Zk1;

            for (I = SurfaceLine.GetLowerBound(0) + 1; I <= SurfaceLine.GetUpperBound(0); I++)
            {
                if (AXCoor >= SurfaceLine[I - 1].XCoor && AXCoor <= SurfaceLine[I].XCoor || AXCoor <= SurfaceLine[I - 1].XCoor && AXCoor >= SurfaceLine[I].XCoor)
                {
                    Xk = SurfaceLine[I - 1].XCoor;
                    Zk = SurfaceLine[I - 1].ZCoor;
                    Xk1 = SurfaceLine[I].XCoor;
                    Zk1 = SurfaceLine[I].ZCoor;
                    F = LinInpolY(Xk, Zk, Xk1, Zk1, AXCoor);
                    break;
                }
            }
            return F;
        }
        #endregion

        #region GetnextpointOnSurface

        /// <summary>
        /// Moves a point to a neighbouring surface vertex. Asign &gt; 0 moves forward along the
        /// surface, and other values move back. If no segment matches, the coordinates stay
        /// unchanged.
        /// </summary>
        public static void GetnextpointOnSurface(TPoints[] SurfaceLine, int Asign, ref double AXCoor, ref double AZCoor)
        {
            int N;
            double Xk, Zk, Xk1, Zk1;
            bool IsCorner;
            bool IsFound;
            IsFound = false;
            IsCorner = false;
            Xk = AXCoor;
            Zk = AZCoor;
            Xk1 = AXCoor;
            Zk1 = AZCoor;
            for (N = SurfaceLine.GetLowerBound(0) + 1; N <= SurfaceLine.GetUpperBound(0); N++)
            {
                // The x range is half-open at the segment's second vertex, so a vertical segment
                // never matches, and a vertex matches the segment that starts there.
                if ((AXCoor >= SurfaceLine[N - 1].XCoor && AXCoor < SurfaceLine[N].XCoor) || (AXCoor <= SurfaceLine[N - 1].XCoor && AXCoor > SurfaceLine[N].XCoor))
                {
                    Xk = SurfaceLine[N - 1].XCoor;
                    Zk = SurfaceLine[N - 1].ZCoor;
                    Xk1 = SurfaceLine[N].XCoor;
                    Zk1 = SurfaceLine[N].ZCoor;
                    if (Asign > 0)
                    {
                        // Example: surface (0,0),(10,2),(20,2), point (10,2). It matches segment
                        // 2, and with Asign = 1 it moves to (20,2).
                        if (sameValue(Xk, AXCoor) && sameValue(Zk, AZCoor))
                        {
                            AXCoor = Xk1;
                            AZCoor = Zk1;
                            IsFound = true;
                            break;
                        }
                    }
                    else
                    {
                        if (sameValue(Xk1, AXCoor) && sameValue(Zk1, AZCoor))
                        {
                            AXCoor = Xk;
                            AZCoor = Zk;
                            IsFound = true;
                            break;
                        }
                        // With Asign = -1, the same point matches the start of segment 2. Because
                        // a vertex exists before it, it moves to (0,0). At the first vertex this
                        // step is skipped.
                        if (sameValue(Xk, AXCoor) && sameValue(Zk, AZCoor) && N - 1 > SurfaceLine.GetLowerBound(0))
                        {
                            AXCoor = SurfaceLine[N - 2].XCoor;
                            AZCoor = SurfaceLine[N - 2].ZCoor;
                            IsFound = true;
                            break;
                        }
                    }
                    IsCorner = true;
                    break;
                }
            }
            // A point inside a segment moves to an end. A negative Asign picks the end with
            // smaller x, and any other value the end with larger x. So (5,1) with Asign -1 moves
            // to (0,0).
            if (IsCorner && !IsFound)
            {
                bool IsLeft;
                if (Asign < 0)
                {
                    IsLeft = Xk <= Xk1;
                }
                else
                {
                    IsLeft = Xk >= Xk1;
                }
                if (IsLeft)
                {
                    AXCoor = Xk;
                    AZCoor = Zk;
                }
                else
                {
                    AXCoor = Xk1;
                    AZCoor = Zk1;
                }
            }
        }
        #endregion
        #region IntersectLineSoileArea

        /// <summary>
        /// Tests every edge of the layer polygon, including the closing edge from the last point to
        /// the first, against the segment. Results are appended unsorted, with no repeats.
        /// NumberOfLayerPoints must be at least 1.
        /// </summary>
        public static void IntersectLineSoileArea(TLayerRecord ASoilLayer, double XStart, double ZStart, double XEnd, double ZEnd, System.Collections.Generic.List<double> XIntersect, System.Collections.Generic.List<double> ZIntersect)
        {
            double XInt = 0;
            double ZInt = 0;
            double XKs = 0;
            double ZKs = 0;
            double XKe = 0;
            double ZKe = 0;

            for (int I = 1; I < ASoilLayer.NumberOfLayerPoints; I++)
            {
                XKs = ASoilLayer.Layerpoints[I - 1].XCoor;
                ZKs = ASoilLayer.Layerpoints[I - 1].ZCoor;
                XKe = ASoilLayer.Layerpoints[I].XCoor;
                ZKe = ASoilLayer.Layerpoints[I].ZCoor;

                if (IntersectLines(XKs, ZKs, XKe, ZKe, XStart, ZStart, XEnd, ZEnd, ref XInt, ref ZInt))
                {
                    // The point is skipped only when it matches both ends of the edge within 1e-9.
                    if (!sameValue(XKs, XInt) || !sameValue(ZKs, ZInt) || !sameValue(XKe, XInt) || !sameValue(ZKe, ZInt))
                    {
                        addIntersectionpointsIfNotAlreadyExcists(XIntersect, ZIntersect, XInt, ZInt);
                    }
                }
            }
            // The closing edge is added without the endpoint check above.
            XKs = ASoilLayer.Layerpoints[ASoilLayer.NumberOfLayerPoints - 1].XCoor;
            ZKs = ASoilLayer.Layerpoints[ASoilLayer.NumberOfLayerPoints - 1].ZCoor;
            XKe = ASoilLayer.Layerpoints[0].XCoor;
            ZKe = ASoilLayer.Layerpoints[0].ZCoor;
            if (IntersectLines(XKs, ZKs, XKe, ZKe, XStart, ZStart, XEnd, ZEnd, ref XInt, ref ZInt))
            {
                addIntersectionpointsIfNotAlreadyExcists(XIntersect, ZIntersect, XInt, ZInt);
            }
        }
        #endregion
        
        #region IntersectLineSoileAreas

        public static void IntersectLineSoileAreas(TLayerRecord[] ASoilLayers, double XStart, double ZStart, double XEnd, double ZEnd, System.Collections.Generic.List<double> XIntersect, System.Collections.Generic.List<double> ZIntersect)
        {
            
            int NSLAY = 0;
            // These scratch lists are not cleared between layers, so points from earlier layers
            // are offered again. The duplicate check in the helper keeps each point once in the
            // output.
            System.Collections.Generic.List<double> XInts = new System.Collections.Generic.List<double>();
            System.Collections.Generic.List<double> ZInts = new System.Collections.Generic.List<double>();
            NSLAY = ASoilLayers.Length;
            for (int I = 1; I <= NSLAY; I++)
            {
                IntersectLineSoileArea(ASoilLayers[I - 1], XStart, ZStart, XEnd, ZEnd, XInts, ZInts);
                if (XInts.Count > 0)
                {
                    for (int j = 0; j < XInts.Count; j++)
                    {
                        addIntersectionpointsIfNotAlreadyExcists(XIntersect, ZIntersect, XInts[j], ZInts[j]);
                    }
                }
            }
            // The output is sorted by X, with Z moved in step. Entries already in the lists before
            // the call are included in the duplicate check and the sort.
            SortIntersectionPoints(ZIntersect, XIntersect);
        }
        #endregion

        #region FindIntersectionsWithPLLine

        public static double FindIntersectionsWithPLLine(double AXCoor, TPoints[] APLLines)
        {

            double FindIntersectionsWithPLLine = -999;
            // Every segment with rising x that holds AXCoor is tested, and the last match wins.
            // Example: (0,0),(5,0),(5,3),(10,3) at x = 5 gives 0, then 1.5, then 3, and returns 3.
            // The value is -999 when none match.
            for (int I = APLLines.GetLowerBound(0); I < APLLines.GetUpperBound(0); I++)
            {
                if (AXCoor >= APLLines[I].XCoor && AXCoor <= APLLines[I + 1].XCoor)
                {
                    FindIntersectionsWithPLLine = LinInpolY(APLLines[I].XCoor, APLLines[I].ZCoor, APLLines[I + 1].XCoor, APLLines[I + 1].ZCoor, AXCoor);
                }
            }
            return FindIntersectionsWithPLLine;
        }
        #endregion

        #region FindIntersectionsWithWateline

        public static void FindIntersectionsWithWateline(double AXCoor, TPoints[] AWaterline, ref int ANIntersections, ref double[] ZCoors)
        {

            ANIntersections = 0;
            // ZCoors is reset to null, so a call with no match returns null with count 0. A vertex
            // shared by two segments adds two entries.
            ZCoors = null;
            for (int I = AWaterline.GetLowerBound(0); I < AWaterline.GetUpperBound(0); I++)
            {
                double X1 = Math.Min(AWaterline[I].XCoor, AWaterline[I + 1].XCoor);
                double X2 = Math.Max(AWaterline[I].XCoor, AWaterline[I + 1].XCoor);
                if (AXCoor >= X1 && AXCoor <= X2)
                {
                    ANIntersections = ANIntersections + 1;
                    Array.Resize(ref ZCoors, ANIntersections);
                    ZCoors[ANIntersections - 1] = LinInpolY(AWaterline[I].XCoor, AWaterline[I].ZCoor, AWaterline[I + 1].XCoor, AWaterline[I + 1].ZCoor, AXCoor);
                }
            }
        }
        #endregion

        /// <summary>
        /// An absolute tolerance of 1e-9, used for every coordinate comparison in the intersection
        /// and surface helpers.
        /// </summary>
        private static bool sameValue(double aVal1, double aVal2)
        {
            return Math.Abs(aVal1 - aVal2) < 1E-9;
        }

        /// <summary>
        /// A linear search that treats a point as present only when both X and Z match within
        /// tolerance. Both lists grow together and must stay the same length.
        /// </summary>
        private static void addIntersectionpointsIfNotAlreadyExcists(
            System.Collections.Generic.List<double> XIntersect,
            System.Collections.Generic.List<double> ZIntersect,
            double AXIntersect,
            double AZIntersect)
        {
            bool pointIsAlreadyInList = false;
            for (int j = 0; j < XIntersect.Count; j++)
            {
                if (sameValue(XIntersect[j], AXIntersect) && sameValue(ZIntersect[j], AZIntersect))
                {
                    pointIsAlreadyInList = true;
                    break;
                }
            }
            if (!pointIsAlreadyInList)
            {
                XIntersect.Add(AXIntersect);
                ZIntersect.Add(AZIntersect);
            }

        }

    }
}
