using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Uplift;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Raised when the uplift locations can not be determined (surface line, soil profile or
    /// PL-lines missing).
    /// </summary>
    public class UpliftLocationDeterminatorException : Exception
    {
        public UpliftLocationDeterminatorException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Finds the uplift locations in the polder, the points of the surface line from the dike toe
    /// at the polder side on. At a point each aquifer below the surface is evaluated: the
    /// in-between aquifer with the head of PL4, the bottom aquifer with the head of PL3 (see
    /// UpliftCalculator); the lowest factor is the point's.
    /// </summary>
    public class UpliftLocationDeterminator
    {
        public SurfaceLine2 SurfaceLine { get; set; }
        public SoilProfile1D SoilProfile { get; set; }
        public PLLines PLLines { get; set; }
        public Soil DikeEmbankmentMaterial { get; set; }
        public bool IsUseOvenDryUnitWeight { get; set; }

        /// <summary>
        /// The X of the origin of a 2D soil geometry in the surface line's coordinates (a 1D
        /// profile, as evaluated here, has none).
        /// </summary>
        public double XSoilGeometry2DOrigin { get; set; }

        /// <summary>
        /// A 2D soil geometry file, used (as the 1D profile at each point) when SoilProfile is not
        /// set; its soils are looked up in SoilList.
        /// </summary>
        public string SoilGeometry2DName { get; set; }
        public Quarovan.Soilbase.SoilbaseDB SoilBaseDB { get; set; }
        public SoilList SoilList { get; set; }

        /// <summary>
        /// The point nearest to the dike, from the dike toe at the polder side on, with an uplift
        /// factor below the criterion; null when there is none.
        /// </summary>
        public UpliftLocationAndResult GetLocationAndResult(double upliftCriterion)
        {
            ThrowIfInputMissing();
            return GetResultsInPolder().FirstOrDefault(r => r.UpliftFactor < upliftCriterion);
        }

        /// <summary>
        /// As GetLocationAndResult, but only in the polder: the points beyond the dike toe.
        /// </summary>
        public UpliftLocationAndResult GetLocationInPolderNearestDikeWithUpliftFactorLowerThanRequired(double upliftCriterion)
        {
            ThrowIfInputMissing();
            var results = GetResultsInPolder().ToList();
            return results.FirstOrDefault(r => r.X > results[0].X && r.UpliftFactor < upliftCriterion);
        }

        /// <summary>
        /// The point with the lowest uplift factor (the nearest to the dike of equal ones); null
        /// when no point has one.
        /// </summary>
        public UpliftLocationAndResult GetLocationAtWithLowestUpliftFactor()
        {
            ThrowIfInputMissing();
            UpliftLocationAndResult lowest = null;
            foreach (var result in GetResultsInPolder().Where(r => r.UpliftFactor.HasValue))
            {
                if (lowest == null || result.UpliftFactor.Value < lowest.UpliftFactor.Value)
                {
                    lowest = result;
                }
            }
            return lowest;
        }

        /// <summary>
        /// The uplift factor at the given point of the surface, of the aquifer where it is lowest.
        /// </summary>
        public UpliftLocationAndResult GetUpliftFactorAtPoint(GeometryPoint point)
        {
            ThrowIfInputMissing();
            // The layer where uplift occurs is reported by its id.
            var soilProfile = SoilProfile ?? new Geometry2DTo1DConverter(SoilGeometry2DName, SurfaceLine, DikeEmbankmentMaterial,
                SoilBaseDB, SoilList, -XSoilGeometry2DOrigin).Convert(point.X);
            soilProfile.EnsureUniqueLayerIds();
            var result = new UpliftLocationAndResult { X = point.X, Y = point.Y, Z = point.Z };
            var aquifers = new List<Tuple<SoilLayer1D, PLLineType>>();
            if (soilProfile.InBetweenAquiferLayer != null)
            {
                aquifers.Add(Tuple.Create(soilProfile.InBetweenAquiferLayer, PLLineType.PL4));
            }
            if (soilProfile.BottomAquiferLayer != null)
            {
                aquifers.Add(Tuple.Create(soilProfile.BottomAquiferLayer, PLLineType.PL3));
            }
            foreach (var aquifer in aquifers.Where(a => a.Item1.TopLevel < point.Z))
            {
                var calculator = new UpliftCalculator
                {
                    SoilProfile = soilProfile,
                    SurfaceLevel = point.Z,
                    PhreaticLevel = PLLines.Lines[PLLineType.PL1].ZFromX(point.X),
                    TopOfLayerToBeEvaluated = aquifer.Item1.TopLevel,
                    UnitWeightSoilEmbankment = DikeEmbankmentMaterial,
                    IsUseOvenDryUnitWeight = IsUseOvenDryUnitWeight
                };
                var plLine = PLLines.Lines[aquifer.Item2];
                if (!plLine.Exists())
                {
                    continue;
                }
                var factor = calculator.CalculateUpliftFactor(plLine.ZFromX(point.X));
                if (factor.HasValue && (!result.UpliftFactor.HasValue || factor.Value < result.UpliftFactor.Value))
                {
                    result.UpliftFactor = factor;
                    result.LayerWhereUpliftOccuresId = aquifer.Item1.Id;
                }
            }
            return result;
        }

        /// <summary>
        /// The results at the points of the surface line from the dike toe at the polder side on,
        /// from the dike polderwards.
        /// </summary>
        private IEnumerable<UpliftLocationAndResult> GetResultsInPolder()
        {
            var toe = SurfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
            if (toe == null)
            {
                throw new UpliftLocationDeterminatorException(string.Format("The surface line '{0}' has no dike toe at the polder side", SurfaceLine.Name));
            }
            return SurfaceLine.Geometry.Points.Where(p => p.X >= toe.X).OrderBy(p => p.X).Select(GetUpliftFactorAtPoint).ToList();
        }

        private void ThrowIfInputMissing()
        {
            if (SurfaceLine == null)
            {
                throw new UpliftLocationDeterminatorException("Required surface line not found");
            }
            if (SoilProfile == null && SoilGeometry2DName == null)
            {
                throw new UpliftLocationDeterminatorException("Required soil profile not found");
            }
            if (PLLines == null)
            {
                throw new UpliftLocationDeterminatorException("Required pllines not found");
            }
        }
    }
}
