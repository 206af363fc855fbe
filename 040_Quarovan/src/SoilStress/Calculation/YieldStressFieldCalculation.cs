/*
 * Computes the yield stress at any (x, z) point by interpolating a stress value from the field's
 * yield stress lines and combining it with the soil and the effective stress there. GetYieldStress
 * calls GetStressValue, which builds an interpolation grid on first use from this class's vertex
 * and value callbacks. CalculateStressValue interpolates vertically between per-x candidates.
 * GetStressValues builds those candidates by interpolating horizontally along each line, then
 * filters overlaps by priority and value. The grid and the per-x cache are shared state cleared
 * only by SetDirty, and UpdateYieldStressField fills the field, adding averaged preconsolidation
 * stresses for POP.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

namespace Quarovan.SoilStress.Calculation
{
    public class YieldStressFieldCalculation
    {
        /// <summary>
        /// Soil lookups, effective stress and the line field are read through these settable
        /// properties; replacing one does not clear the cached grid or per-x values.
        /// </summary>
        public SoilProfileCalculation SoilProfileCalculation { get; set; } = new SoilProfileCalculation();
        public PorePressureCalculation PorePressureCalculation { get; set; } = new PorePressureCalculation();
        public YieldStressField YieldStressField { get; set; } = new YieldStressField();

        /// <summary>
        /// GetDataValue returns a one-element array, so this is the only value slot the grid holds.
        /// </summary>
        private const int
            stressValueIndex =
                0; // Index of the stress value in the value array

        /// <summary>
        /// Window for matching points and depths, and the step used when extrapolating from one
        /// side in GetStressValue.
        /// </summary>
        private const double distanceTolerance = 0.001;
        /// <summary>
        /// Depths closer than this count as the same vertex; StressValue.CompareTo uses the same
        /// value as a literal.
        /// </summary>
        private const double verticalTolerance = 1e-06;
        /// <summary>
        /// Equals 1e-4, the distance either side of a crossing on a discontinuous line.
        /// </summary>
        private const double discontinuityOffset = verticalTolerance * 100;

        /// <summary>
        /// Built lazily on the first GetStressValue call and dropped only by SetDirty.
        /// </summary>
        private InterpolationGrid interpolationGrid;
        /// <summary>
        /// Per-x cache of sorted, filtered stress values keyed by the exact x, cleared only by
        /// SetDirty.
        /// </summary>
        private readonly Dictionary<double, List<StressValue>> stressValueDictionary = new Dictionary<double, List<StressValue>>();

        /// <summary>
        /// Returns the depths where each line crosses x, sorted but not deduplicated; a
        /// discontinuous line gives z+1e-4 and z-1e-4 instead of z, e.g. a crossing at -3 gives
        /// -3.0001 and -2.9999.
        /// </summary>
        public double[] GetVerticalVertexesDiscontinous(double x)
        {
            var listVertexes = new List<double>();

            foreach (YieldStressLine line in YieldStressField.YieldStressLines)
            {
                bool isDiscontinuous = line.IsDiscontinuous();

                foreach (double verticalvertex in line.GetAllZatXForLine(x, verticalTolerance))
                {
                    if (isDiscontinuous)
                    {
                        listVertexes.Add(verticalvertex + discontinuityOffset);
                        listVertexes.Add(verticalvertex - discontinuityOffset);
                    }
                    else
                    {
                        listVertexes.Add(verticalvertex);
                    }
                }
            }

            listVertexes.Sort();

            return listVertexes.ToArray();
        }

        /// <summary>
        /// Effective stress is the fallback whenever no stress value can be interpolated, e.g. when
        /// the field has no lines.
        /// </summary>
        public double GetYieldStress(double x, double z, LimitType limitType = LimitType.None)
        {
            double poreStress = PorePressureCalculation.GetEffectiveStress(x, z);
            double stressValue = GetStressValue(x, z, limitType);

            if (double.IsNaN(stressValue)) return poreStress;

            var point = new YieldStressPoint();

            // The interpolated value goes into the slot matching the field's interpolation type;
            // Update then receives the soil and effective stress, and the resulting YieldStress is
            // returned.
            point.SetValue(YieldStressField.InterpolationType, stressValue);

            SoilProperties soil = SoilProfileCalculation.GetSoil(x, z);

            point.Update(soil, poreStress, YieldStressField.InterpolationType);
            
            return point.YieldStress;
        }

        /// <summary>
        /// Call after changing the field's lines, the soil profile or the interpolation type, since
        /// the grid and per-x cache are otherwise reused with stale values.
        /// </summary>
        public void SetDirty()
        {
            interpolationGrid = null;
            stressValueDictionary.Clear();
        }

        /// <summary>
        /// With POP, preconsolidation stresses become averaged per-soil POP stresses added at
        /// Preconsolidation priority before the fixed soil stresses; OCR and Measured add only the
        /// soil stresses, and any other type adds nothing. This method does not call SetDirty.
        /// </summary>
        public void UpdateYieldStressField(SoilProfile2D soilProfile,
                                  List<FixedSoilStress> soilStresses, List<PreConsolidationStress> preconsolidationStresses)
        {
            if (YieldStressField.InterpolationType == StressValueType.POP)
            {
                List<FixedSoilStress> stressPoints = ConvertStressPoints(preconsolidationStresses, soilStresses);
                YieldStressField.AddYieldStresses(soilProfile, stressPoints, YieldStressLinePriority.Preconsolidation);
            }

            if (YieldStressField.InterpolationType == StressValueType.POP ||
                YieldStressField.InterpolationType == StressValueType.OCR ||
                YieldStressField.InterpolationType == StressValueType.Measured)
            {
                YieldStressField.AddYieldStresses(soilProfile, soilStresses, YieldStressLinePriority.Soil);
            }
        }

        private double GetStressValue(double x, double z, LimitType limitType)
        {
            // Initialize is handed this class's vertex and value methods, so the grid reflects the
            // field and profile as they stand when it is first built.
            if (interpolationGrid == null)
            {
                interpolationGrid = new InterpolationGrid();
                interpolationGrid.Initialize(GetHorizontalVertexes,
                                             GetVerticalVertexes,
                                             GetDataValue,
                                             null);
            }

            // Extrapolates linearly from two samples at larger z so a jump at z is approached from
            // that side: 10 at z+0.002 and 12 at z+0.001 give 2*12-10 = 14.
            if (limitType == LimitType.Above)
            {
                double value1 =
                    interpolationGrid.GetInterpolatedValue(stressValueIndex, x, z + distanceTolerance * 2);
                double value2 =
                    interpolationGrid.GetInterpolatedValue(stressValueIndex, x, z + distanceTolerance * 1);

                return value2 * 2 - value1;
            }

            // Mirror of the Above case, sampling at smaller z.
            if (limitType == LimitType.Below)
            {
                double value1 =
                    interpolationGrid.GetInterpolatedValue(stressValueIndex, x, z - distanceTolerance * 2);
                double value2 =
                    interpolationGrid.GetInterpolatedValue(stressValueIndex, x, z - distanceTolerance * 1);

                return value2 * 2 - value1;
            }

            return interpolationGrid.GetInterpolatedValue(stressValueIndex, x, z);
        }

        /// <summary>
        /// Stress point X positions count only for lines with at least two stress points, while
        /// calc point X positions always count; the union is deduplicated exactly and sorted.
        /// </summary>
        private double[] GetHorizontalVertexes()
        {
            var listVertexes = new List<double>();

            if (YieldStressField != null)
            {
                foreach (YieldStressLine line in YieldStressField.YieldStressLines)
                {
                    if (line.StressPoints.Count > 1)
                    {
                        listVertexes.AddRange(line.StressPoints.Select(p => p.X));
                    }

                    listVertexes.AddRange(line.CalcPoints.Select(p => p.X));
                }
            }

            listVertexes = listVertexes.Distinct().ToList();
            listVertexes.Sort();

            return listVertexes.ToArray();
        }

        /// <summary>
        /// Besides each line's crossings at x, the profile bottom is added, along with the larger
        /// of the profile top and the highest crossing, so each column spans at least the profile.
        /// Max never sees an empty list because the bottom is added first.
        /// </summary>
        private double[] GetVerticalVertexes(double x)
        {
            var listVertexes = new List<double>();

            if (YieldStressField != null)
            {
                foreach (YieldStressLine line in YieldStressField.YieldStressLines)
                {
                    List<double> verticalVertexes = line.GetAllZatXForLine(x, verticalTolerance);
                    listVertexes.AddRange(verticalVertexes);
                }
            }

            listVertexes.Add(SoilProfileCalculation.SoilProfile.Geometry.Bottom);
            listVertexes.Add(Math.Max(SoilProfileCalculation.SoilProfile.Geometry.Top, listVertexes.Max()));

            listVertexes = listVertexes.Distinct().ToList();
            listVertexes.Sort();

            return listVertexes.ToArray();
        }

        private double[] GetDataValue(double x, double z)
        {
            return new[]
            {
                CalculateStressValue(x, z)
            };
        }

        /// <summary>
        /// Interpolates vertically at x between the nearest candidate values on either side of z,
        /// each side widened by distanceTolerance.
        /// </summary>
        private double CalculateStressValue(double x, double z)
        {
            if (YieldStressField == null || !YieldStressField.YieldStressLines.Any())
            {
                return Double.NaN;
            }
            List<StressValue> stressValuesOnX = GetStressValues(x);

            // The list is ascending by Z, so upper is the first value at or above z and lower the
            // last at or below it; within tolerance both can be the same entry.
            StressValue upper = stressValuesOnX.FirstOrDefault(p => p.Z >= z - distanceTolerance);
            StressValue lower = stressValuesOnX.LastOrDefault(p => p.Z <= z + distanceTolerance);

            if (upper == null && lower == null) return Double.NaN;

            // StressValue does not override Equals, so this is a reference check for a single
            // matching entry.
            if (Equals(upper, lower) || lower == null) return upper.Value;

            if (upper == null) return lower.Value;

            // Two sides at the same depth give no vertical span to weight over, so both count
            // equally.
            if (ObjectExtensions.AlmostEquals(upper.Z, lower.Z, verticalTolerance))
                return (upper.Value + lower.Value) / 2;

            // Example: upper at Z 10 with 100, lower at Z 0 with 50, z 4: weight1 = 0.6, giving
            // 0.4*100 + 0.6*50 = 70.
            double weight1 = (upper.Z - z) / (upper.Z - lower.Z);

            return (1 - weight1) * upper.Value + weight1 * lower.Value;
        }

        /// <summary>
        /// Results are cached per exact x, so points a hair apart are computed separately. Lines
        /// whose X range misses x by more than distanceTolerance, or that have no stress points,
        /// are skipped; each crossing of a kept line at x yields one value per side.
        /// </summary>
        private List<StressValue> GetStressValues(double x)
        {
            if (stressValueDictionary.ContainsKey(x))
            {
                return stressValueDictionary[x];
            }

            var stressValues = new List<StressValue>();

            for (var idx = 0; idx < YieldStressField.YieldStressLines.Count; idx++)
            {
                YieldStressLine yieldStressLine = YieldStressField.YieldStressLines[idx];
                double minX = yieldStressLine.GetMinX();
                double maxX = yieldStressLine.GetMaxX();

                if (minX > x + distanceTolerance || maxX < x - distanceTolerance ||
                    yieldStressLine.StressPoints.Count <= 0)
                {
                    continue;
                }

                // Sorting a copy leaves the line's own StressPoints order untouched.
                var stressPoints = new List<YieldStressPoint>(yieldStressLine.StressPoints);
                stressPoints.Sort();

                List<double> verticalVertexes = yieldStressLine.GetAllZatXForLine(x, verticalTolerance);

                for (var indexVertex = 0; indexVertex < verticalVertexes.Count; indexVertex++)
                {
                    GetStressValuesPerVerticalTypeSide(x, stressPoints, verticalVertexes[indexVertex], yieldStressLine,
                                                       stressValues);
                }
            }

            // Sorting by Z, then by side, must come before filtering, which compares only
            // neighbouring entries.
            stressValues.Sort();
            FilterExcessStressValues(stressValues);
            stressValueDictionary[x] = stressValues;

            return stressValues;
        }

        /// <summary>
        /// For each side, the first point at or past x and the last point at or before x in sorted
        /// order, both valid on that side, are blended linearly in X. The result is pinned to the
        /// crossing depth and carries the line's priority.
        /// </summary>
        private void GetStressValuesPerVerticalTypeSide(double x, List<YieldStressPoint> stressPoints,
                                                        double zCoordinate, YieldStressLine yieldStressLine,
                                                        List<StressValue> stressValues)
        {
            VerticalSideType[] verticalSideTypes = new[]
            {
                VerticalSideType.Below,
                VerticalSideType.Above
            };

            foreach (var side in verticalSideTypes)
            {
                YieldStressPoint upper =
                    stressPoints.FirstOrDefault(p => p.X >= x - distanceTolerance && p.IsValidOnSide(side));
                YieldStressPoint lower =
                    stressPoints.LastOrDefault(p => p.X <= x + distanceTolerance && p.IsValidOnSide(side));

                if (upper == null && lower == null) continue;

                StressValue actualStressValue;

                // When only one point brackets x, or only one direction finds a point, that
                // point's value is used unchanged.
                if (ReferenceEquals(upper, lower) || upper == null)
                {
                    actualStressValue = SetActualStressValue(zCoordinate, yieldStressLine.Priority, side,
                                                             lower.GetValue(YieldStressField.InterpolationType));
                }
                else if (lower == null)
                {
                    actualStressValue = SetActualStressValue(zCoordinate, yieldStressLine.Priority, side,
                                                             upper.GetValue(YieldStressField.InterpolationType));
                }
                else
                {
                    double valueL = lower.GetValue(YieldStressField.InterpolationType);
                    double valueU = upper.GetValue(YieldStressField.InterpolationType);

                    // Example: lower at X 0 with 20, upper at X 10 with 40, x 2.5: weightL = 0.75,
                    // weightU = 0.25, value = 25.
                    double weightL = (upper.X - x) / (upper.X - lower.X);
                    double weightU = 1 - weightL;

                    double value = weightU * valueU + weightL * valueL;

                    actualStressValue = SetActualStressValue(zCoordinate, yieldStressLine.Priority, side, value);
                }

                stressValues.Add(actualStressValue);
            }
        }

        private static StressValue SetActualStressValue(double zCoordinate, YieldStressLinePriority yieldStressLinePriority,
                                                        VerticalSideType side, double value)
        {
            return new StressValue
            {
                Z = zCoordinate,
                Side = side,
                Value = value,
                Priority = yieldStressLinePriority
            };
        }

        /// <summary>
        /// Walks backwards to index 1, so a removal at i or i-1 only shifts entries already
        /// visited; the surviving entry then meets its next lower neighbour. Index 0 is never
        /// tested for being enclosed.
        /// </summary>
        private void FilterExcessStressValues(List<StressValue> stressValues)
        {
            for (int i = stressValues.Count - 1; i > 0; --i)
            {
                if (RemoveStressValuesSurroundedByHigherPriority(stressValues, i))
                {
                    continue;
                }

                // Only neighbours at the same depth and on the same side compete; anything else is
                // kept.
                if (!ObjectExtensions.AlmostEquals(stressValues[i].Z, stressValues[i - 1].Z, verticalTolerance) ||
                    stressValues[i].Side != stressValues[i - 1].Side)
                {
                    continue;
                }

                // Equal priorities with equal values fall through to RemoveLowerPriorityOfStress,
                // which removes nothing, so both stay.
                if (!RemoveLowerValuesOfStress(stressValues, i))
                {
                    RemoveLowerPriorityOfStress(stressValues, i);
                }
            }
        }

        /// <summary>
        /// Considers only entries of strictly larger priority at a different depth. The closest one
        /// at a smaller index sets minSideValue when it is on the Above side, and the closest at a
        /// larger index sets maxSideValue when it is on the Below side. When both hold, entry i
        /// lies between higher-priority values and is removed.
        /// </summary>
        private bool RemoveStressValuesSurroundedByHigherPriority(List<StressValue> stressValues, int i)
        {
            var minSideValue = false;
            var maxSideValue = false;
            var removeStressValues = false;

            for (int j = 0; j < i; j++)
            {
                if (stressValues[j].Priority <= stressValues[i].Priority ||
                    ObjectExtensions.AlmostEquals(stressValues[j].Z, stressValues[i].Z, verticalTolerance))
                {
                    continue;
                }

                minSideValue = stressValues[j].Side == VerticalSideType.Above;
            }

            for (int j = stressValues.Count - 1; j > i; j--)
            {
                if (stressValues[j].Priority <= stressValues[i].Priority ||
                    ObjectExtensions.AlmostEquals(stressValues[j].Z, stressValues[i].Z, verticalTolerance))
                {
                    continue;
                }

                maxSideValue = stressValues[j].Side == VerticalSideType.Below;
            }

            if (minSideValue && maxSideValue)
            {
                stressValues.RemoveAt(i);
                removeStressValues = true;
            }

            return removeStressValues;
        }

        /// <summary>
        /// Applies only to equal priorities: the smaller value is removed, and a tie removes
        /// nothing and returns false.
        /// </summary>
        private bool RemoveLowerValuesOfStress(List<StressValue> stressValues, int i)
        {
            bool valuesRemoved = false;

            if (stressValues[i].Priority == stressValues[i - 1].Priority)
            {
                if (stressValues[i - 1].Value < stressValues[i].Value)
                {
                    stressValues.RemoveAt(i - 1);
                    valuesRemoved = true;
                }
                else if (stressValues[i].Value < stressValues[i - 1].Value)
                {
                    stressValues.RemoveAt(i);
                    valuesRemoved = true;
                }
            }

            return valuesRemoved;
        }

        /// <summary>
        /// Keeps whichever of the pair has the larger priority; equal priorities leave both.
        /// </summary>
        private void RemoveLowerPriorityOfStress(List<StressValue> stressValues, int i)
        {
            if (stressValues[i].Priority > stressValues[i - 1].Priority)
            {
                stressValues.RemoveAt(i - 1);
            }
            else if (stressValues[i].Priority < stressValues[i - 1].Priority)
            {
                stressValues.RemoveAt(i);
            }
        }

        /// <summary>
        /// Turns measured preconsolidation stresses into one averaged-POP fixed stress per soil,
        /// skipping soils that already have a fixed stress of the same name.
        /// </summary>
        private List<FixedSoilStress> ConvertStressPoints(List<PreConsolidationStress> stressPoints,
                                                          List<FixedSoilStress> existingSoilStresses)
        {
            var soilStresses = new List<FixedSoilStress>();
            var yieldStressPoints = new Dictionary<Soil, List<YieldStressPoint>>();

            DetermineYieldStressPoints(stressPoints, yieldStressPoints);
            AddOnlyForSoilUniqueStresses(existingSoilStresses, yieldStressPoints, soilStresses);

            return soilStresses;
        }

        /// <summary>
        /// Each point is updated as a Yield-type value using the effective stress at its position.
        /// Points outside any soil layer are dropped, and the rest are grouped by their layer's
        /// soil.
        /// </summary>
        private void DetermineYieldStressPoints(List<PreConsolidationStress> stressPoints,
                                                Dictionary<Soil, List<YieldStressPoint>> yieldStressPoints)
        {
            foreach (PreConsolidationStress stressPoint in stressPoints)
            {
                double porePressureValue = PorePressureCalculation.GetEffectiveStress(stressPoint.X, stressPoint.Z);

                var yieldStressPoint = new YieldStressPoint
                {
                    X = stressPoint.X,
                    Z = stressPoint.Z,
                    YieldStress = stressPoint.StressValue
                };

                // Update takes its soil properties from GetSoil, while grouping uses the Soil of
                // the layer found by GetSoilLayer.
                SoilProperties soil = SoilProfileCalculation.GetSoil(yieldStressPoint.X, yieldStressPoint.Z);

                yieldStressPoint.Update(soil, porePressureValue, StressValueType.Yield);

                SoilLayer2D soilLayer = SoilProfileCalculation.GetSoilLayer(yieldStressPoint.X, yieldStressPoint.Z);

                if (soilLayer == null)
                {
                    continue;
                }

                if (!yieldStressPoints.ContainsKey(soilLayer.Soil))
                {
                    yieldStressPoints[soilLayer.Soil] = new List<YieldStressPoint>();
                }

                yieldStressPoints[soilLayer.Soil].Add(yieldStressPoint);
            }
        }

        /// <summary>
        /// Soils matched by name against an existing stress are skipped, so those keep their own
        /// value. Each list is created only when a point is added, so the count is at least one:
        /// POP values 10, 20 and 30 average to 20.
        /// </summary>
        private static void AddOnlyForSoilUniqueStresses(List<FixedSoilStress> existingSoilStresses,
                                                         Dictionary<Soil, List<YieldStressPoint>> yieldStressPoints,
                                                         List<FixedSoilStress> soilStresses)
        {
            foreach (Soil soil in yieldStressPoints.Keys)
            {
                if (soil == null || !existingSoilStresses.All(p => p.Soil.Name != soil.Name))
                {
                    continue;
                }

                double popAveragePerLayer = yieldStressPoints[soil].Sum(p => p.POP) / yieldStressPoints[soil].Count;

                // The nested initializer sets POP on the CenterStressValue the new FixedSoilStress
                // already holds, rather than creating a new one.
                var soilStress = new FixedSoilStress
                {
                    Soil = soil,
                    CenterStressValue =
                    {
                        POP = popAveragePerLayer
                    }
                };

                soilStresses.Add(soilStress);
            }
        }
    }

    /// <summary>
    /// Candidate value at one depth and side of a line crossing. Ordering is by Z, and depths
    /// within 1e-6 are ordered by Side enum order.
    /// </summary>
    internal class StressValue : IComparable<StressValue>
    {
        public double Z;
        public VerticalSideType Side;
        public double Value;
        public YieldStressLinePriority Priority;

        public int CompareTo(StressValue other)
        {
            if (ObjectExtensions.AlmostEquals(Z, other.Z, 1e-06))
            {
                return Side.CompareTo(other.Side);
            }

            return Z.CompareTo(other.Z);
        }
    }
}
