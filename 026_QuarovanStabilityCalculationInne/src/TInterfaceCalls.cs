/*
 * Connects the calculation to geometry and soil queries supplied from outside as delegates. Each
 * delegate must be set through its Set method before the matching query runs. Most queries go
 * straight to their delegate. Soil number, layer number, layer top and layer bottom lookups go
 * through dictionaries keyed on the exact (X, Z) pair, and DetermineVerticalData caches a whole
 * soil column per point. None of the caches is emptied, so values computed before a delegate is
 * replaced are still returned afterwards. The Fill, Coordinates and earthquake methods return
 * empty arrays or leave their arguments as they are.
 */
using System;
using System.Collections.Generic;

namespace Quarovan.Stability.Calculation.Inner
{

    public class TInterfaceCalls 
    {

        private TDetermPorePressureDegreeOfConsolidationLayers FDetermPorePressureDegreeOfConsolidationLayersDelegate;
        private TDetermPorePressurePiezometricLevels FDetermPorePressurePiezometricLevels;
        private TDetermTotalstress FDetermTotalstressDelegate;
        private TDetermVerticalData FDetermVerticalDataDelegate;
        private TDetermZReferencelevelCuCalculated FDetermZReferencelevelCuCalculatedDelegate;
        private TDetermineCentreOfGravity FDetermineCentreOfGravityDelegate;
        private TDeterminePreConsolidationTotalStress FDeterminePreConsolidationTotalStressDelegate;
        private TGetZBottomFromLayer FGetZBottomFromLayerDelegate;
        private TGetZTopFromLayer FGetZTopFromLayerDelegate;
        private TGetZTopFromLayers FGetZTopFromLayersDelegate;
        private TIntersectPhreatic FIntersectPhreaticLine;
        private TLayerNumberFromPoint FLayerNumberFromPointDelegate;
        private TSoilNumberFromPoint FSoilNumberFromPointDelegate;
        /// <summary>
        /// Keys compare doubles exactly, so points that differ only slightly are looked up and
        /// cached separately.
        /// </summary>
        private readonly IDictionary<Tuple<double, double>, int> layerNumberDictionary
            = new Dictionary<Tuple<double, double>, int>();

        private readonly IDictionary<Tuple<double, double>, int> soilNumberDictionary
            = new Dictionary<Tuple<double, double>, int>();
        private readonly IDictionary<Tuple<double, double>, TVerticalData> verticalDataCache
            = new Dictionary<Tuple<double, double>, TVerticalData>();

        private readonly IDictionary<Tuple<double, double>, double> zBottomLayerDict 
            = new Dictionary<Tuple<double, double>, double>();

        private readonly IDictionary<Tuple<double, double>, double[]> zTopLayerDict 
            = new Dictionary<Tuple<double, double>, double[]>();


        /// <summary>
        /// Sets both arrays to empty and leaves the count as it was.
        /// </summary>
        public void FillGeometryPoints(ref int GeometryPointCount, ref double[] XCoords, ref double[] ZCoords)
        {
            XCoords = new double[0];
            ZCoords = new double[0];
        }
        public void FillPLLinePoints(ref int PLLineGeometryPointCount, ref double[] XCoords, ref double[] ZCoords)
        {
        }
        public void FillFreaticLinePoints(ref int FreaticLinePointCount, ref double[] XCoords, ref double[] ZCoords)
        {
            XCoords = new double[0];
            ZCoords = new double[0];
        }
        public void FillSurfacePoints(ref int SurfacepointCount, ref double[] XCoords, ref double[] ZCoords)
        {
            XCoords = new double[0];
            ZCoords = new double[0];
        }
        /// <summary>
        /// Reports no coordinates: the count is 0 and both arrays are empty.
        /// </summary>
        public void CoordinatesFromLayer(int ALayerNumber, ref int LNCoords, ref double[] XCoords, ref double[] ZCoords)
        {
            LNCoords = 0;
            XCoords = new double[0];
            ZCoords = new double[0];
        }
        public void CoordinatesFromWaterline(int AWaterlineNumber, ref int LNCoords, ref double[] XCoords, ref double[] ZCoords)
        {
        }
        public void EarthQuakefactors(ref double AFreeWaterFactor, ref double AHorizontalQuakeFactor, ref double VerticalQuakeFactor, ref double[] DegreeOfConsolidation)
        {
        }
        public void FetchDegreeOfconsolidationLoads(ref double[] ADegreeOfConsolidationLoads)
        {
        }
        /// <summary>
        /// Looks up the soil at the point, then 0.001 below it, then 0.001 above it; a result below
        /// -100 means not found. A point lying exactly on a boundary can therefore resolve from a
        /// neighbouring level. If all three lookups fail, EDSoilError is thrown.
        /// </summary>
        public int DetermineSoilNumberFromPoint(double AX, double AZ)
        {
            int Result;
            Result = GetSoilNumber(AX, AZ);
            if (Result < -100)
            {
                Result = GetSoilNumber(AX, AZ - 0.001);
            }
            if (Result < -100)
            {
                Result = GetSoilNumber(AX, AZ + 0.001);
            }
            if (Result < -100)
            {
                throw new EDSoilError("ErrorNoSoilFound");
            }
            return Result;
        }
        /// <summary>
        /// Uses the same three probes as the soil lookup. The first probe calls the layer delegate
        /// directly, without the cache, and the two offset probes go through GetLayerNumber.
        /// </summary>
        public int DetermineLayerNumberFromPoint(double AX, double AZ)
        {
            int Result = FLayerNumberFromPointDelegate(AX, AZ);
            if (Result < -100)
            {
                Result = GetLayerNumber(AX, AZ - 0.001);
            }
            if (Result < -100)
            {
                Result = GetLayerNumber(AX, AZ + 0.001);
            }
            if (Result < -100)
            {
                throw new EDLayerError("ErrorNoLayerFound");
            }
            return Result;
        }
        public double DetermineTotalstress(double AX, double AZ)
        {
            double Totalstress = FDetermTotalstressDelegate.Invoke(AX, AZ);
            return Totalstress;
        }
        /// <summary>
        /// Builds the soil column at (AX, AZ) from the layer tops. Each layer's bottom is the next
        /// layer's top, and the lowest layer ends at the bottom level queried at AZ + 0.00001. Soil
        /// and layer numbers come from each layer's midpoint and are retried 0.00001 lower if not
        /// found. Example: tops [-5, -2, 0] with bottom -8 give layers 0 to -2, -2 to -5 and -5 to
        /// -8, with midpoints -1, -3.5 and -6.5.
        /// </summary>
        public void DetermineVerticalData(double AX, double AZ, ref TVerticalData VerticalData)
        {
            var cacheKey = new Tuple<double, double>(AX, AZ);
            // On a cache hit, the stored column is returned and no delegate is called.
            if (verticalDataCache.ContainsKey(cacheKey))
            {
                VerticalData = verticalDataCache[cacheKey];
                return;
            }

            double[] lZTopArray = GetZTop(AX, AZ);
            double bottomLevel = GetZBottom(AX, AZ + 0.00001);
            int lNZTopArray = lZTopArray.Length;

            // When no tops are found, a single layer from AZ down to the bottom level is used, so
            // SoilData is never empty.
            if (lNZTopArray == 0)
            {
                lNZTopArray = 1;
                lZTopArray = new double[lNZTopArray];
                lZTopArray[0] = AZ;
            }
            VerticalData.SoilData = new TSoilrecord[lNZTopArray];
            //this is done because the soillist is given starting at the bottom
            for (int i = 0; i < lNZTopArray; i++)
            {
                VerticalData.SoilData[i].Toplevel = lZTopArray[lNZTopArray - 1 - i];
            }
            // Stops one short of the end, because the last layer's bottom comes from bottomLevel
            // after the loop.
            for (int i1 = 0; i1 <= lNZTopArray - 2; i1++)
            {
                VerticalData.SoilData[i1].Bottomlevel = VerticalData.SoilData[i1 + 1].Toplevel;
            }
            VerticalData.SoilData[lNZTopArray - 1].Bottomlevel = bottomLevel;
            for (int i = 0; i < lNZTopArray; i++)
            {
                double lZ = 0.5 * (VerticalData.SoilData[i].Bottomlevel + VerticalData.SoilData[i].Toplevel);
                VerticalData.SoilData[i].Soilnumber = GetSoilNumber(AX, lZ);
                if (VerticalData.SoilData[i].Soilnumber < -100)
                {
                    VerticalData.SoilData[i].Soilnumber = GetSoilNumber(AX, lZ - 0.00001);
                }
                VerticalData.SoilData[i].LayerNumber = GetLayerNumber(AX, lZ);
                if (VerticalData.SoilData[i].LayerNumber < -100)
                {
                    VerticalData.SoilData[i].LayerNumber = GetLayerNumber(AX, lZ - 0.00001);
                }
            }

            verticalDataCache.Add(cacheKey, VerticalData);
        }
        public double DeterminePorePressurePiezometricLevels(double AX, double AZ)
        {
            double Result = FDetermPorePressurePiezometricLevels.Invoke(AX, AZ);
            return Result;
        }
        public double DetermineZReferencelevelCuCalculated(double AX)
        {
            double Result = FDetermZReferencelevelCuCalculatedDelegate.Invoke(AX);
            return Result;
        }
        public double DetermineCentreOfGravity(double AX, double AZBottom)
        {
            double Result = FDetermineCentreOfGravityDelegate.Invoke(AX, AZBottom);
            return Result;
        }
        public double GetZTopFromLayer(double AX, double AZ)
        {
            double Result = FGetZTopFromLayerDelegate.Invoke(AX, AZ);
            return Result;
        }
        /// <summary>
        /// Goes through the cache, so callers get the same array object that the dictionary holds.
        /// Changing its entries changes later results for that point.
        /// </summary>
        public double[] GetZTopFromLayers(double AX, double AZ)
        {
            double[] Result = GetZTop(AX, AZ);
            return Result;
        }
        /// <summary>
        /// Cached by exact point, unlike GetZTopFromLayer, which calls its delegate on every
        /// request.
        /// </summary>
        public double GetZBottomFromLayer(double AX, double AZ)
        {
            double Result = GetZBottom(AX, AZ);
            return Result;
        }
        public double GetIntersectPhreaticLine(double AX, double AZ)
        {
            double Result = FIntersectPhreaticLine.Invoke(AX, AZ);
            return Result;
        }
        public void SetSoilNumberFromPointDelegate(TSoilNumberFromPoint ASoilNumberFromPointDelegate)
        {
            FSoilNumberFromPointDelegate = ASoilNumberFromPointDelegate;
        }
        public void SetLayerNumberFromPointDelegate(TLayerNumberFromPoint ALayerNumberFromPointDelegate)
        {
            FLayerNumberFromPointDelegate = ALayerNumberFromPointDelegate;
        }
        public void SetDetermTotalstressDelegate(TDetermTotalstress ADetermTotalstress)
        {
            FDetermTotalstressDelegate = ADetermTotalstress;
        }
        public void SetDetermVerticalDataDelegate(TDetermVerticalData ADetermVerticalData)
        {
            FDetermVerticalDataDelegate = ADetermVerticalData;
        }
        public void SetDetermPorePressureDegreeOfConsolidationLayersDelegate(TDetermPorePressureDegreeOfConsolidationLayers ADetermPorePressureDegreeOfConsolidationLayers)
        {
            FDetermPorePressureDegreeOfConsolidationLayersDelegate = ADetermPorePressureDegreeOfConsolidationLayers;
        }
        public void SetDetermZReferencelevelCuCalculatedDelegate(TDetermZReferencelevelCuCalculated ADetermZReferencelevelCuCalculated)
        {
            FDetermZReferencelevelCuCalculatedDelegate = ADetermZReferencelevelCuCalculated;
        }
        public void SetDeterminePreConsolidationTotalStressDelegate(TDeterminePreConsolidationTotalStress ADeterminePreConsolidationTotalStress)
        {
            FDeterminePreConsolidationTotalStressDelegate = ADeterminePreConsolidationTotalStress;
        }
        public void SetDetermineCentreOfGravityDelegate(TDetermineCentreOfGravity ADetermineCentreOfGravity)
        {
            FDetermineCentreOfGravityDelegate = ADetermineCentreOfGravity;
        }
        public void SetGetZTopFromLayerDelegate(TGetZTopFromLayer AGetZTopFromLayer)
        {
            FGetZTopFromLayerDelegate = AGetZTopFromLayer;
        }
        public void SetGetZTopFromLayersDelegate(TGetZTopFromLayers AGetZTopFromLayers)
        {
            FGetZTopFromLayersDelegate = AGetZTopFromLayers;
        }
        public void SetGetZBottomFromLayerDelegate(TGetZBottomFromLayer AGetZBottomFromLayer)
        {
            FGetZBottomFromLayerDelegate = AGetZBottomFromLayer;
        }
        public void SetIntersectPhreaticDelegate(TIntersectPhreatic AGetIntersectHeadline)
        {
            FIntersectPhreaticLine = AGetIntersectHeadline;
        }
        public void SetDetermPorePressurePiezometricLevels(TDetermPorePressurePiezometricLevels ADetermPorePressurePiezometricLevels)
        {
            FDetermPorePressurePiezometricLevels = ADetermPorePressurePiezometricLevels;
        }

        /// <summary>
        /// Calls the delegate on the first request for a point and returns the stored value
        /// afterwards. If the delegate is null, the first request throws.
        /// </summary>
        private double GetZBottom(double ax, double az)
        {
            var tupleKey = new Tuple<double, double>(ax, az);
            if (!zBottomLayerDict.ContainsKey(tupleKey))
            {
                zBottomLayerDict.Add(tupleKey, FGetZBottomFromLayerDelegate(ax, az));
            }

            return zBottomLayerDict[tupleKey];
        }

        /// <summary>
        /// Memoises the layer-top array per exact point, in the same way as GetZBottom.
        /// </summary>
        private double[] GetZTop(double ax, double az)
        {
            var tupleKey = new Tuple<double, double>(ax, az);
            if (!zTopLayerDict.ContainsKey(tupleKey))
            {
                zTopLayerDict.Add(tupleKey, FGetZTopFromLayersDelegate(ax, az));
            }

            return zTopLayerDict[tupleKey];
        }

        /// <summary>
        /// Not-found results below -100 are cached as well. Recovery therefore depends on the
        /// callers retrying at a shifted Z, which creates a different key.
        /// </summary>
        private int GetLayerNumber(double ax, double lz)
        {
            var key = new Tuple<double, double>(ax, lz);
            if (!layerNumberDictionary.ContainsKey(key))
            {
                layerNumberDictionary.Add(key, FLayerNumberFromPointDelegate(ax, lz));
            }

            return layerNumberDictionary[key];
        }

        /// <summary>
        /// Memoises soil numbers per exact point, including not-found results, in the same way as
        /// GetLayerNumber.
        /// </summary>
        private int GetSoilNumber(double ax, double lz)
        {
            var key = new Tuple<double, double>(ax, lz);
            if (!soilNumberDictionary.ContainsKey(key))
            {
                soilNumberDictionary.Add(key, FSoilNumberFromPointDelegate(ax, lz));
            }

            return soilNumberDictionary[key];
        }
    }
}
