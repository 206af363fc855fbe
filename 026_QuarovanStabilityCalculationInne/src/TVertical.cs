/*
 * Models one vertical soil column at XCoordinate and computes stresses, water pressures, forces
 * and a centre of gravity along it. FillVerticalWithWaterData builds the waternet list from
 * FreaticLine, PLLines and WaterLines and sorts it from highest to lowest level. FillVertical then
 * loads the layers through InterfaceCalls, caches the layer and waternet counts and sets the soil
 * level, so the water data must be filled first for DetermineWaternetStress to see it. The stress
 * methods walk the layer list as ordered from index 0 at the top downward, and weigh each layer
 * dry above Freaticlevel and wet below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Stability.Calculation.Inner
{
    public class TVertical
    {
        /// <summary>
        /// Layers returned by DetermineVerticalData; the break conditions and the surface-water
        /// check assume index 0 is the topmost layer and each later one lies lower.
        /// </summary>
        private readonly List<TSoilrecord> FSoilBuild = new List<TSoilrecord>();
        private readonly List<TStabSoilData> FSoilData = new List<TStabSoilData>();
        private readonly List<TWaterLineRecord> FWaterLines = new List<TWaterLineRecord>();
        /// <summary>
        /// Indexed as [LayerNumber][AInLayer] by DetermineDegreeOfConsolidationSoilStress, as
        /// percentages: 100 or more adds no excess pressure.
        /// </summary>
        private double[][] FDegreeOfConsolidationSoil;
        private TPoints[] FFreaticLine;
        private double FFreaticlevel;
        private double FGammaWater;
        private TInterfaceCalls FInterfaceCalls;
        /// <summary>
        /// Copy of FSoilBuild.Count taken in FillVertical; the loops run to this value, not the
        /// list count, so it must be refreshed whenever the layer list changes.
        /// </summary>
        private int FNLayers;
        /// <summary>
        /// Snapshot of WaternetBuild.Count taken in FillVertical and used by
        /// DetermineWaternetStress; lines added later are not seen there.
        /// </summary>
        private int FNWaternetLines;
        private List<TWaternetRecord> FWaternetBuild = new List<TWaternetRecord>();
        private TPoints[][] FPLLines;
        private TPoints[] FPreconStressLine;
        private double FSoillevel;
        private TPoints[] FSurfaceLine;
        private double FXCoordinate;
        private double FZCoordinate;
        public TVertical()
        {
        }

        #region public properties
        public TInterfaceCalls InterfaceCalls { get { return FInterfaceCalls; } set { FInterfaceCalls = value; } }

        /// <summary> waternet lines in the dike, equal length
        /// </summary>
        public List<TWaternetRecord> WaternetBuild { get { return FWaternetBuild; } }

        public List<TWaterLineRecord> WaterLines { get { return FWaterLines; } }

        public TPoints[][] PLLines { get { return FPLLines; } set { FPLLines = value; } }
        public TPoints[] FreaticLine { get { return FFreaticLine; } set { FFreaticLine = value; } }
        public TPoints[] SurfaceLine { get { return FSurfaceLine; } set { FSurfaceLine = value; } }
        public TPoints[] PreconStressLine { get { return FPreconStressLine; } set { FPreconStressLine = value; } }


        public List<TStabSoilData> SoilData { get { return FSoilData; } }

        public double XCoordinate { get { return FXCoordinate; } set { FXCoordinate = value; } }
        public double ZCoordinate { get { return FZCoordinate; } set { FZCoordinate = value; } }

        public double GammaWater { get { return FGammaWater; } set { FGammaWater = value; } }
        public double[][] DegreeOfConsolidationSoil { get { return FDegreeOfConsolidationSoil; } set { FDegreeOfConsolidationSoil = value; } }

        public double Freaticlevel { get { return FFreaticlevel; } set { FFreaticlevel = value; } }

        public double SoilLevel { get { return FSoillevel; } set { FSoillevel = value; } }
        #endregion


        /// <summary>
        /// Returns ALayerNumber first, then the LayerNumber of each layer whose bottom lies above
        /// AZCoor, each number once, in layer-list order. Example: ALayerNumber 3 and such layers
        /// numbered 1, 3 and 2 give [3, 1, 2]. The result always holds at least ALayerNumber.
        /// </summary>
        public int[] DetermineSoilsAbove(double AZCoor, int ALayerNumber)
        {
            int[] sterne;
            int nster,ii,j;

            nster = 0;
            nster++;
            sterne = new int[nster];
            sterne[nster - 1] = ALayerNumber;
            for (ii = 0; ii < FSoilBuild.Count; ii++)
            {
                if (FSoilBuild[ii].Bottomlevel > AZCoor)
                {
                    bool bol = false;
                    for (j = 0; j < nster; j++)
                    {
                        if (sterne[j] == FSoilBuild[ii].LayerNumber)
                        {
                            bol = true;
                            break;
                        }
                    }
                    if (bol == false)
                    {
                        nster++;
                        Array.Resize(ref sterne, nster);
                        sterne[nster - 1] = FSoilBuild[ii].LayerNumber;
                    }

                }

            }
            return sterne;
        }
        public void SetlengthWaternetBuild(int ADimension) { }

        /// <summary>
        /// Needs InterfaceCalls and SurfaceLine set first; because the waternet count is cached
        /// here, FillVerticalWithWaterData has to run before this call.
        /// </summary>
        public void FillVertical()
        {
            TVerticalData LVertical;
            LVertical = new TVerticalData();
            FInterfaceCalls.DetermineVerticalData(FXCoordinate, FZCoordinate, ref LVertical);

            FNWaternetLines = FWaternetBuild.Count;

            FSoilBuild.Clear();
            FSoilBuild.AddRange(LVertical.SoilData);
            FNLayers = FSoilBuild.Count;
            FSoillevel = MStabDatafunctions.ZTopAtSurface(FXCoordinate, FSurfaceLine);
            LVertical.SoilData = null;
        }

        /// <summary>
        /// Exchange sort into descending LineLevel, so index 0 is the highest line and the last
        /// entry the lowest, the order DetermineWaternetStress relies on.
        /// </summary>
        public void sortWaternetBuild()
        {
           for(int i=0;i<FWaternetBuild.Count;i++)
              for (int j = i; j < FWaternetBuild.Count; j++)
                 if (WaternetBuild[i].LineLevel < WaternetBuild[j].LineLevel)
                       Swapwaternetbuild(WaternetBuild, i,j);
        }

        /// <summary>
        /// Effective stress is total stress minus the water pressure from the waternet and the
        /// excess pressure from unconsolidated layers. DetermineLayerNumber returns -1 when AZ is
        /// in no layer, and the consolidation term is then 0.
        /// </summary>
        public double DetermineEffectiveStress(double Az)
        {
            int layerNumber;
            layerNumber = DetermineLayerNumber(Az);
            return DetermineTotalstress(Az) - ( DetermineWaternetStress(Az) +
                DetermineDegreeOfConsolidationSoilStress(Az, layerNumber));
        }

        /// <summary>
        /// Unlike DetermineEffectiveStress, no surface water and no consolidation term enter here.
        /// </summary>
        public double DeterminePreLoadEffectiveStress(double AZbot, double AZTop)
        {
            return DeterminePreLoadStress(AZbot, AZTop) - DetermineWaternetStress(AZbot);
        }

        /// <summary>
        /// Sums the weight of each layer whose top is above AZ, cut at AZ, then adds water standing
        /// on the surface. Example: one layer from 0 to -2, GamDry 16, GamWet 18, Freaticlevel -1,
        /// AZ -1.5 gives 0.5·18 + 1·16 = 25. With no layers the result is 0 and no surface water is
        /// added.
        /// </summary>
        public double DetermineTotalstress(double AZ)
        {
            double returnValue;
            int i = 0;
            double zTop;
            double zBot;
            double stress = 0;

            if (FNLayers > 0)
            {
                for (; i < FNLayers; i++)
                {
                    if (FSoilBuild[i].Toplevel > AZ)
                    {
                        zTop = FSoilBuild[i].Toplevel;
                        zBot = FSoilBuild[i].Bottomlevel;
                        int indexSoil = FSoilBuild[i].Soilnumber;
                        if (zBot < AZ)
                        {
                            zBot = AZ;
                            if (zBot > zTop) zBot = zTop;
                        }
                        double weightSoilLayer = DetermineWeightFromlayer(zTop, zBot, indexSoil);
                        stress += weightSoilLayer;
                    }
                }
                //determine pore pressure on surface that needs to be added
                stress += DeterminePoreOnSurface();
            }
            returnValue = stress;
            return returnValue;
        }
        /// <summary>
        /// Weight of soil inside the window from AZBot up to AZTop; a layer wholly above AZTop
        /// collapses to zero thickness because zBot is clamped to the lowered zTop.
        /// </summary>
        public double DeterminePreLoadStress(double AZBot, double AZTop)
        {
            double returnValue;
            int i = 0;
            double zTop;
            double zBot;
            double stress = 0;

            if (FNLayers > 0)
            {
                for (; i < FNLayers; i++)
                {
                    if (FSoilBuild[i].Toplevel > AZBot)
                    {
                        zTop = FSoilBuild[i].Toplevel;
                        zTop = Math.Min(zTop, AZTop);
                        zBot = FSoilBuild[i].Bottomlevel;
                        int indexSoil = FSoilBuild[i].Soilnumber;
                        if (zBot < AZBot) zBot = AZBot;
                        if (zBot > zTop) zBot = zTop;
                        double weightSoilLayer = DetermineWeightFromlayer(zTop, zBot, indexSoil);
                        stress += weightSoilLayer;
                    }
                }

            }
            returnValue = stress;
            return returnValue;

        }

        /// <summary>
        /// Integrates effective vertical stress times 1 − sin φ over the soil above AY, from the
        /// deepest layer upward, using the mean of the stresses at each part's top and bottom.
        /// Example: a 2 m part with stresses 10 and 30 and φ = 30° adds 0.5·40·2·0.5 = 20. The
        /// result is 0 with no layers or when the deepest layer ends above AY.
        /// </summary>
        public double DetermineEffectivePassiveForce(double AY, double AK0)
        {
            double returnValue = 0;

            if (FNLayers > 0)
            {
                bool stop = true;
                for (int ii = FNLayers - 1; ii >= 0; ii--)
                {
                    double zTop = FSoilBuild[ii].Toplevel;
                    double zBot = FSoilBuild[ii].Bottomlevel;
                    // A layer whose bottom is at or below AY is clipped to AY, so only the part
                    // above AY is added.
                    stop = zBot <= AY;
                    if (stop)
                    {
                        zBot = AY;
                        // A layer wholly below AY gets zero thickness here and is skipped by the
                        // tolerance test below.
                        if (zBot > zTop) zBot = zTop;
                    }
                    if (Math.Abs(zTop - zBot) > 0.0001)
                    {
                        // This effective stress leaves out the consolidation term that
                        // DetermineEffectiveStress subtracts.
                        double stress1 = DetermineTotalstress(zTop) - DetermineWaternetStress(zTop);
                        double stress2 = DetermineTotalstress(zBot) - DetermineWaternetStress(zBot);
                        returnValue += 0.5 * (stress1 + stress2) * Math.Abs(zTop - zBot) *
                             (1 - Math.Sin(SoilData[FSoilBuild[ii].Soilnumber].Phi * Math.PI  / 180));
                    }
                }
                if (FSoilBuild[FNLayers - 1].Bottomlevel <= AY) return returnValue;
            }
            return 0;
        }
        //if there is a waternetline below then return true 
        //(LLastZCoor is the level of the last waternetline)
        public bool NextWaterLineIsFound(double LLastZCoor, ref double LZ, ref double LZHead)
        {
            // When Freaticlevel is above LLastZCoor, LZ and LZHead become the lowest waternet line
            // above LLastZCoor and its Raiselevel, or Freaticlevel for both if no line lies
            // between, and the result is true. Example: LLastZCoor -5 with lines at 1, -2 and -4
            // gives LZ -4. Otherwise both ref values stay unchanged.
            bool returnValue;
            bool bol = false;

            if (FFreaticlevel > LLastZCoor)
            {
                LZ = FFreaticlevel;
                LZHead = FFreaticlevel;
                bol = true;
                for (int i = 0; i < FWaternetBuild.Count; i++)
                {
                    if (WaternetBuild[i].LineLevel > LLastZCoor && WaternetBuild[i].LineLevel < LZ)
                    {
                        LZ = WaternetBuild[i].LineLevel;
                        LZHead = WaternetBuild[i].Raiselevel;
                    }
                }
            }
            returnValue = bol;
            return returnValue;
        }

        /// <summary>
        /// Zero above Freaticlevel; with no waternet lines the pressure is hydrostatic from
        /// Freaticlevel, e.g. level 1, AZ -2 and GammaWater 10 give 30.
        /// </summary>
        public double DetermineWaternetStress(double AZ)
        {
            double returnValue;
            int i;
            double z1, z2, h1, h2;

            z1 = FFreaticlevel;
            h1 = FFreaticlevel;
            z2 = FFreaticlevel;
            h2 = FFreaticlevel;

            if (AZ > FFreaticlevel)
            {
                returnValue = 0;
            }
            else if (FNWaternetLines > 0)
            {

                // At or below the lowest line the head of that line applies directly, without the
                // clamp at zero used in the other branch.
                if (AZ <= WaternetBuild[FNWaternetLines - 1].LineLevel)
                {
                    returnValue = (WaternetBuild[FNWaternetLines - 1].Raiselevel - AZ) * FGammaWater;
                }
                else
                {
                    // Walking down the sorted list, z1/h1 end at the lowest line above AZ and
                    // z2/h2 at the first line at or below it; lines at 2 and -3 with AZ 0 give z1
                    // = 2, z2 = -3. With no line above AZ, Freaticlevel stays the upper point.
                    for (i = 0; i < FNWaternetLines; i++)
                    {
                        if (AZ < WaternetBuild[i].LineLevel)
                        {
                            z1 = WaternetBuild[i].LineLevel;
                            h1 = WaternetBuild[i].Raiselevel;
                        }
                        if (AZ >= WaternetBuild[i].LineLevel)
                        {
                            z2 = WaternetBuild[i].LineLevel;
                            h2 = WaternetBuild[i].Raiselevel;
                            break;
                        }
                    }
                    // The head found between the two lines becomes a pressure, clamped so it never
                    // goes below zero.
                    returnValue = Math.Max(0, MStabDatafunctions.LinInpolY(z1, h1, z2, h2, AZ) - AZ) * FGammaWater;
                }

            }
            else
            {
                returnValue = (FFreaticlevel - AZ) * FGammaWater;
            }

            return returnValue;
        }
        public int DetermineLayerNumber(double AZ)
        {
            int returnValue = GetLayerNumberFomPoint(AZ);
            return returnValue;
        }

        /// <summary>
        /// Unlike GetLayerNumberFomPoint this loop does not stop at the first match, so on a shared
        /// boundary the lower layer's bounds are returned; the ref values stay unchanged when AZ is
        /// in no layer.
        /// </summary>
        public void DetermineTopAndBottomFromLayer(double AZ, ref double AZTop, ref double AZBottom)
        {
            for (int i = 0; i < FNLayers; i++)
            {
                if (FSoilBuild[i].Toplevel >= AZ && FSoilBuild[i].Bottomlevel <= AZ)
                {
                    AZTop = FSoilBuild[i].Toplevel;
                    AZBottom = FSoilBuild[i].Bottomlevel;
                }
            }
        }
        /// <summary>
        /// Water standing on the top layer: Freaticlevel 1.5 over a top of 1 with GammaWater 10
        /// gives 5.
        /// </summary>
        public double DeterminePoreOnSurface()
        {
            double returnValue = 0;
            if (FNLayers > 0 && FFreaticlevel > FSoilBuild[0].Toplevel)
                returnValue = (FFreaticlevel - FSoilBuild[0].Toplevel) * FGammaWater;

            return returnValue;
        }

        /// <summary>
        /// For each layer above AZ, adds (1 − degree/100) times its effective weight down to AZ.
        /// Example: degree 60 over an effective weight of 20 adds 8.
        /// </summary>
        public double DetermineDegreeOfConsolidationSoilStress(double AZ, int AInLayer)
        {
            double returnValue;
            int i, layerNumber, index;
            double zTop, zBot, doc, weightSoilLayer;
            double consolStress = 0;
            index = AInLayer;

            // No excess pressure is added when AInLayer is -1 (no layer at AZ).
            if (index >= 0)
            {
                i = 0;
                if (FNLayers > 0)
                {
                    for (; i < FNLayers; i++)
                    { 
                        // The break relies on top-down order: once a top is at or below AZ, no
                        // later layer lies above AZ.
                        if (FSoilBuild[i].Toplevel <= AZ) break;
                        layerNumber = FSoilBuild[i].LayerNumber;
                        doc = DegreeOfConsolidationSoil[layerNumber][index];
                        if (doc < 100)
                        {
                            int indexSoil = FSoilBuild[i].Soilnumber;
                            zTop = FSoilBuild[i].Toplevel;
                            zBot = FSoilBuild[i].Bottomlevel;
                            if (zBot < AZ) zBot = AZ;
                            weightSoilLayer = DetermineEffectiveWeightFromlayer(zTop, zBot, indexSoil);
                            consolStress += (1 - doc / 100) * weightSoilLayer;
                        }
                    }
                }
            }
            returnValue = consolStress;
            return returnValue;
        }
        /// <summary>
        /// Water column from the lower of soil level and Freaticlevel down to Az, scaled by
        /// AVertEarthquakeFactor, plus the unconsolidated share of AQuakeStress. Example: soil
        /// level 0, Freaticlevel -1, Az -3, GammaWater 10, factor 0.1, AQuakeStress 5,
        /// ADOCEarthquake 60 give 2 + 2 = 4.
        /// </summary>
        public double DeterminePoreFromVertQuake(double Az, double AQuakeStress, double ADOCEarthquake,
               double AVertEarthquakeFactor)
        {
            double returnValue;
            double zlevel = 0;
            returnValue = 0;
            zlevel = Math.Min(FSoillevel, FFreaticlevel);
            if (zlevel > Az)
                returnValue = (zlevel - Az) * FGammaWater * AVertEarthquakeFactor;

            returnValue += AQuakeStress * (1 - ADOCEarthquake / 100);
            return returnValue;
        }

        /// <summary>
        /// Weight-averaged level of the soil above AZ: the summed moments from
        /// DetermineMomentFromlayer over the summed weights. Example: one dry layer from 0 to -2
        /// with GamDry 16 and AZ -2 gives -32 / 32 = -1. Returns 0 when nothing weighs above AZ.
        /// </summary>
        public double DeterminCentreOfGravity(double AZ)
        {
            double retValue;
            int i = 0;
            int indexSoil;
            double zTop;
            double zBot;
            double weightSoilLayer;

            double totalWeight = 0;
            double totalMoment = 0;
            retValue = 0;

            if (FNLayers > 0)
            {
                for (; i < FNLayers; i++)
                { if (FSoilBuild[i].Toplevel <= AZ) break;
                    zTop = FSoilBuild[i].Toplevel;
                    zBot = FSoilBuild[i].Bottomlevel;
                    indexSoil = FSoilBuild[i].Soilnumber;
 
                    if (zBot < AZ) zBot = AZ;

                    double momentSoilLayer = DetermineMomentFromlayer(zTop, zBot, indexSoil);
                    totalMoment += momentSoilLayer;

                     weightSoilLayer = DetermineWeightFromlayer(zTop, zBot, indexSoil);
                     totalWeight += weightSoilLayer; 
                }
            }
            if (totalWeight > 0)
                retValue = totalMoment / totalWeight;

            return retValue;
        }

        /// <summary>
        /// Sets Freaticlevel from FreaticLine when present, then adds a waternet record for each
        /// crossing of a waterline whose x-range covers XCoordinate, paired with its PL line's
        /// level at that x.
        /// </summary>
        public void FillVerticalWithWaterData()
        {
            bool toplevelwaternetLineFound = false;
            double x = 0;
            int NoLines = 0;
            int k = 0;
            double[] ss = new double[0];
            double z = 0;

            x = FXCoordinate;

            if (FFreaticLine != null)
               Freaticlevel = MStabDatafunctions.ZTopAtSurface(x, FFreaticLine);

            for (int i = 0; i < FWaterLines.Count; i++)
            {
                if (x >= WaterLines[i].MinX && x <= WaterLines[i].MaxX && WaterLines[i].PLLineNumber >= 0)
                {
                    NoLines = 0;
                    z = MStabDatafunctions.FindIntersectionsWithPLLine(x, PLLines[WaterLines[i].PLLineNumber]);
                    MStabDatafunctions.FindIntersectionsWithWateline(x, WaterLines[i].Waterline, ref NoLines, ref ss);

                    // A crossing and PL level both within 0.011 of Freaticlevel count as the
                    // freatic line itself, so no separate freatic record is added afterwards.
                    for (k = 0; k < NoLines; k++)
                    {
                        //test if this is the non line
                        if ((Math.Abs(ss[k] - Freaticlevel) < 0.011) && (Math.Abs(z - Freaticlevel) < 0.011))
                        {
                            toplevelwaternetLineFound = true;
                        }
                        WaternetBuild.Add(new TWaternetRecord(ss[k], z));

                    }
                }
            }
            // Without such a match, Freaticlevel is added as a line with head equal to its level,
            // so the waternet always holds an entry at that level.
            if (!toplevelwaternetLineFound) WaternetBuild.Add(new TWaternetRecord(Freaticlevel, Freaticlevel));

            sortWaternetBuild();

        }



        private void Swapwaternetbuild(List<TWaternetRecord> list, int index1, int index2)
        {
            TWaternetRecord f = list[index1];
            list[index1] = list[index2];
            list[index2] = f;
        }

        /// <summary>
        /// Weight per unit area with the part above Freaticlevel at GamDry and below at GamWet.
        /// Example: top 0, bottom -2, Freaticlevel -1, GamDry 16, GamWet 18 gives 18 + 16 = 34.
        /// </summary>
        private double DetermineWeightFromlayer(double ATop, double ABottom, int ASoilNumber)
        {
            double retValue;


            if (FFreaticlevel <= ABottom)
            {
                retValue = (ATop - ABottom) * SoilData[ASoilNumber].GamDry;
            }
            else if (FFreaticlevel >= ATop)
            {
                retValue = (ATop - ABottom) * SoilData[ASoilNumber].GamWet;
            }
            else
            {
                retValue = (FFreaticlevel - ABottom) * SoilData[ASoilNumber].GamWet;
                retValue += (ATop - FFreaticlevel) * SoilData[ASoilNumber].GamDry;
            }

            return retValue;
        }
        /// <summary>
        /// Same split, but the submerged part counts GamWet − GammaWater; GamWet 18 and GammaWater
        /// 10 give 8 per metre.
        /// </summary>
        private double DetermineEffectiveWeightFromlayer(double ATop, double ABottom, int ASoilNumber)
        {
            double retValue;


            if (FFreaticlevel <= ABottom)
            {
                retValue = (ATop - ABottom) * SoilData[ASoilNumber].GamDry;
            }
            else if (FFreaticlevel >= ATop)
            {
                retValue = (ATop - ABottom) * (SoilData[ASoilNumber].GamWet - FGammaWater);
            }
            else
            {
                retValue = (FFreaticlevel - ABottom) * (SoilData[ASoilNumber].GamWet - FGammaWater);
                retValue += (ATop - FFreaticlevel) * SoilData[ASoilNumber].GamDry;
            }

            return retValue;
        }

        /// <summary>
        /// First moment about z = 0 of the same weights, each part taken at its mid-level.
        /// </summary>
        private double DetermineMomentFromlayer(double ATop, double ABottom, int ASoilNumber)
        {
            double retValue, width;


            if (FFreaticlevel <= ABottom)
            {
                width = ATop - ABottom;
                retValue = (ATop - 0.5 * width) * width * SoilData[ASoilNumber].GamDry;
            }
            else if (FFreaticlevel >= ATop)
            {
                width = ATop - ABottom;
                retValue = (ATop - 0.5 * width) * width * SoilData[ASoilNumber].GamWet;
            }
            else
            {
                width = ATop - FFreaticlevel;
                retValue = (ATop - 0.5 * width) * width * SoilData[ASoilNumber].GamDry;
                width = FFreaticlevel - ABottom;
                retValue += (FFreaticlevel - 0.5 * width) * width * SoilData[ASoilNumber].GamWet;
            }

            return retValue;
        }
        /// <summary>
        /// Returns the LayerNumber, not the list index, of the first layer containing AZ with both
        /// bounds inclusive, so on a boundary the upper layer wins; -1 when no layer contains AZ.
        /// </summary>
        private int GetLayerNumberFomPoint(double AZ)
        {
            int retValue = -1;
            for (int i = 0; i < FNLayers; i++)
            {
                if (FSoilBuild[i].Toplevel >= AZ && FSoilBuild[i].Bottomlevel <= AZ)
                {
                    retValue = FSoilBuild[i].LayerNumber;
                    break;
                }
            }

            return retValue;
        }
    }
}
