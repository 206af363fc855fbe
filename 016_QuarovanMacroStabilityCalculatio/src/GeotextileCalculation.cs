using System;
using System.Collections.Generic;
using Quarovan.Geo.Common.Geometry;
using Quarovan.SoilStress.Data;

namespace Quarovan.MacroStability.Calculation
{
    /// <summary>
    /// Resisting moment of one geotextile that crosses a circular slip surface.
    /// </summary>
    public class GeotextileCalculation 
    {
        #region Public Methods
        /// <summary>
        /// Returns zero unless the geotextile cuts the circle once or twice. Its sign convention
        /// follows drivingMoment.
        /// </summary>
        public double GetGeotextilesMoment(double xMid, double zMid, double radius, double drivingMoment, Geotextile geotextile)
        {
            //Calculates the resisting moment of the geo(textile) based on the mobilization percentage.
            var point1 = geotextile.BeginPoint;
            var point2 = geotextile.EndPoint;
            double tensileStrength = geotextile.EffectiveTensileStrength;
            double lambdaG = geotextile.LengthOfReductionZone;
            var nailLine = new List<Point2D>();

            double lever, heightOfLowestX;
            const double tol = 0.00001;

            var intersectX = new List<double>();
            var intersectY = new List<double>();

            double momentGeotextile = 0;
            int numberOfSolutions = 0;

            //compute leftIntersection with the circle
            double y1 = point1.X;
            double y2 = point2.X;

            double x1 = point1.Z;
            double x2 = point2.Z;

            var tempSolution = Routines2D.IntersectCircleline(xMid, zMid, radius, y1, y2, x1, x2);
            int numberOfTempSolutions = tempSolution.Count;
            // numberOfSolutions is recounted after duplicates are removed, since intersectX can
            // shrink. Two near-identical hits that collapse then count as one crossing.
            numberOfSolutions += numberOfTempSolutions;


            if (numberOfTempSolutions > 0)
            {
                if (numberOfTempSolutions == 1)
                {
                    intersectX.Add(tempSolution[0].X);
                    intersectY.Add(tempSolution[0].Z);
                    if (!nailLine.Contains(tempSolution[0]))
                    {
                        nailLine.Add(tempSolution[0]);
                    }
                }

                if (numberOfTempSolutions == 2)
                {
                    intersectX.Add(tempSolution[0].X);
                    intersectY.Add(tempSolution[0].Z);
                    if (!nailLine.Contains(tempSolution[0]))
                    {
                        nailLine.Add(tempSolution[0]);
                    }
                    intersectX.Add(tempSolution[1].X);
                    intersectY.Add(tempSolution[1].Z);
                    if (!nailLine.Contains(tempSolution[1]))
                    {
                        nailLine.Add(tempSolution[1]);
                    }
                }
            }

            // remove double intersection points (due to numerical rounding issues this is 
            // currently the easiest solution to solve the issue)
            RemoveDoubleIntersectionPoints(intersectX,
                                           intersectY);
            numberOfSolutions = intersectX.Count;

            if (numberOfSolutions == 1)
            {
                // A single crossing contributes only on the passive side of the centre. A positive
                // moment needs the crossing left of xMid, a negative one needs it right of xMid.
                if ((drivingMoment > 0.0 && intersectX[0] < xMid) ||
                    (drivingMoment < 0.0 && intersectX[0] > xMid))
                {
                    //assign values:
                    y1 = point1.X;
                    y2 = point2.X;
                    x1 = point1.Z;
                    x2 = point2.Z;

                    double y3 = tempSolution[0].X;
                    double x3 = tempSolution[0].Z;

                    //compute the distance to the line to yield the lever of the moment.
                    lever = HelpFunctions.GetDistanceToLine(new Point2D(xMid, zMid), point1,
                                                            point2, false);
                    // korte stangen uitgesloten;
                    if (lever > radius)
                    {
                        // A perpendicular distance from the centre larger than the radius sets the
                        // lever to zero, so that case contributes no moment.
                        lever = 0;
                    }

                    double dist1 = HelpFunctions.Distance2D(y3, x3, y1, x1);
                    double dist2 = HelpFunctions.Distance2D(y3, x3, y2, x2);
                    // The anchorage is limited by the shorter embedded length on either side of
                    // the crossing. Example: distances of 1 and 3 with a reduction zone of 2 give
                    // min(0.5, 1) = 0.5 of the tensile strength.
                    double mobilizedPercentage = Math.Min(MobilizedPercentage(dist1, lambdaG),
                                                          MobilizedPercentage(dist2, lambdaG)) *
                                                 tensileStrength;

                    //compute the resisting moment due to ST (e.q. 2.11 of dwe-memo IVb)
                    momentGeotextile = lever * mobilizedPercentage;
                }
            }

            if (numberOfSolutions == 2)
            {
                // Picks the crossing on the side the driving moment points toward: the lower X for
                // a positive moment and the higher X for a negative one.
                double newLeftX = drivingMoment > 0.0
                                      ? Math.Min(intersectX[0], intersectX[1])
                                      : Math.Max(intersectX[0], intersectX[1]);

                //determine height of the lowest x
                heightOfLowestX = Math.Abs(newLeftX - intersectX[0]) < tol ? intersectY[0] : intersectY[1];

                //compute the distance to the line to yield the lever of the moment.
                lever = HelpFunctions.GetDistanceToLine(new Point2D(xMid, zMid),
                                                        new Point2D(intersectX[0], intersectY[0]),
                                                        new Point2D(intersectX[1],
                                                                    intersectY[1]), false);

                // korte stangen uitgesloten;
                if (lever > radius)
                {
                    lever = 0;
                }

                //assign values:
                y1 = point1.X;
                y2 = point2.X;
                x1 = point1.Z;
                x2 = point2.Z;

                //compute the distance between the most left intersection and the begin point
                var distLeftToBegin = HelpFunctions.Distance2D(newLeftX, heightOfLowestX, y1, x1);

                //compute the distance between the most left intersection and the end point
                var distLeftToEnd = HelpFunctions.Distance2D(newLeftX, heightOfLowestX, y2, x2);

                //apply the formula for yielding the tensile strength
                double mobilizedPercentageOfTheTensileStrength = Math.Min(  MobilizedPercentage(distLeftToBegin, lambdaG),
                                                                            MobilizedPercentage(distLeftToEnd, lambdaG)) * tensileStrength;

                //compute the resisting moment due to ST (e.q. 2.11 of dwe-memo IVb)
                momentGeotextile = lever * mobilizedPercentageOfTheTensileStrength;
            }
            return momentGeotextile;
        }
        #endregion 

        #region Private Calculation Methods
        /// <summary>
        /// Fraction of the strength mobilised over an anchor length, linear up to the reduction
        /// zone and capped at 1. A zone below 0.001 counts as full strength and also avoids
        /// dividing by zero.
        /// </summary>
        private static double MobilizedPercentage(double length, double lengthOfReductionZone)
        {
            const double tolerance = 0.001;

            double value;

            if (Math.Abs(lengthOfReductionZone) < tolerance)
            {
                value = 1;
            }
            else
            {
                value = Math.Min(length, lengthOfReductionZone) / lengthOfReductionZone;
            }
            return value;
        }

        /// <summary>
        /// Drops a point lying within 1e-6 of the point before it. Removal runs backwards so the
        /// stored indices stay valid.
        /// </summary>
        private static void RemoveDoubleIntersectionPoints(List<double> xIntersect, List<double> yIntersect)
        {
            const double tol = 1e-6;
            var delIndex = new List<int>();
            for (int i = 1; i < xIntersect.Count; i++)
            {
                if (HelpFunctions.Distance2D(xIntersect[i - 1], yIntersect[i - 1], xIntersect[i], yIntersect[i]) < tol)
                {
                    delIndex.Add(i);
                }
            }

            for (int i = delIndex.Count - 1; i >= 0; i--)
            {
                xIntersect.RemoveAt(delIndex[i]);
                yIntersect.RemoveAt(delIndex[i]);
            }
        }

        #endregion
    }
}
