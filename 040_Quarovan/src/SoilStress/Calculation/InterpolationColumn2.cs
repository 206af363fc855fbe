using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    /// <summary>Represents a column in the interpolation grid.</summary>
    public class InterpolationColumn2
    {
        /// <summary>
        /// Two z values or factors closer than this count as equal; it also decides when an area is
        /// so thin that it is treated as having no height.
        /// </summary>
        private const double delta = 1e-5;
        /// <summary>
        /// Lets an x that lies a hair outside the column edges, from rounding, still count as
        /// inside.
        /// </summary>
        private const double xTolerance = 1e-9;
        /// <summary>
        /// The help verticals are rounded to six decimals, so columns with the same edges always
        /// query the model at the same x.
        /// </summary>
        private const int xDecimals = 6;
        /// <summary>
        /// Indices of data values found constant along both help verticals; HasSameValues reads
        /// them and lets the grid skip vertical interpolation.
        /// </summary>
        private readonly HashSet<int> sameVerticalValues = new HashSet<int>();
        private double helpLeftX;
        private List<double> helpLeftPoints;
        private double[] leftZCoordinates;
        private double helpRightX;
        private List<double> helpRightPoints;
        private double[] rightZCoordinates;
        private double xCoordinate;
        /// <summary>
        /// Cache for GetArea. It holds only when both z and the horizontal factor match the
        /// previous call within delta.
        /// </summary>
        private InterpolationArea2 lastArea;
        private double lastZ = Double.NaN;
        private double lastHorInterPolFactor = Double.NaN;

        public List<InterpolationArea2> Areas { get; } = new List<InterpolationArea2>();

        /// <summary>Constructor</summary>
        public InterpolationColumn2() { }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="aColumn"></param>
        public InterpolationColumn2(InterpolationColumn2 aColumn)
        {
            // Only the areas are copied. The edges, help verticals and the constant-value set
            // start at their defaults.
            for (int i = 0; i < aColumn.Areas.Count; i++)
            {
                var newArea = new InterpolationArea2(aColumn.Areas[i]);
                Areas.Add(newArea);
            }
        }

        /// <summary>Read function for the x coordinate of the left side of the column</summary>
        public double XLeft { get; set; }

        /// <summary>Read function for the x coordinate of the right side of the column</summary>
        public double XRight { get; set; }

        /// <summary>Gets or sets the horizontal interpolation factor within the column</summary>
        public double HorizInterpolFactor { get; set; }

        /// <summary>Checks if the xCoor is in the column</summary>
        /// <param name="xCoor">the xCoordinate</param>
        /// <returns>true if the xCoor is in the column</returns>
        public bool XIsInColumn(double xCoor)
        {
            // Side effect: a hit stores the horizontal factor, which GetArea and SetAndFillArea
            // use next. Example: XLeft 10, XRight 14, x 11 gives 0.25.
            if (xCoor + xTolerance >= XLeft && xCoor - xTolerance <= XRight)
            {
                xCoordinate = xCoor;
                HorizInterpolFactor = (xCoordinate - XLeft) / (XRight - XLeft);
                return true;
            }

            return false;
        }

        /// <summary>
        /// gets the area at the given z-coordinate in the column
        /// </summary>
        /// <param name="z">the z-coordinate</param>
        public InterpolationArea2 GetArea(double z)
        {
            // The cache applies only when z and the horizontal factor both repeat. Even then, the
            // area's horizontal factor is written again, because the same area object may have
            // been given another factor in the meantime.
            if (Math.Abs(z - lastZ) < delta && Math.Abs(HorizInterpolFactor - lastHorInterPolFactor) < delta && Areas != null)
            {
                lastArea.HorizontalInterpolationFactor = HorizInterpolFactor;
                return lastArea;
            }

            if (Areas != null)
            {
                // Areas are sorted top to bottom, so at a shared boundary the upper area wins.
                foreach (var area in Areas)
                {
                    InterpolationArea2 interpolationArea;
                    if (SetAndFillArea(z, area, out interpolationArea))
                    {
                        return interpolationArea;
                    } 
                }
            }

            return null;
        }

        /// <summary>
        /// Tests whether z lies in this area at the current horizontal factor. On a hit it writes
        /// the factors and z into the shared area object and updates the last-area cache.
        /// </summary>
        private bool SetAndFillArea(double z, InterpolationArea2 area, out InterpolationArea2 interpolationArea3)
        {
            var zTop = area.GetTop(HorizInterpolFactor);
            var zBottom = area.GetBottom(HorizInterpolFactor);

            // The top allows 1 mm of slack but the bottom only delta, so a point just above the
            // surface still falls in the top area.
            if (zTop + 0.001 >= z && z >= zBottom - delta)
            {
                area.HorizontalInterpolationFactor = HorizInterpolFactor;
                // An area of near-zero height would divide by about zero, so the factor snaps to 0
                // (top) or 1 (bottom) by which half z lies in.
                if (Math.Abs(zTop - zBottom) < delta)
                {
                    if (z >= (zTop + zBottom) / 2.0)
                    {
                        area.VerticalInterpolationFactor = 0;
                    }
                    else
                    {
                        area.VerticalInterpolationFactor = 1;
                    }
                }
                else
                {
                    // The factor is 0 at the top and 1 at the bottom. Example: top 5, bottom 3, z
                    // 4.5 gives 0.25.
                    area.VerticalInterpolationFactor = (z - zTop) / (zBottom - zTop);
                }
                area.ZCoordinate = z;
                lastZ = z; 
                lastHorInterPolFactor = HorizInterpolFactor;
                lastArea = area;
                interpolationArea3 = area; return true;
            }

            interpolationArea3 = null;
            return false;
        }

        /// <summary>
        /// creates two vertical help lines in the area
        /// </summary>
        public void CreateHelpVerticals()
        {
            // The model is sampled at one third and two thirds of the width, not at the edges, so
            // the samples stay clear of the vertical boundaries where values may jump.
            helpLeftX = GetXAtOneThird();
            helpRightX = GetXAtTwoThird();
        }

        /// <summary>Gets x coordinate at two-third of the interpolation column</summary>
        public double GetXAtTwoThird()
        {
            return Math.Round(XLeft + 2.0 * (XRight - XLeft) / 3.0, xDecimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>Gets x coordinate at one-third of the interpolation column</summary>
        public double GetXAtOneThird()
        {
            return Math.Round(XLeft + (XRight - XLeft) / 3.0, xDecimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Creates the interpolation areas in the column.
        /// It is assumed that all columns have the same number of areas.
        /// </summary>
        public void CreateAreas(InterpolationGrid.GetZCoordinates getZCoordinates)
        {
            //store the z values
            leftZCoordinates = getZCoordinates(helpLeftX);
            // Both arrays are sorted descending below. The repair steps that follow assume that
            // order, and so does the pairing of tops with bottoms.
            rightZCoordinates = getZCoordinates(helpRightX);
            ReverseSortPoints(leftZCoordinates);
            ReverseSortPoints(rightZCoordinates);

            // Three repairs run in turn, each only if the counts still differ, and the cheapest
            // goes first: drop a thin layer, then shift the verticals, then merge a thin column.
            // If the counts still differ after all three, it throws.
            if (leftZCoordinates.Length != rightZCoordinates.Length)
                ForceEqualLengthCoordinatesListsByNeglectingThinLayer();
            if (leftZCoordinates.Length != rightZCoordinates.Length)
                TryToRepairUnequalZCoordinateLists(getZCoordinates);
            if (leftZCoordinates.Length != rightZCoordinates.Length)
                ForceEqualLengthCoordinatesListsInThinColumnByCreatingAUniqueArea(getZCoordinates);
            if (leftZCoordinates.Length != rightZCoordinates.Length)
                throw new Exception(String.Format(TranslateHelper.Translate(this, "NumberOfAreasAtLeftAndRightSidesOfColumnIsDifferent{0}{1}"), XLeft, XRight));

            // Each interval between adjacent z values gives two points, at one third and two
            // thirds of its height.
            helpLeftPoints = GetZAtOneAndTwoThirdInList(leftZCoordinates);
            helpRightPoints = GetZAtOneAndTwoThirdInList(rightZCoordinates);

            CreateInterpolationAreas();
        }

        private void ReverseSortPoints(double[] coordinates)
        {
            Array.Sort(coordinates);
            Array.Reverse(coordinates);
        }

        private void CreateInterpolationAreas()
        {
            int j = 0;

            // Points come in pairs per interval, so step i covers interval i/2, and j follows it
            // one by one over the boundary z values.
            for (var i = 0; i < helpLeftPoints.Count - 1; i += 2)
            {
                var area = new InterpolationArea2
                {
                    HelpZTopLeft = helpLeftPoints[i],
                    HelpZTopRight = helpRightPoints[i],
                    HelpZBottomLeft = helpLeftPoints[i + 1],
                    HelpZBottomRight = helpRightPoints[i + 1]
                };

                // The boundary heights are extended linearly from the help verticals out to the
                // column edges. An area's corners therefore form the true trapezoid even where
                // layers slope.
                var areaBoundaryTop = GetAreaBoundaryValuesByExtrapolationOverX(leftZCoordinates[j], rightZCoordinates[j]);
                var areaBoundaryBottom = GetAreaBoundaryValuesByExtrapolationOverX(leftZCoordinates[j + 1], rightZCoordinates[j + 1]);
                j++;
                FillAreaPoints(area, areaBoundaryTop, areaBoundaryBottom);

                Areas.Add(area);
            }
        }

        /// <summary>
        /// Linear extrapolation from the one-third and two-third values to the column edges.
        /// Example: XLeft 0, XRight 3, values 4 and 5 give left 3 and right 6.
        /// </summary>
        public AreaBoundary GetAreaBoundaryValuesByExtrapolationOverX(double valueOneThird, double valueTwoThird)
        {
            double valueLeft, valueRight;
            // Equal values are returned unchanged; this skips the slope arithmetic when the values
            // are flat.
            if (Math.Abs(valueOneThird - valueTwoThird) < 1e-6)
            {
                valueLeft = valueOneThird;
                valueRight = valueTwoThird;
                return new AreaBoundary { LeftValue = valueLeft, RightValue = valueRight };
            }

            double dhdz = (valueTwoThird - valueOneThird) / (helpRightX - helpLeftX);
            valueLeft = valueOneThird - dhdz * (helpLeftX - XLeft);
            valueRight = valueTwoThird + dhdz * (XRight - helpRightX);
            return new AreaBoundary { LeftValue = valueLeft, RightValue = valueRight };
        }

        private void FillAreaPoints(InterpolationArea2 area, AreaBoundary topBoundary, AreaBoundary bottomBoundary)
        {
            area.TopLeftPoint = new InterpolationPoint2
            {
                XCoordinate = XLeft,
                ZCoordinate = topBoundary.LeftValue
            };
            area.TopRightPoint = new InterpolationPoint2
            {
                XCoordinate = XRight,
                ZCoordinate = topBoundary.RightValue
            };
            area.BottomLeftPoint = new InterpolationPoint2
            {
                XCoordinate = XLeft,
                ZCoordinate = bottomBoundary.LeftValue
            };
            area.BottomRightPoint = new InterpolationPoint2
            {
                XCoordinate = XRight,
                ZCoordinate = bottomBoundary.RightValue
            };
        }

        /// <summary>
        /// If the number of areas on both left side and right side of the column is different, we need to fix it by
        /// removing one area (the smallest one). We repeat this procedure until both sides have equal number of areas.
        /// NOTE: this may lead to unexpected behavior due to missing information, such as water pressures. However,
        /// areas of less than 3 mm thick will not have significate influence on the interpolation results.
        /// </summary>
        private void ForceEqualLengthCoordinatesListsByNeglectingThinLayer()
        {
            // With equal lengths both lists would be the same side, but this method is only called
            // when the lengths differ.
            var longerList = leftZCoordinates.Length > rightZCoordinates.Length
                ? leftZCoordinates.ToList()
                : rightZCoordinates.ToList();
            var shorterList = leftZCoordinates.Length < rightZCoordinates.Length
                ? leftZCoordinates.ToList()
                : rightZCoordinates.ToList();

            while (longerList.Count > shorterList.Count)
            {
                var min = Double.MaxValue;
                var index = -1;
                // Looks for the thinnest gap between adjacent z values and removes its lower
                // value.
                for (var i = 0; i < longerList.Count - 1; i++)
                {
                    if (Math.Abs(longerList[i + 1] - longerList[i]) < min)
                    {
                        index = i + 1;
                        min = Math.Abs(longerList[i + 1] - longerList[i]);
                    }
                }

                // Stops once no gap is thinner than 3 mm. The counts may then still differ, and
                // the later repairs handle that.
                if (min >= 3e-3)
                    break;

                longerList.RemoveAt(index);

                // Writes back to whichever side was longer; the lengths are re-read on each pass,
                // so the side chosen stays the same.
                if (leftZCoordinates.Length > rightZCoordinates.Length)
                {
                    leftZCoordinates = longerList.ToArray();
                }
                else
                {
                    rightZCoordinates = longerList.ToArray();
                }
            }
        }

        /// <summary>
        /// If the number of areas on both left side and right side of the column is different, we could have
        /// been wrong in determining the z-coordinates with double vertical at the boundary of an area 
        /// (the number of zCoordinates is then only half of the number of areas plus 1).
        /// This can be corrected by selecting a different x-coordinate within the column.
        /// We search between +/- 5 mm inside the column.
        /// </summary>
        private void TryToRepairUnequalZCoordinateLists(InterpolationGrid.GetZCoordinates getZCoordinates)
        {
            var i = 0;
            var newLeftX = helpLeftX;
            var newRightX = helpRightX;
            var oldLeftZ = leftZCoordinates;
            var oldRightZ = rightZCoordinates;

            // The verticals move inward 1 mm per step, at most 5 steps, and stop if they would
            // cross.
            while (leftZCoordinates.Length != rightZCoordinates.Length && i < 5 && newLeftX < newRightX)
            {
                // The re-fetched arrays are sorted like the first samples.
                newLeftX = helpLeftX + ((i + 1) * 1e-3);
                leftZCoordinates = getZCoordinates(newLeftX);
                newRightX = helpRightX - ((i + 1) * 1e-3);
                rightZCoordinates = getZCoordinates(newRightX);
                ReverseSortPoints(leftZCoordinates);
                ReverseSortPoints(rightZCoordinates);
                i++;
            }
            // If the counts still differ, the sorted originals are restored so the next repair
            // starts from the same data.
            if (leftZCoordinates.Length != rightZCoordinates.Length)
            {
                leftZCoordinates = oldLeftZ;
                rightZCoordinates = oldRightZ;
            }
        }

        // GoldSim takes the physical construction of a model very literally. Sometimes a model is meshed into small layers 
        // and lenses. Usually these layers have a countable number of elements (say between 1 and 10), so we don't have a
        // huge number of elements with a tiny thickness (e.g. 4 mm). However, sometimes the number of elements is very big,
        // e.g. consider meshing a cone with a thin layer of sand. It could then be that at the right side of the column we
        // have no areas, but at the left side we have 500 areas with a thickness of e.g. only 1 mm...
        // When this layer has a thickness below 3 cm and it is the only thin layer in that column then we do not need to split
        // it in thousands of areas. Let's create one area to speed up the calculations.
        private void ForceEqualLengthCoordinatesListsInThinColumnByCreatingAUniqueArea(InterpolationGrid.GetZCoordinates getZCoordinates)
        {
            // Applies only to columns at most 3 cm wide, within a 1 mm tolerance.
            if (!(XRight - XLeft).IsLessThanOrEqualTo(0.03, 1E-3))
                return;

            // Samples just inside both edges and makes one area that spans the overall highest and
            // lowest z. This also gives an answer where one side has no layers at all.
            var zLeftList = getZCoordinates(XLeft + xTolerance).ToList();
            var zRightList = getZCoordinates(XRight - xTolerance).ToList();
            // Throws only if both callbacks return empty arrays, since Min and Max of an empty
            // sequence throw.
            var min = zLeftList.Concat(zRightList).Min();
            var max = zLeftList.Concat(zRightList).Max();

            leftZCoordinates = new[] {max, min};
            rightZCoordinates = new[] {max, min};
        }

        /// <summary>
        /// Reads all zCoordinates in a one-third and two-third column in a list
        /// </summary>
        /// <param name="zCoordinates">the zCoordinates</param>
        /// <returns>the list</returns>
        private List<double> GetZAtOneAndTwoThirdInList(double[] zCoordinates)
        {
            // No z values means no areas; the early return also keeps the capacity below from
            // going to -2.
            if (zCoordinates.Length == 0)
                return new List<double>();

            int i = 0;
            // Two points per interval: n z values give 2n-2 entries.
            var list = new List<double>(zCoordinates.Length * 2 - 2);
            while (i < zCoordinates.Length - 1)
            {
                list.Add(zCoordinates[i] + (zCoordinates[i + 1] - zCoordinates[i]) / 3.0);
                list.Add(zCoordinates[i] + 2.0 * (zCoordinates[i + 1] - zCoordinates[i]) / 3.0);
                i++;
            }

            return list;
        }

        /// <summary>
        /// finds vertical lines in the interpolation grid along which data values don't change.
        /// NOTE: It is assumed that if one data value along a vertical does not change, all data values take along the vertical
        /// don't change. In the future this method can be refactored such that it only detects a constant data value along
        /// a vertical, rather than a constant array.
        /// </summary>
        /// <param name="leftValues">all values in the left corner points</param>
        /// <param name="rightValues">all values in the right corner points</param>
        public void InspectSameValues(List<double[]> leftValues, List<double[]> rightValues)
        {
            if (leftValues.Count > 0)
            {
                var i = 0;
                // Only the first entry's length is read, so every sample array is assumed to have
                // the same length.
                while (i < leftValues[0].Length)
                {
                    // A value index counts as constant only if the samples down both the left and
                    // the right help vertical agree within delta.
                    bool leftSame = Math.Abs(leftValues.Select(p => p[i]).Min() - leftValues.Select(p => p[i]).Max()) < delta;
                    bool rightSame = Math.Abs(rightValues.Select(p => p[i]).Min() - rightValues.Select(p => p[i]).Max()) < delta;
                    if (leftSame && rightSame)
                    {
                        sameVerticalValues.Add(i);
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Queries whether all data values along a vertical are identical, i.e. those are also equal to the queried data value.
        /// NOTE: It is assumed that if one data value along a vertical does not change, all data values take along the vertical
        /// don't change.
        /// </summary>
        /// <param name="dataIdentifier">the number of the queried data value</param>
        /// <returns>true if the data values does not change vertically, false otherwise</returns>
        public bool HasSameValues(int dataIdentifier)
        {
            return sameVerticalValues.Contains(dataIdentifier);
        }
    }
}
