/*
 * Models one vertical strip of the grid between XLeft and XRight, split into stacked
 * InterpolationArea2 cells ordered top to bottom. CreateHelpVerticals must run first to fix sample
 * x values at 1/3 and 2/3 of the width. CreateAreas then fetches z vertices there, equalises the
 * left and right counts, and extrapolates each layer boundary to the column edges to get the
 * corner z values. At query time XIsInColumn stores the horizontal factor, which GetArea then uses
 * to find and parametrise the area containing z.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public class InterpolationColumn2
    {
        /// <summary>
        /// Tolerance below an area's bottom, and the thickness under which an area counts as
        /// degenerate.
        /// </summary>
        private const double delta = 1e-5;
        /// <summary>
        /// Help x values are rounded to this many decimals.
        /// </summary>
        private const int xDecimals = 6;
        private double xCoordinate;
        private double helpLeftX;
        private double helpRightX;
        private List<double> helpLeftpoints;
        private double[] leftZCoordinates;
        private double[] rightZCoordinates;
        private readonly List<InterpolationArea2> areas = new List<InterpolationArea2>();
        private List<double> helpRightpoints;
        /// <summary>
        /// lastZ, lastHorInterPolFactor and lastArea cache the previous GetArea hit; NaN never
        /// compares equal, so the first call always searches.
        /// </summary>
        private double lastZ = Double.NaN;
        private double lastHorInterPolFactor = Double.NaN;
        private InterpolationArea2 lastArea;
        private const double almostZero = 1.0E-9;
        /// <summary>
        /// Data indices found constant down both help verticals by InspectSameValues.
        /// </summary>
        private HashSet<int> sameVerticalValues = new HashSet<int>();

        public InterpolationColumn2()
        {

        }

        /// <summary>
        /// Deep-copies only the areas; the x bounds, factors and help data keep their defaults.
        /// </summary>
        public InterpolationColumn2(InterpolationColumn2 aColumn)
        {
            for (int index = 0; index < aColumn.areas.Count; index++)
            {
                InterpolationArea2 area = new InterpolationArea2(aColumn.areas[index]);
                this.areas.Add(area);
            }
            
        }
        

        public double XLeft { get; set; }
        public double XRight { get; set; }

        public double HorInpolFactor { get; set; }

        public double TopAngle { get; set; }

        public List<InterpolationArea2> Areas { get { return this.areas; } }

        /// <summary>
        /// Accepts x within 1e-9 of the bounds and, as a side effect, sets HorInpolFactor for
        /// GetArea. Example: XLeft 0, XRight 4 and x=1 give 0.25. A zero-width column gives a
        /// factor that is not finite.
        /// </summary>
        public bool XIsInColumn(double xCoor)
        {
            if ((xCoor + almostZero >= this.XLeft) && (xCoor - almostZero <= this.XRight))
            {
                xCoordinate = xCoor;
                this.HorInpolFactor = (xCoordinate - this.XLeft) / (this.XRight - this.XLeft);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Areas[0] is the topmost area because the z lists are sorted descending, so TopAngle is
        /// the slope angle of the column's top edge.
        /// </summary>
        public void DetermineColumnData()
        {
            if (this.Areas.Count > 0)
            {
                double leftZ = this.Areas[0].TopLeftPoint.ZCoordinate;
                double rightZ = this.Areas[0].TopRightPoint.ZCoordinate;
                this.TopAngle = Math.Atan2(rightZ - leftZ, this.XRight - this.XLeft);
            }
        }

        /// <summary>
        /// Scans areas top to bottom and returns the first whose top (+1e-3) and bottom (-delta)
        /// bracket z at the current horizontal factor, or null if none does. Example: top 2, bottom
        /// -2 and z=1 give a vertical factor of (1-2)/(-2-2)=0.25.
        /// </summary>
        public InterpolationArea2 GetArea(double z)
        {
            // Cache hit for the same z and factor; the horizontal factor is written again because
            // another query may have changed it on the shared area.
            if (z == this.lastZ && this.HorInpolFactor == this.lastHorInterPolFactor && this.areas != null)
            {
                this.lastArea.HorizontalInterpolationFactor = this.HorInpolFactor;
                return this.lastArea;
            }

            for (int index = 0; index < this.areas.Count; index++)
            {
                InterpolationArea2 area = this.areas[index];
                var topZ = area.GetTop(this.HorInpolFactor);
                var bottomZ = area.GetBottom(this.HorInpolFactor);
                
                if ((z <= topZ + 1E-3) && (z >= bottomZ - delta))
                {
                    area.HorizontalInterpolationFactor = this.HorInpolFactor;

                    // Areas thinner than delta snap z to the top (0) or the bottom (1) to avoid
                    // dividing by near zero.
                    if (Math.Abs(topZ - bottomZ) < delta)
                    {
                        if (z >= (topZ + bottomZ) / 2)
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
                        area.VerticalInterpolationFactor = (z - topZ) / (bottomZ - topZ);
                    }
                    area.ZCoordinate = z;
                    this.lastZ = z;
                    this.lastHorInterPolFactor = this.HorInpolFactor;
                    this.lastArea = area;
                    return area;
                }
            }

            return null;
        }

        public void CreateHelpVerticals()
        {
            helpLeftX = GetXAtOneThird();
            helpRightX = GetXAtTwoThird();
        }

        /// <summary>
        /// Rounded away from zero; for example, XLeft 0 and XRight 1 give 0.666667.
        /// </summary>
        public double GetXAtTwoThird()
        {
            return Math.Round(XLeft + 2 * (XRight - XLeft) / 3, xDecimals, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// For example, XLeft 0 and XRight 1 give 0.333333.
        /// </summary>
        public double GetXAtOneThird()
        {
            return Math.Round(XLeft + (XRight - XLeft) / 3, xDecimals, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Puts the highest z first, so areas are built top to bottom.
        /// </summary>
        private void ReverseSortPoints(double[] coordinates)
        {
            Array.Sort(coordinates);
            Array.Reverse(coordinates);
        }

        /// <summary>
        /// Requires CreateHelpVerticals to have run, since it samples at helpLeftX and helpRightX.
        /// </summary>
        public void CreateAreas(InterpolationGrid.GetZCoordinates getZCoordinates)
        {
            leftZCoordinates = getZCoordinates(helpLeftX);
            rightZCoordinates = getZCoordinates(helpRightX);

            ReverseSortPoints(leftZCoordinates);
            ReverseSortPoints(rightZCoordinates);

            int i;
            // While the longer list has more entries, the lower value of its closest adjacent pair
            // is removed, but only if that gap is under 3e-3. Example: [1, 0.001, 0, -5] against
            // [1, 0, -5] drops 0, leaving [1, 0.001, -5].
            if(leftZCoordinates.Length != rightZCoordinates.Length)
            {
                List<double> list1 = leftZCoordinates.Length > rightZCoordinates.Length ? leftZCoordinates.ToList() : rightZCoordinates.ToList();
                List<double> list2 = leftZCoordinates.Length < rightZCoordinates.Length ? leftZCoordinates.ToList() : rightZCoordinates.ToList();

                while(list1.Count > list2.Count)
                {
                    double smallestDiff = double.MaxValue;
                    int smallestDiffIndex = -1;
                    for(int index = 0; index < list1.Count-1; index++)
                    {
                        if(Math.Abs(list1[index+1] - list1[index]) < smallestDiff)
                        {
                            smallestDiffIndex = index + 1;
                            smallestDiff = Math.Abs(list1[index+1] - list1[index]);
                        }
                    }

                    if(smallestDiff >= 3E-3)
                    {
                        // removing one value will not fix the problem, thus is another room for inaccuracy would
                        // introduce more errors -> break
                        break;
                    }
                    else
                    {
                        list1.RemoveAt(smallestDiffIndex);
                        if (leftZCoordinates.Length > rightZCoordinates.Length)
                        {
                            leftZCoordinates = list1.ToArray();
                        }
                        else
                        {
                            rightZCoordinates = list1.ToArray();
                        }
                    }
                }
            }
            // Re-samples at x values moved inward if the counts still differ.
            RepairUnEqualLeftRightArrays(getZCoordinates);
            // Each consecutive pair of z vertices yields points at 1/3 and 2/3 of the way, so n
            // vertices give 2(n-1) help points.
            helpLeftpoints = GetZAtOneAndTwoThirdInList(leftZCoordinates);
            helpRightpoints = GetZAtOneAndTwoThirdInList(rightZCoordinates);

            if(helpLeftpoints.Count != helpRightpoints.Count)
            {
                throw new Exception(string.Format(TranslateHelper.Translate(this, "NumberOfAreasAtLeftAndRightSidesOfColumnIsDifferent{0}{1}"), this.XLeft, this.XRight));
            }

            i = 0;
            // One area per interval between consecutive vertices. i counts intervals, so the pair
            // at leftIndex and leftIndex+1 lies inside interval i.
            for (int leftIndex = 0; leftIndex < helpLeftpoints.Count - 1; leftIndex+=2 )
            {
                InterpolationArea2 area = new InterpolationArea2()
                                              {
                                                  HelpZTopLeft = helpLeftpoints[leftIndex],
                                                  HelpZTopRight = helpRightpoints[leftIndex],
                                                  HelpZBottomLeft = helpLeftpoints[leftIndex + 1],
                                                  HelpZBottomRight = helpRightpoints[leftIndex + 1]
                                              };


                // at half way the left or right side the top and bottom of the column, there
                // can be omited one layer, due to the fact that at this location the top and
                // bottom of the area is much closer to each other. This omitted area is now
                // being fixed by extrapolating the boundary line of the previous calculated
                // area over the location of this newly found area. Also, the horizontal boundary
                // lines are getting extrapolated

                AreaBoundary leftValues = GetAreaBoundaryValuesByExtrapolationOverX(leftZCoordinates[i],
                                                                                    rightZCoordinates[i]);
                // leftValues is the top boundary of interval i and rightValues the bottom
                // boundary, each extended from the two help verticals to XLeft and XRight.
                AreaBoundary rightValues = GetAreaBoundaryValuesByExtrapolationOverX(leftZCoordinates[i+1],
                                                                                    rightZCoordinates[i+1]);
                i++;

                area.TopLeftPoint = new InterpolationPoint2() { XCoordinate = this.XLeft, ZCoordinate = leftValues.LeftValue, };
                area.TopRightPoint = new InterpolationPoint2() { XCoordinate = this.XRight, ZCoordinate = leftValues.RightValue, };
                area.BottomLeftPoint = new InterpolationPoint2() { XCoordinate = this.XLeft, ZCoordinate = rightValues.LeftValue };
                area.BottomRightPoint = new InterpolationPoint2() { XCoordinate = this.XRight, ZCoordinate = rightValues.RightValue };

                this.areas.Add(area);
            }
        }

        /// <summary>
        /// Makes up to five attempts, each moving both sample x values inward by 0.001 per attempt
        /// and re-querying. Example: 1.0 and 2.0 become 1.001 and 1.999. It stops when the counts
        /// match or the x values meet; helpLeftX and helpRightX themselves are unchanged.
        /// </summary>
        private void RepairUnEqualLeftRightArrays(InterpolationGrid.GetZCoordinates getZCoordinates)
        {
            int attempt = 0;
            double adLeftX = helpLeftX;
            double adRightX = helpRightX;

            while(leftZCoordinates.Length != rightZCoordinates.Length && attempt < 5 && adLeftX < adRightX)
            {
                attempt = attempt + 1;
                adLeftX = helpLeftX + attempt * 0.001;
                leftZCoordinates = getZCoordinates(adLeftX);
                adRightX = helpRightX - attempt * 0.001;
                rightZCoordinates = getZCoordinates(adRightX);
                ReverseSortPoints(leftZCoordinates);
                ReverseSortPoints(rightZCoordinates);
            }
        }

        /// <summary>
        /// Example: [3, 0] gives [2, 1]. Empty or single-element input gives an empty list.
        /// </summary>
        private List<double> GetZAtOneAndTwoThirdInList(double[] zCoordinates)
        {
            int i = 0;
            if (zCoordinates.Length > 0)
            {
                // values at 1/3 and 2/3
                List<double> helpList = new List<double>(2*zCoordinates.Length-2); // -2 since there is only one calculated value at topline and bottomline
                while(i < zCoordinates.Length-1) // stop one before last since last and one before last coordinate is used
                {
                    helpList.Add(zCoordinates[i] + (zCoordinates[i + 1] - zCoordinates[i]) / 3);
                    helpList.Add(zCoordinates[i] + (2 * (zCoordinates[i + 1] - zCoordinates[i])) / 3);
                    i++;
                }
                return helpList;
            }

            return new List<double>();
        }

        /// <summary>
        /// Extends the line through (helpLeftX, valueOneThird) and (helpRightX, valueTwoThird) to
        /// XLeft and XRight. Example: XLeft 0, helpLeftX 1, helpRightX 2, XRight 3 and values 4 and
        /// 5 give a gradient of 1, a left value of 3 and a right value of 6. Values within 1e-6 are
        /// kept as a flat line.
        /// </summary>
        public AreaBoundary GetAreaBoundaryValuesByExtrapolationOverX(double valueOneThird, double valueTwoThird)
        {
            double vleftValue, vRightValue;
            if (Math.Abs(valueOneThird - valueTwoThird) < 1E-6)
            {
                vleftValue = valueOneThird;
                vRightValue = valueTwoThird;
            }
            else
            {
                double gradient = (valueTwoThird - valueOneThird) / (this.helpRightX - this.helpLeftX);
                vleftValue = valueOneThird - gradient * (this.helpLeftX - this.XLeft);
                vRightValue = valueTwoThird + gradient * (this.XRight - this.helpRightX);
            }

            return new AreaBoundary() {LeftValue = vleftValue, RightValue = vRightValue};
        }

        /// <summary>
        /// Adds an index when the values at that index are constant over the left list and constant
        /// over the right list, each side checked on its own. rightValues must be non-empty
        /// whenever leftValues is, since Min on an empty sequence throws.
        /// </summary>
        public void InspectSameValues(List<double[]> leftValues, List<double[]> rightValues)
        {
            if(leftValues.Count > 0)
            {
                // given the amount of combinations which are handled here we need to know if
                // all values in the set a column in the column for any particular set equal.
                // this is the case if the left min equals the right min and thus equals the
                // left and right max values.
                for(int index = 0; index < leftValues[0].Length; index++)
                {
                    bool leftSame = leftValues.Select(p => p[index]).Min() == leftValues.Select(p => p[index]).Max();
                    bool rightSame = rightValues.Select(p => p[index]).Min() == rightValues.Select(p => p[index]).Max();
                    if(leftSame && rightSame)
                    {
                        sameVerticalValues.Add(index);
                    }
                }
            }
        }

        /// <summary>
        /// True only for indices recorded by InspectSameValues.
        /// </summary>
        public bool HasSameValues(int dataIdentifier)
        {
            return sameVerticalValues.Contains(dataIdentifier);
        }
    }
}
