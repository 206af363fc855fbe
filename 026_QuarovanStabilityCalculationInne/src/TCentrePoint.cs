/*
 * Keeps one trial centre point (XMid, ZMid) together with the circles tried around it, each circle
 * identified by the level of its tangent line. Circles are added with Addcircle, and
 * AddCalculatedcircles copies results into them from an earlier set. DetermineMinimumSafetyFactor
 * then picks the lowest stability among the successful circles and records its index and radius.
 * The radius is derived as ZMid minus the circle's ZTangent, so ZMid must be set before the
 * minimum is determined.
 */
namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// describe the centrepoint.
    /// </summary>
    public class TCentrePoint
    {
        /// <summary>
        /// message which circle
        /// </summary>
        private string FCentrePointMessage = string.Empty;
        private int FMinCircelNumber;
        private double FMinFactor;
        private double FRadMinFactor;
        private double FXMid;
        private double FZMid;
        /// <summary>
        /// Circles in the order they were added; MinCircelNumber is an index into this list.
        /// </summary>
        private List<TSingleResultData> FCircles = new List<TSingleResultData>();

        public TCentrePoint()
        {
            FCentrePointMessage = "";
        }

        /// <summary>
        /// A null argument leaves a point with zero coordinates, an empty list and an empty
        /// message. Otherwise the new point gets its own list, so adding or removing circles here
        /// does not change the list of the source.
        /// </summary>
        public TCentrePoint(TCentrePoint ACentrePoint)
        {
            if (ACentrePoint != null)
            {
                FCentrePointMessage = ACentrePoint.CentrePointMessage;
                FXMid = ACentrePoint.XMid;
                FZMid = ACentrePoint.ZMid;
                FMinFactor = ACentrePoint.MinFactor;
                FRadMinFactor = ACentrePoint.RadMinFactor;
                FCircles.AddRange(ACentrePoint.circles);
                FMinCircelNumber = ACentrePoint.MinCircelNumber;
            }
        }

        public string CentrePointMessage
        {
            get { return FCentrePointMessage; }
            set { FCentrePointMessage = value; }
        }

        public double XMid
        {
            get { return FXMid; }
            set { FXMid = value; }
        }

        public double ZMid
        {
            get { return FZMid; }
            set { FZMid = value; }
        }

        public double MinFactor
        {
            get { return FMinFactor; }
            set { FMinFactor = value; }
        }

        public double RadMinFactor
        {
            get { return FRadMinFactor; }
            set { FRadMinFactor = value; }
        }

        public List<TSingleResultData> circles
        {
            get { return FCircles; }
        }

        public int MinCircelNumber
        {
            get { return FMinCircelNumber; }
            set { FMinCircelNumber = value; }
        }

        /// <summary>
        /// Appends a circle known only by its tangent level; its other values stay at their
        /// defaults until results are filled in.
        /// </summary>
        public void Addcircle(double AZTangent)
        {
            FCircles.Add(new TSingleResultData());
            FCircles[FCircles.Count - 1].ZTangent = AZTangent;
        }
        
        /// <summary>
        /// Copies stability, reliability and message from AHulpcircles into each circle that has
        /// the same ZTangent, XLeft and XRight within 1E-3. A circle without such a match keeps
        /// an empty message, so it is skipped when the minimum is determined.
        /// </summary>
        public void AddCalculatedcircles(TSingleResultData[] AHulpcircles)
        {
            for (int i = 0; i < FCircles.Count; i++)
            {
                int j;
                bool Success = false;
                circles[i].CircleMessage = "";

                j = 0;
                while (!Success && j < AHulpcircles.Length)
                {
                    // All three values must lie within 1E-3: a stored ZTangent of 2.0004 matches
                    // 2.0, but 2.002 does not. The search ends at the first match.
                    if ((Math.Abs(circles[i].ZTangent - AHulpcircles[j].ZTangent)) < 1E-3 &&
                        (Math.Abs(circles[i].XLeft - AHulpcircles[j].XLeft) < 1E-3) &&
                        (Math.Abs(circles[i].XRight - AHulpcircles[j].XRight) < 1E-3))
                    {
                        Success = true;
                        circles[i].FStability = AHulpcircles[j].FStability;
                        circles[i].FReliability = AHulpcircles[j].FReliability;
                        circles[i].CircleMessage = AHulpcircles[j].CircleMessage;
                    }
                    j++;
                }
            }
        }

        /// <summary>
        /// Only circles whose message is exactly "Succes" take part, and the strict &lt; keeps the
        /// earliest of equal minima. Example: ZMid 10 and a best ZTangent of 4 give RadMinFactor 6.
        /// With no successful circle, MinFactor stays 9999.999, MinCircelNumber stays 0 and
        /// RadMinFactor keeps its previous value.
        /// </summary>
        public void DetermineMinimumSafetyFactor()
        {
            FMinCircelNumber = 0;
            FMinFactor = 9999.999;

            for (int i = 0; i < FCircles.Count; i++)
            {
                if (circles[i].CircleMessage == "Succes" &&
                    circles[i].FStability < FMinFactor)
                {
                    FMinFactor = circles[i].FStability;
                    FRadMinFactor = FZMid - circles[i].ZTangent;
                    FMinCircelNumber = i;
                }
            }
        }
    }
}
