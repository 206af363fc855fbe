/*
 * Models a geotextile as a polyline and computes the resisting moment it adds to a circular slip
 * surface. Points are appended with Addpoint. GetGeotextilesMoment then intersects each segment
 * with the circle and picks a crossing on the driving side. It turns the distances from that
 * crossing to both polyline ends into a mobilised fraction of the tensile strength ETS. The moment
 * is that force times an arm measured from the circle centre. The moment, embedding length,
 * mobilised strength and crossings are kept in fields and exposed as read-only properties.
 */
using Quarovan.Mathematics;

using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{
    public class TGeotextiles
    {
        private string FTextileName = string.Empty;
        private double FETS;
        private double FMobPerc;
        private double FSMob;
        private double FLengthL;
        private double FLengthR;
        /// <summary>
        /// Length over which the mobilised fraction rises linearly from 0 to 1. A value within
        /// 0.001 of zero means full mobilisation at any length; see MobilisedPercentage.
        /// </summary>
        private double FLengthOfReductionZone;
        private double FBackUpMoment;
        private double embeddingLength;
        private double mobilizedEmbTensileStr;
        private double moment;
        /// <summary>
        /// The X and Z lists are parallel: point k is (FXCoords[k], FZCoords[k]). Addpoint is what
        /// keeps the two lists the same length.
        /// </summary>
        private List<double> FXCoords = new List<double>();
        private List<double> FZCoords = new List<double>();
        /// <summary>
        /// Grows across calls of GetGeotextilesMoment and is not cleared here, so crossings from
        /// every circle tested on this instance collect in one list.
        /// </summary>
        private List<TPoints> intersectionPoints = new List<TPoints>();

        public string TextileName
        {
            get
            {
                return FTextileName;
            }
            set
            {
                FTextileName = value;
            }
        }
        public double ETS
        {
            get
            {
                return FETS;
            }
            set
            {
                FETS = value;
            }
        }
        public double MobPerc
        {
            get
            {
                return FMobPerc;
            }
        }
        public double SMob
        {
            get
            {
                return FSMob;
            }
            set
            {
                FSMob = value;
            }
        }
        public double LengthL
        {
            get
            {
                return FLengthL;
            }
            set
            {
                FLengthL = value;
            }
        }
        public double LengthR
        {
            get
            {
                return FLengthR;
            }
            set
            {
                FLengthR = value;
            }
        }
        public List<double> XCoords
        {
            get
            {
                return FXCoords;
            }
        }
        public List<double> ZCoords
        {
            get
            {
                return FZCoords;
            }
        }
        public double LengthOfReductionZone
        {
            get
            {
                return FLengthOfReductionZone;
            }
            set
            {
                FLengthOfReductionZone = value;
            }
        }
        public double BackupMoment
        {
            get
            {
                return FBackUpMoment;
            }
        }
        public double EmbeddingLength
        {
            get
            {
                return embeddingLength;
            }
        }

        public double MobilizedEmbTensileStr
        {
            get
            {
                return mobilizedEmbTensileStr;
            }
        }

        public double Moment
        {
            get
            {
                return moment;
            }
        }

        /// <summary>
        /// Returns the live list itself, so callers see later additions and can change its
        /// contents.
        /// </summary>
        public List<TPoints> IntersectionPoints
        {
            get
            {
                return intersectionPoints;
            }
        }

        /// <summary>
        /// Call order defines the polyline. The first and last points added are the ends from which
        /// embedding lengths are measured.
        /// </summary>
        public void Addpoint(double Ax, double Az)
        {
            FXCoords.Add(Ax);
            FZCoords.Add(Az);
        }
        /// <summary>
        /// Returns the moment for the circle (Xmid, Zmid, Radius), and the sign of ADrivingMom
        /// chooses the side of the crossing used. With fewer than two points no segment is tested.
        /// The result stays 0 unless the total crossing count is exactly two, or exactly one with
        /// that crossing on the driving side of the centre.
        /// </summary>
        public double GetGeotextilesMoment(double Xmid, double Zmid, double Radius, double ADrivingMom)
        {
            double Result = 0;
            double X = 0;
            double Z = 0;
            double X1 = 0;
            double Z1 = 0;
            // Reset at the start so that a call finding no usable crossing reports 0 instead of
            // the previous circle's value.
            mobilizedEmbTensileStr = 0;
            List<double> XArray = new List<double>();
            List<double> ZArray = new List<double>();
            Result = 0;

            int intersections;
            intersections = 0;
            int Totalintersections = 0;

            // Treats each consecutive pair of points as one segment. intersections, X, Z, X1 and
            // Z1 are outputs of the intersection routine and are overwritten for every segment.
            for (int i = 0; i <= (FXCoords.Count - 2); i++)
            {
                double Ax1 = XCoords[i];
                double Ax2 = XCoords[i + 1];
                double Az1 = ZCoords[i];
                double Az2 = ZCoords[i + 1];

                MStabDatafunctions.Intersect_Circle_line(Xmid, Zmid, Radius, Ax1, Ax2, Az1, Az2,
                                                         ref intersections, ref X, ref Z, ref X1, ref Z1);
                // Counts crossings as reported per segment, before RemoveDoubleIntersectionPoints
                // trims XArray. The total and XArray.Count can therefore differ, which is why the
                // two-crossing branch tests both.
                Totalintersections = Totalintersections + intersections;
                if (intersections > 0)
                {
                    TPoints TempPoint = new TPoints(X, Z);
                    if (intersections == 1)
                    {
                        XArray.Add(X);
                        ZArray.Add(Z);
                        // Only points not already in the list are added to the shared crossing
                        // list. XArray receives every point and is trimmed by the cleanup call
                        // after each segment.
                        if (!intersectionPoints.Contains(TempPoint))
                        {
                            intersectionPoints.Add(TempPoint);
                        }
                    }
                    if (intersections == 2)
                    {
                        XArray.Add(X);
                        ZArray.Add(Z);
                        if (!intersectionPoints.Contains(TempPoint))
                        {
                            intersectionPoints.Add(TempPoint);
                        }
                        XArray.Add(X1);
                        ZArray.Add(Z1);
                        TPoints TempPoint1 = new TPoints(X1, Z1);
                        if (!intersectionPoints.Contains(TempPoint1))
                        {
                            intersectionPoints.Add(TempPoint1);
                        }
                    }
                }
                MStabDatafunctions.RemoveDoubleIntersectionPoints(XArray, ZArray);
            }
            // Two crossings: the arm is the perpendicular distance from the circle centre to the
            // line through both crossings. The crossing used for embedding is the one with the
            // smaller X when ADrivingMom is positive, and the larger X otherwise.
            if ((Totalintersections == 2) && (XArray.Count >= 2))
            {
                double Xtemp;
                if (ADrivingMom > 0)
                {
                    Xtemp = System.Math.Min(XArray[0], XArray[1]);
                }
                else
                {
                    Xtemp = System.Math.Max(XArray[0], XArray[1]);
                }
                double Ztemp;
                // Finds the Z that belongs to Xtemp by comparing X values within 0.00001. If both
                // crossings share the same X, the first Z is used.
                if (System.Math.Abs(Xtemp - XArray[0]) < 0.00001)
                {
                    Ztemp = ZArray[0];
                }
                else
                {
                    Ztemp = ZArray[1];
                }
                double Distance = MStabDatafunctions.DistanceToLine(Xmid, Zmid, XArray[0], ZArray[0], XArray[1], ZArray[1]);
                // An arm longer than the radius is replaced by 0, which makes the moment 0.
                if (Distance > Radius)
                {
                    Distance = 0;
                }

                double Ax1 = XCoords[0];
                double Ax2 = XCoords[FXCoords.Count - 1];
                double Az1 = ZCoords[0];
                double Az2 = ZCoords[ZCoords.Count - 1];

                // Embedding lengths are straight-line distances from the crossing to the first and
                // last points, not lengths measured along the polyline.
                double distanceLeft = MStabDatafunctions.Distance2D(Xtemp, Ztemp, Ax1, Az1);
                double distanceRight = MStabDatafunctions.Distance2D(Xtemp, Ztemp, Ax2, Az2);
                embeddingLength = System.Math.Min(distanceLeft, distanceRight);

                // The weaker side governs. With a reduction zone of 2 and distances of 1 and 5,
                // the fractions are 0.5 and 1, so the mobilised strength is 0.5 × ETS.
                double a = MobilisedPercentage(distanceLeft);
                double b = MobilisedPercentage(distanceRight);
                double mobpercLeftOrRight = System.Math.Min(a, b);
                mobilizedEmbTensileStr = mobpercLeftOrRight * FETS;
                Result = Distance * mobilizedEmbTensileStr;
            }
            else if ((Totalintersections == 1) &&
                        (((ADrivingMom > 0) && (XArray[0] < Xmid)) || ((ADrivingMom < 0) && (XArray[0] > Xmid))))
            {
                // Single crossing, accepted only when it lies left of the centre for a positive
                // driving moment or right of it for a negative one. The arm here uses the line
                // through the textile's end points. The crossing comes from X and Z as last
                // written by the intersection routine, not from XArray[0].
                double Ax1 = XCoords[0];
                double Ax2 = XCoords[FXCoords.Count - 1];
                double Az1 = ZCoords[0];
                double Az2 = ZCoords[ZCoords.Count - 1];
                //Calculate dirving part
                double Xtemp = X;
                double Ztemp = Z;
                double Distance = MStabDatafunctions.DistanceToLine(Xmid, Zmid, Ax1, Az1, Ax2, Az2);
                if (Distance > Radius)
                {
                    Distance = 0;
                }
                double distanceLeft = MStabDatafunctions.Distance2D(Xtemp, Ztemp, Ax1, Az1);
                double distanceRight = MStabDatafunctions.Distance2D(Xtemp, Ztemp, Ax2, Az2);
                embeddingLength = System.Math.Min(distanceLeft, distanceRight);
                double mobpercLeftOrRight;
                // Arguments are taken in the opposite order from the two-crossing branch, but Min
                // makes the result the same.
                double a = MobilisedPercentage(distanceRight);
                double b = MobilisedPercentage(distanceLeft);
                mobpercLeftOrRight = System.Math.Min(a, b);
                mobilizedEmbTensileStr = mobpercLeftOrRight * FETS;
                Result = Distance * mobilizedEmbTensileStr;
            }

            // Stored so that the Moment property reports the most recent result.
            moment = Result;
            return Result;
        }

        /// <summary>
        /// Fraction of ETS mobilised for an embedding length: the length divided by the reduction
        /// zone, capped at 1. With a zone of 3, a length of 1.5 gives 0.5 and a length of 6 gives
        /// 1.
        /// </summary>
        private double MobilisedPercentage(double ALength)
        {
            double Result;
            if (System.Math.Abs(FLengthOfReductionZone) < 0.001)
            {
                Result = 1;
            }
            else
            {
                Result = System.Math.Min(ALength, FLengthOfReductionZone) / FLengthOfReductionZone;
            }
            return Result;
        }
    }
}
