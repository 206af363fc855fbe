/*
 * Holds the grid of trial centre points and links it to an earlier calculated set.
 * FilldataFromOldCentrePoints pairs each current point with earlier points at the same position
 * within 1E-3 and brings over their circle results. FindMinimumCircle locates, by position, radius
 * and safety factor, the indices of a given minimum circle. Points are matched only by their
 * coordinates, never by their place in the list.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class TCentrePoints
    {
        /// <summary>
        /// determine which circles to calc.
        /// </summary>
        private List<TCentrePoint> FArrayOfCentrePoints = new List<TCentrePoint>();

        public TCentrePoints()
        {
        }

        public List<TCentrePoint> ArrayOfCentrePoints
        {
            get { return FArrayOfCentrePoints; }
        }

        public void AddCentrePoint(TCentrePoint ACentrePoint)
        {
            FArrayOfCentrePoints.Add(ACentrePoint);
        }

        /// <summary>
        /// When HasTangentMoved is true, this point keeps its own circles and receives results only
        /// in circles whose tangent and ends match, and its message is cleared. When it is false,
        /// the circle list is replaced by the earlier one and that point's message is taken over.
        /// The inner search does not stop at a match, so if several earlier points share the
        /// position, each is applied in turn and the last one decides.
        /// </summary>
        public void FilldataFromOldCentrePoints(TCentrePoints AHulpCentrePoint, bool HasTangentMoved)
        {
            for (int i = 0; i < FArrayOfCentrePoints.Count; i++)
            {
                int j;
                double hulp1 = ArrayOfCentrePoints[i].XMid;
                double hulp3 = ArrayOfCentrePoints[i].ZMid;
                j = 0;
                bool Success = false;
                while (!Success && (j < AHulpCentrePoint.ArrayOfCentrePoints.Count))
                {
                    double hulp2 = AHulpCentrePoint.FArrayOfCentrePoints[j].XMid;
                    if (Math.Abs(hulp1 - hulp2) < 1E-3)
                    {
                        double hulp4 = AHulpCentrePoint.FArrayOfCentrePoints[j].ZMid;
                        if (Math.Abs(hulp3 - hulp4) < 1E-3)
                        {
                            if (HasTangentMoved)
                            {
                                ArrayOfCentrePoints[i].AddCalculatedcircles(AHulpCentrePoint.FArrayOfCentrePoints[j].circles.ToArray());
                                ArrayOfCentrePoints[i].CentrePointMessage = "";
                            }
                            else
                            {
                                ArrayOfCentrePoints[i].circles.Clear();
                                ArrayOfCentrePoints[i].circles.AddRange(AHulpCentrePoint.FArrayOfCentrePoints[j].circles);
                                ArrayOfCentrePoints[i].CentrePointMessage = AHulpCentrePoint.FArrayOfCentrePoints[j].CentrePointMessage;
                            }
                        }
                    }

                    j++;
                }
            }
        }

        /// <summary>
        /// A point is selected when its XMid and ZMid are both within 1E-3. Within it, a circle
        /// matches when ZMid minus ZTangent lies within 1E-3 of ARadMin and its stability lies
        /// within 1e-9 of AMinSafety; for example, ZMid 12 and ZTangent 5 give radius 7. Every
        /// circle of that point is checked, so the last match sets AMincircle, and the search stops
        /// after that point. Without any match, both ref values stay as passed in.
        /// </summary>
        public void FindMinimumCircle(double AXMidMin, double AZMidMin, double ARadMin, double AMinSafety, ref int AMinCenterpoint, ref int AMincircle)
        {
            int i = 0;
            bool Success = false;
            int j;
            while (!Success && (i < FArrayOfCentrePoints.Count))
            {
                double hulp1 = ArrayOfCentrePoints[i].XMid;
                double hulp2 = ArrayOfCentrePoints[i].ZMid;
                if (Math.Abs(hulp1 - AXMidMin) < 1E-3 && Math.Abs(hulp2 - AZMidMin) < 1E-3)
                {
                    for (j = 0; j < ArrayOfCentrePoints[i].circles.Count; j++)
                    {
                        double hulp3 = hulp2 - ArrayOfCentrePoints[i].circles[j].ZTangent;
                        if (Math.Abs(hulp3 - ARadMin) < 1E-3)
                        {
                            if (Math.Abs(ArrayOfCentrePoints[i].circles[j].FStability - AMinSafety) < 1e-9)
                            {
                                Success = true;
                                AMincircle = j;
                                AMinCenterpoint = i;
                            }
                        }
                    }
                }
                i++;
            }
        }
    }
}
