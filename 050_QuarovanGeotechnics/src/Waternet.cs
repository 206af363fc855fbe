namespace Quarovan.Geotechnics
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Quarovan.Geometry;
    using Quarovan.Standard;
    using Quarovan.Standard.Attributes;
    using Quarovan.Standard.Data;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Units;
    using Quarovan.Standard.Validation;

    /// <summary>
    /// Waternet describes the behavior of the water pressures in a sub profile. It does this by providing PhreaticLines, HeadLines, and WaternetLines that can be used to calculate the water pressure at a certain height (z) and location (x).
    /// </summary>
    public class Waternet : GeometryObject, IVisibleEnabled
    {
        private double externalWaterLevel;
        private PhreaticLine phreaticLine;
        private double unitWeight = Physics.UnitWeightOfwater;

        [Unit(UnitType.None)]
        [Minimum(0, true, 1.0E-6)]
        [Maximum(100, true, 1.0E-6)]
        [LabelAttribute("Unit weight of water")]
        [Description("Unit weight of water used for calculation")]
        [Category("WaternetOptionsCategory")]
        [Format("F2")]
        [PropertyOrder(1, 1)]
        public double UnitWeight
        {
            get
            {
                return unitWeight;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "UnitWeight");
                unitWeight = value;
                DataEventPublisher.AfterChange(this, "UnitWeight");
            }
        }

        /// <summary>
        /// Gets or sets the head lines.
        /// Waternet does not have own this list of headlines and waternet lines.
        /// Item in the lists are referenced from other lists such as assessment sections or ...
        /// </summary>
        [XmlArray("HeadLines")]
        [LabelAttribute("Head lines")]
        [Browsable(false)]
        public DelegatedList<HeadLine> HeadLineList { get; } = new DelegatedList<HeadLine>();

        /// <summary>
        /// Gets or sets the waternet lines.
        /// Waternet does not have own this list of headlines and waternet lines.
        /// Item in the lists are referenced from other lists such as assessment sections or ...
        /// </summary>
        [XmlArray("WaternetLines")]
        [LabelAttribute("Waternet lines")]
        [Browsable(false)]
        public DelegatedList<WaternetLine> WaternetLineList { get; } = new DelegatedList<WaternetLine>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Waternet"/> class.
        /// </summary>
        public Waternet()
        {
            // The lists call these hooks on add, so each line gets a back-reference to this
            // waternet.
            HeadLineList.AddMethod = AddHeadLine;
            WaternetLineList.AddMethod = AddWaterNetLine;
        }

        /// <summary>
        /// Gets or sets the phreatic line.
        /// </summary>
        [Browsable(false)]
        public PhreaticLine PhreaticLine
        {
            get
            {
                return phreaticLine;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PhreaticLine");
                phreaticLine = value;
                // A phreatic line assigned here is linked back to this waternet; clearing it to
                // null leaves the old line's link unchanged.
                if (phreaticLine != null)
                {
                    phreaticLine.Waternet = this;
                }
                DataEventPublisher.AfterChange(this, "PhreaticLine");
            }
        }

        /// <summary>
        /// Gets the selectable headlines.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public List<GeometryPointString> SelectableHeadlines
        {
            get
            {
                var list = new List<GeometryPointString>();
                if (this.PhreaticLine != null)
                {
                    // Callers rely on the phreatic line being first when there is one; the head
                    // lines follow in list order.
                    list.Add(this.PhreaticLine); // Add phreatic line always at index 0
                }
                list.AddRange(HeadLineList);

                return list;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is current waternet.
        /// </summary>
        /// <value><c>true</c> if this instance is current waternet; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        [Radio]
        [Label("Current")]
        [PropertyOrder(0, -1)]
        [Browsable(false)]
        public bool IsCurrentWaternet
        {
            get
            {
                // Throws when no WaternetPropertyManager is set.
                return this.WaternetPropertyManager.CurrentWaternet == this;
            }
            set
            {
                // Assigning false does nothing; another waternet has to be made current to clear
                // this one.
                if (value)
                {
                    DataEventPublisher.BeforeChange(this, "IsCurrentWaternet");
                    this.WaternetPropertyManager.CurrentWaternet = this;
                    DataEventPublisher.AfterChange(this, "IsCurrentWaternet");
                }
            }
        }

        /// <summary>
        /// Gets or sets the external water level.
        /// </summary>
        [Unit(UnitType.Length)]
        [Minimum(double.MinValue, true, 1.0E-6)]
        [Maximum(double.MaxValue, true, 1.0E-6)]
        [Label("External water level")]
        [Format("F3")]
        [PropertyOrder(1, 2)]
        public double ExternalWaterLevel
        {
            get
            {
                return externalWaterLevel;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "ExternalWaterLevel");
                externalWaterLevel = value;
                DataEventPublisher.AfterChange(this, "ExternalWaterLevel");
            }
        }

        /// <summary>
        /// Gets or sets the waternet property manager.
        /// </summary>
        /// <value>The waternet property manager.</value>
        [XmlIgnore]
        [Browsable(false)]
        public IWaternetPropertyManager WaternetPropertyManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is a generated waternet.
        /// </summary>
        /// <value><c>true</c> if this instance is generated; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IsGenerated { get; set; }

        /// <summary>
        /// Adds a waternet line to the list of waterlines.
        /// </summary>
        /// <param name="aWaternetLine">a waternet line.</param>
        public void AddWaternetLine(WaternetLine aWaternetLine)
        {
            // The Contains check keeps duplicates out and avoids notifications that do nothing.
            if (!WaternetLineList.Contains(aWaternetLine))
            {
                DataEventPublisher.BeforeChange(WaternetLineList, "WaternetLineList");
                WaternetLineList.Add(aWaternetLine);
                DataEventPublisher.DataListModified(WaternetLineList, "WaternetLineList");
            }
        }

        /// <summary>
        /// Removes a waternet line from the list of waterlines.
        /// </summary>
        /// <param name="aWaternetLine">a waternet line.</param>
        public void RemoveWaternetLine(WaternetLine aWaternetLine)
        {
            // Nothing is published when the line is not in the list.
            if (WaternetLineList.Contains(aWaternetLine))
            {
                DataEventPublisher.BeforeChange(WaternetLineList, "WaternetLineList");
                WaternetLineList.Remove(aWaternetLine);
                DataEventPublisher.DataListModified(WaternetLineList, "WaternetLineList");
            }
        }

        /// <summary>
        /// Adds a headline to the list of headlines.
        /// </summary>
        /// <param name="aHeadLine">a headline.</param>
        public void AddHeadLineList(HeadLine aHeadLine)
        {
            if (!HeadLineList.Contains(aHeadLine))
            {
                DataEventPublisher.BeforeChange(HeadLineList, "HeadLineList");
                HeadLineList.Add(aHeadLine);
                DataEventPublisher.DataListModified(HeadLineList, "HeadLineList");
            }
        }

        /// <summary>
        /// Removes a headline from the list of headlines.
        /// </summary>
        /// <param name="aHeadLine">a headline.</param>
        public void RemoveHeadLineList(HeadLine aHeadLine)
        {
            if (HeadLineList.Contains(aHeadLine))
            {
                DataEventPublisher.BeforeChange(HeadLineList, "HeadLineList");
                HeadLineList.Remove(aHeadLine);
                DataEventPublisher.DataListModified(HeadLineList, "HeadLineList");
            }
        }

        /// <summary>
        /// Clears all lists of headlines.
        /// </summary>
        public void ClearHeadlines()
        {
            DataEventPublisher.BeforeChange(HeadLineList, "HeadLineList");
            HeadLineList.Clear();
            DataEventPublisher.DataListModified(HeadLineList, "HeadLineList");
        }

        /// <summary>
        /// Clears all lists of waternet lines.
        /// </summary>
        public void ClearWaternetLines()
        {
            DataEventPublisher.BeforeChange(WaternetLineList, "WaternetLineList");
            WaternetLineList.Clear();
            DataEventPublisher.DataListModified(WaternetLineList, "WaternetLineList");
        }

        /// <summary>
        /// Returns the intersection between a soil layer (ZCoord) and the phreatic line
        /// </summary>
        /// <returns></returns>
        public double IntersectPhreaticLine(double aXCoord, double aZCoord)
        {
            if (PhreaticLine == null)
            {
                throw new System.Exception("Empty PhreaticLine in IntersectPhreaticLine");
            }
            // Searches upward from (x, z) to z = 99999, so a phreatic line below z is not found.
            for (var i = 0; i < PhreaticLine.Points.Count - 1; i++)
            {
                var Pt1 = new[] { PhreaticLine.Points[i].X, PhreaticLine.Points[i].Z };
                var Pt2 = new[] { PhreaticLine.Points[i + 1].X, PhreaticLine.Points[i + 1].Z };
                var RefPt1 = new[] { aXCoord, aZCoord };
                var RefPt2 = new[] { aXCoord, 99999.0 };
                var RefPt = new double[2];
                var intersect = GeometryData.CheckIfIntersect(Pt1, Pt2, RefPt1, RefPt2, ref RefPt);

                if (intersect)
                {
                    return RefPt[1];
                }
            }
            // double.MinValue means there is no crossing above z at this x; callers treat it as a
            // very low level.
            return double.MinValue;
        }

        /// <summary>
        /// Determines intersection at x coordinate of a headline.
        /// </summary>
        /// <param name="aXCoord">ax- coord.</param>
        /// <param name="aWaterLineIndex">a water line.</param>
        /// <returns></returns>
        public double IntersectHeadLine(double aXCoord, IntersectWaterLine aWaterLineIndex)
        {
            var numberOfPoints = aWaterLineIndex.HeadLine.Points;
            for (var i = 0; i < numberOfPoints.Count - 1; i++)
            {
                var Pt1 = new[] { numberOfPoints[i].X, numberOfPoints[i].Z };
                var Pt2 = new[] { numberOfPoints[i + 1].X, numberOfPoints[i + 1].Z };
                // A vertical line from -99999 to 99999 at x, so any head line crossing within that
                // range is found; the first matching segment wins.
                var RefPt1 = new[] { aXCoord, -99999.0 };
                var RefPt2 = new[] { aXCoord, 99999.0 };
                var RefPt = new double[2];
                var intersect = GeometryData.CheckIfIntersect(Pt1, Pt2, RefPt1, RefPt2, ref RefPt);

                if (intersect)
                {
                    return RefPt[1];
                }
            }
            // -1 means there is no crossing, and it cannot be told apart from a real level of -1.
            return -1;
        }

        /// <summary>
        /// Lists all the intersecting waterlines at a given x-coord.
        /// </summary>
        /// <param name="aXCoord">ax- coord.</param>
        /// <returns></returns>
        public List<IntersectWaterLine> IntersectListWaterlines(double aXCoord)
        {
            var lijst = new List<IntersectWaterLine>();

            for (var i = 0; i < WaternetLineList.Count; i++)
            {
                var waternetLine = WaternetLineList[i];
                var numberOfPoints = waternetLine.Points;
                for (var j = 0; j < numberOfPoints.Count - 1; j++)
                {
                    var Pt1 = new[] { numberOfPoints[j].X, numberOfPoints[j].Z };
                    var Pt2 = new[] { numberOfPoints[j + 1].X, numberOfPoints[j + 1].Z };
                    var RefPt1 = new[] { aXCoord, -99999.0 };
                    var RefPt2 = new[] { aXCoord, 99999.0 };
                    var RefPt = new double[2];
                    var intersect = GeometryData.CheckIfIntersect(Pt1, Pt2, RefPt1, RefPt2, ref RefPt);

                    if (intersect)
                    {
                        // Crossings are removed by exact Z, so two lines at the same depth count
                        // only once, and only the first is kept.
                        if (!lijst.Exists(x => x.Z == RefPt[1]))
                        {
                            var item = new IntersectWaterLine
                            {
                                Z = RefPt[1],
                                WaterLine = WaternetLineList[i],
                                HeadLine = WaternetLineList[i].HeadLine,
                                IsPhreatic = false,
                            };

                            lijst.Add(item);
                        }
                    }
                }
            }

            return lijst;
        }

        /// <summary>
        /// Lists all the intersecting waterlines at a given x-coord.
        /// </summary>
        /// <param name="aXCoord">ax- coord.</param>
        /// <returns></returns>
        public List<IntersectWaterLine> IntersectListOnlyWaterlines(double aXCoord)
        {
            var lijst = new List<IntersectWaterLine>();

            for (var i = 0; i < WaternetLineList.Count; i++)
            {
                var waternetLine = WaternetLineList[i];
                var numberOfPoints = waternetLine.Points;
                for (var j = 0; j < numberOfPoints.Count - 1; j++)
                {
                    var Pt1 = new[] { numberOfPoints[j].X, numberOfPoints[j].Z };
                    var Pt2 = new[] { numberOfPoints[j + 1].X, numberOfPoints[j + 1].Z };
                    var RefPt1 = new[] { aXCoord, -99999.0 };
                    var RefPt2 = new[] { aXCoord, 99999.0 };
                    var RefPt = new double[2];
                    var intersect = GeometryData.CheckIfIntersect(Pt1, Pt2, RefPt1, RefPt2, ref RefPt);

                    if (intersect)
                    {
                        if (!lijst.Exists(x => x.Z == RefPt[1]))
                        {
                            var item = new IntersectWaterLine
                            {
                                Z = RefPt[1],
                                WaterLine = WaternetLineList[i],
                                HeadLine = WaternetLineList[i].HeadLine,
                                IsPhreatic = false,
                            };

                            lijst.Add(item);
                        }
                    }
                }
            }
            return lijst;
        }

        /// <summary>
        /// Porepressure at a given location from the waternet.
        /// </summary>
        /// <param name="aXCoord">ax coord.</param>
        /// <param name="aZCoord">az coord.</param>
        /// <returns></returns>
        public double PorePressureFromPiezoLevelLines(double aXCoord, double aZCoord)
        {
            var aResult = double.MinValue;
            var lijst = IntersectListWaterlines(aXCoord);
            lijst.RemoveAll(w => w.HeadLine == null);

            // The phreatic crossing is always added, even when it is double.MinValue because there
            // is no crossing above z.
            var item = new IntersectWaterLine
            {
                Z = IntersectPhreaticLine(aXCoord, aZCoord),
                WaterLine = PhreaticLine,
                HeadLine = PhreaticLine,
                IsPhreatic = true,
            };
            lijst.Add(item);

            foreach (var wl in lijst)
            {
                // A point on a line, within 1e-6, takes that line's head directly, without
                // interpolation.
                if (System.Math.Abs(aZCoord - wl.Z) < 0.000001)
                {
                    aResult = wl.HeadLine.GetZAtX(aXCoord);
                    return (aResult - aZCoord) * UnitWeight;
                }
            }

            var i1 = new IntersectWaterLine
            {
                Z = aZCoord,
                IsPhreatic = false,
            };
            lijst.Add(i1);

            // After sorting by ascending Z, index + 1 is the line just above the point and index -
            // 1 is the line just below it.
            lijst.Sort((waterline1, waterline2) => waterline1.Z.CompareTo(waterline2.Z));
            var index = lijst.IndexOf(i1);

            var prevZ = -1.0;
            var prevRefZ = -1.0;
            var nextZ = -1.0;
            var nextRefZ = -1.0;

            var eqPrev = false;
            var eqNext = false;
            if (index + 1 < lijst.Count)
            {
                // The names are swapped: eqPrev/prevZ refer to the line above and eqNext/nextZ to
                // the line below.
                eqPrev = true;
                prevZ = lijst[index + 1].Z;
                if (!lijst[index + 1].IsPhreatic)
                {
                    prevRefZ = IntersectHeadLine(aXCoord, lijst[index + 1]);
                }
                else
                {
                    prevRefZ = prevZ;
                }
            }

            if (index > 0 && index - 1 < lijst.Count)
            {
                eqNext = true;
                nextZ = lijst[index - 1].Z;
                if (!lijst[index - 1].IsPhreatic)
                {
                    nextRefZ = IntersectHeadLine(aXCoord, lijst[index - 1]);
                }
                else
                {
                    nextRefZ = nextZ;
                }
            }

            if (eqPrev && eqNext)
            {
                // Linear interpolation of the head between the lines below and above. Example:
                // lines at z = 0 and z = 4 with heads 2 and 6, point at z = 1, gives head 2 + 1 ×
                // (4/4) = 3.
                aResult = nextRefZ + ((aZCoord - nextZ) * ((prevRefZ - nextRefZ) / (prevZ - nextZ)));
            }
            else if (eqNext)
            {
                aResult = nextRefZ;
            }
            else if (eqPrev)
            {
                aResult = prevRefZ;
            } 

            return (aResult - aZCoord) * UnitWeight;
        }

        /// <summary>
        /// Porepressure at a given location from the waternet.
        /// </summary>
        /// <param name="x">x coordinate.</param>
        /// <param name="z">z coordinate.</param>
        /// <param name="surfaceLevel">The level of the surface. </param>
        /// <param name="down">If true, moving downwards.</param>
        /// <returns>The pore pressure in m.</returns>
        public double GetPorePressure(double x, double z, double surfaceLevel, bool down)
        {
            double result = 0d; // Default is we have no waternet.

            if (this.phreaticLine == null)
            {
                return result;
            }

            var phreaticLevel = this.phreaticLine.GetZAtX(x);

            // The definition of PorePressure allows for negative pressures, but here we need positive pressures only.
            if (phreaticLevel <= z)
            {
                return result;
            }

            // Above the surface the water is treated as hydrostatic from the phreatic level.
            if (z > surfaceLevel)
            {
                return System.Math.Max(0d, (phreaticLevel - z) * this.UnitWeight);
            }

            var waterLinesList = this.GetWaterlineListAtX(x); // Gets the points on the water lines at the required x-coordinate.

            var isHeightAbovePhreaticFound = false;
            var isHeightBelowHeadLineFound = false;

            // 999 is a placeholder distance, used only until the first line above or below is
            // found.
            var overLevel = 999d;
            var belowLevel = 999d;

            int indexAbove = 0;
            int indexBelow = 0;

            var distances = new List<double>();
            if (waterLinesList.Count > 0)
            {
                foreach (var waterLine in waterLinesList)
                {
                    distances.Add(waterLine.Z - z);
                }

                // When the point lies within 1 mm of a line, that line's head is used directly,
                // with the direction chosen by down.
                if (this.SmallDistancePresent(distances, 0.001))
                {
                    return this.HandlePorepressuresOnLine(distances, x, z, down, waterLinesList);
                }
            }

            for (var i = 0; i < waterLinesList.Count; i++)
            {
                // Positive distance means the line is above z; the nearest line above and the
                // nearest line below are tracked separately.
                if (distances[i] > 0)
                {
                    if (!isHeightAbovePhreaticFound)
                    {
                        overLevel = System.Math.Abs(distances[i]);
                        indexAbove = i;
                        isHeightAbovePhreaticFound = true;
                    }
                    else
                    {
                        if (System.Math.Abs(distances[i]) < overLevel)
                        {
                            overLevel = System.Math.Abs(distances[i]);
                            indexAbove = i;
                        }
                    }
                } 
                else
                {
                    if (!isHeightBelowHeadLineFound)
                    {
                        belowLevel = System.Math.Abs(distances[i]);
                        indexBelow = i;
                        isHeightBelowHeadLineFound = true;
                    }
                    else
                    {
                        if (System.Math.Abs(distances[i]) < belowLevel)
                        {
                            belowLevel = System.Math.Abs(distances[i]);
                            indexBelow = i;
                        }
                    }
                }
            }

            double zrefAboveLevel;       // The z-coordinate of the requested point.
            // The phreatic line is used as the upper reference when it is closer than any line
            // above, or when there is no line above.
            if (isHeightAbovePhreaticFound && System.Math.Abs(phreaticLevel - z) > overLevel)
            {
                var waterline = waterLinesList[indexAbove].HeadLine; // The headLine above.
                if (waterline != null)
                {
                    zrefAboveLevel = waterline.GetZAtX(x);
                }
                else
                {
                    zrefAboveLevel = phreaticLevel;
                }
            }
            else
            {
                overLevel = System.Math.Abs(phreaticLevel - z); // use the phreatic line
                zrefAboveLevel = phreaticLevel;
            }

            if (!isHeightBelowHeadLineFound)
            {
                result = (zrefAboveLevel - z) * this.unitWeight;
            }
            else
            {
                // Interpolate in between
                var waterline = waterLinesList[indexBelow].HeadLine;
                if (waterline != null)
                {
                    var zref = waterline.GetZAtX(x);
                    // When the two lines are less than 1 cm apart in total, interpolation would be
                    // unstable, so down decides which head to use.
                    if (System.Math.Abs(overLevel + belowLevel) <= 0.01)
                    {
                        if (down)
                        {
                            result = (zref - z) * this.unitWeight;
                        }
                        else
                        {
                            result = (zrefAboveLevel - z) * this.unitWeight;
                        }
                    }
                    else 
                    {
                        // Head interpolated by distance. Example: line below 1 m away with head 2,
                        // reference above 3 m away with head 6, gives 2 + 1 × (4/4) = 3.
                        result = (zref + (belowLevel * ((zrefAboveLevel - zref) / (overLevel + belowLevel))) - z) * this.unitWeight;
                    }
                }
                else
                {
                    result = (zrefAboveLevel - z) * this.unitWeight;
                }
            }

            // Negative pressures are clipped to zero.
            return System.Math.Max(0d, result);
        }

        #region private methods

        /// <summary>
        /// Handler for the situation that a porepressure is asked at the location of a water line only for a water line.
        /// </summary>
        /// <param name="distances">List of distances to the heights of the lines at the requested x-coordinate.</param>
        /// <param name="x">The value.</param>
        /// <param name="z">The value.</param>
        /// <param name="down">If set to <c>true</c> this is a point on a beneath the dike level, when porepressure is asked, without interpolation.</param>
        /// <param name="waterlinelist">All waterlines.</param>
        /// <returns>The distance to a shortest distance water line.</returns>
        public double HandlePorepressuresOnLine(List<double> distances, double x, double z, bool down, List<IntersectWaterLine> waterlinelist)
        {
            double overLevel = 999d;
            int indexAbove = 0;
            for (int i = 0; i < distances.Count; i++)
            {
                if (System.Math.Abs(distances[i]) < 0.001)
                {
                    // overLevel starts at 999, so the first line within 1 mm is always taken;
                    // after that, down picks the lowest signed distance and otherwise the highest.
                    if (overLevel < 1.0)
                    {
                        if (down)
                        {
                            if (distances[i] < overLevel)
                            {
                                overLevel = distances[i];
                                indexAbove = i;
                            }
                        }
                        else
                        {
                            if (distances[i] > overLevel)
                            {
                                overLevel = distances[i];
                                indexAbove = i;
                            }
                        }
                    }
                    else
                    {
                        overLevel = distances[i];
                        indexAbove = i;
                    }
                }
            }

            var waterlineabove = waterlinelist[indexAbove].HeadLine; //The line above.
            if (waterlineabove != null)
            {
                var zref = waterlineabove.GetZAtX(x);
                return System.Math.Max(0d, (zref - z) * this.unitWeight);
            }
            else
            {
                return 0d;
            }
        }

        /// <summary>
        /// Add head line.
        /// </summary>
        /// <param name="headLine">Head line.</param>
        private void AddHeadLine(HeadLine headLine)
        {
            headLine.Waternet = this;
        }

        /// <summary>
        /// Add water net line.
        /// </summary>
        /// <param name="waternetLine">Water net line.</param>
        private void AddWaterNetLine(WaternetLine waternetLine)
        {
            waternetLine.Waternet = this;
        }

        /// <summary>
        /// Gets all the waterline list at the requested x.
        /// </summary>
        /// <param name="aXCoor">The requested x-coordinate.</param>
        /// <returns>A list of waterlines at request.</returns>
        private List<IntersectWaterLine> GetWaterlineListAtX(double aXCoor)
        {
            var lijst = new List<IntersectWaterLine>();

            for (int j = 0; j < this.WaternetLineList.Count; j++)
            {
                // Only lines whose x-range contains x are asked, and a line may give several Z
                // values at that x.
                if (this.WaternetLineList[j].GetMinX() <= aXCoor && this.WaternetLineList[j].GetMaxX() >= aXCoor)
                {
                    var intersectUnknownList = this.WaternetLineList[j].GetAllZatXForLine(aXCoor);

                    for (int i = 0; i < intersectUnknownList.Count; i++)
                    {
                        var item = new IntersectWaterLine
                        {
                            Z = intersectUnknownList[i],
                            WaterLine = this.WaternetLineList[j],
                            HeadLine = this.WaternetLineList[j].HeadLine,
                        };
                        lijst.Add(item);
                    }
                }
            }

            return lijst;
        }

        /// <summary>
        /// Determine if the list contains distances within the accuracy.
        /// </summary>
        /// <param name="distances">List of distances.</param>
        /// <param name="accuracy">Accuracy.</param>
        /// <returns>True if one distance differenc is smaller than the accuracy.</returns>
        private bool SmallDistancePresent(List<double> distances, double accuracy)
        {
            for (int i = 0; i < distances.Count; i++)
            {
                if (System.Math.Abs(distances[i]) < accuracy)
                {
                    return true;
                }
            }

            return false;
        }

        #region structs

        /// <summary>
        /// Intersection info.
        /// </summary>
        public struct IntersectWaterLine
        {
            /// <summary>
            /// The z coordinate.
            /// </summary>
            public double Z;

            /// <summary>
            /// Waterline reference.
            /// </summary>
            public GeometryPointString HeadLine;

            /// <summary>
            /// Waterline reference.
            /// </summary>
            public GeometryPointString WaterLine;

            /// <summary>
            /// Is this waterline a phreatic one?
            /// </summary>
            public bool IsPhreatic;

            /// <summary>
            /// Returns a textual representation.
            /// </summary>
            /// <returns>The coordinate as a <see cref="string"/>.</returns>
            public override string ToString()
            {
                return Z.ToString("F3");
            }
        }

        #endregion
        #endregion

        #region IVisibleEnabled Members

        /// <summary>
        /// Gets a value indicating whether the property is visible.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>A <see cref="bool"/>, true if the property is visible.</returns>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "ExternalWaterLevel":
                   // Throws when no WaternetPropertyManager is set.
                   return this.WaternetPropertyManager.IsVisible(this, property);

                case "PhreaticLine": // fall-through
                case "HeadLineList":
                case "WaternetLineList":
                    // The line lists are shown only for the current waternet.
                    return this == this.WaternetPropertyManager.CurrentWaternet;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the property is enabled.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>A <see cref="bool"/>, true if the property is enabled.</returns>
        public bool IsEnabled(string property)
        {
            return true;
        }

        #endregion
    }
}
