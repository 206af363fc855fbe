namespace Quarovan.Stability.Calculation.Inner
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Fills the soil, water, load and strength data of slices whose geometry the slice division
    /// made. Each slice gets a TVertical at its middle; stresses are taken at the middle of its
    /// base: total stress from the soil column (plus free water on the surface and uniform loads),
    /// pore pressure from the phreatic line and waternet, strength from the soil at the base.
    /// </summary>
    public class TSliceFill
    {
        /// <summary>
        /// Phreatic level used when there is no phreatic line: far below any geometry, so the soil
        /// is dry and there is no pore pressure.
        /// </summary>
        private const double CNoFreaticLevel = -1.0E6;

        public TStabSoilData[] SoilData { get; set; }
        public TPoints[] FreaticLine { get; set; }
        public TPoints[] SurfaceLine { get; set; }
        public TPoints[][] PLLines { get; set; }
        public TWaterLineRecord[] WaterLines { get; set; }
        public double GammaWater { get; set; }
        public TMatStrengthTypeSet DefaultStrength { get; set; }
        public TProbCalculationType ProbabilisticCalculationType { get; set; }
        public bool IsUpliftCalculation { get; set; }
        public bool IsProbabilisticCalculation { get; set; }
        public bool IsAlternativeStrengthUsed { get; set; }
        public bool IsMSeepNetUsed { get; set; }
        public string MSeepfilename { get; set; }
        public TEarthquakeData EarthquakeData { get; set; }
        public TUniformLoad[] UniformLoad { get; set; }
        public TLineLoad[] LineLoad { get; set; }
        public bool IsGlobalMesurement { get; set; }
        public int LeftNumber { get; set; }
        public int RightNumber { get; set; }
        public double[] DegreeOfConsolidationLoads { get; set; }
        public double[][] DegreeOfConsolidationSoil { get; set; }
        public TStressTable[] StressTable { get; set; }
        public TInterfaceCalls InterfaceCalls { get; set; }
        public TStabilitySideSet StabilitySide { get; set; }

        /// <summary>
        /// Fills the first ANSlices slices in place.
        /// </summary>
        public void FillSlices(int ANSlices, ref Tslice[] ASlices)
        {
            for (int i = 0; i < ANSlices && i < ASlices.Length; i++)
            {
                FillSlice(ASlices[i]);
            }
        }

        private void FillSlice(Tslice ASlice)
        {
            double zBottom = ASlice.ZBottomMid;
            // The soil at the base is looked up first: a base without soil raises EDSoilError.
            ASlice.SoilNumber = InterfaceCalls.DetermineSoilNumberFromPoint(ASlice.XMid, zBottom);
            TVertical vertical = new TVertical();
            vertical.InterfaceCalls = InterfaceCalls;
            vertical.SurfaceLine = SurfaceLine;
            vertical.FreaticLine = FreaticLine;
            vertical.PLLines = PLLines;
            vertical.GammaWater = GammaWater;
            vertical.DegreeOfConsolidationSoil = DegreeOfConsolidationSoil;
            vertical.XCoordinate = ASlice.XMid;
            vertical.ZCoordinate = zBottom;
            vertical.SoilData.AddRange(SoilData);
            if (WaterLines != null)
            {
                vertical.WaterLines.AddRange(WaterLines);
            }
            vertical.Freaticlevel = CNoFreaticLevel;
            vertical.FillVerticalWithWaterData();
            vertical.FillVertical();

            double poreOnSurface = vertical.DeterminePoreOnSurface();
            double soilStress = vertical.DetermineTotalstress(zBottom) - poreOnSurface;
            double loadStress = 0.0;
            ASlice.UniformLoad.Clear();
            if (UniformLoad != null)
            {
                foreach (TUniformLoad load in UniformLoad)
                {
                    if (load.SurfaceLine == null)
                    {
                        load.SurfaceLine = SurfaceLine;
                    }
                    loadStress += load.GetStressAtPosition(ASlice.XMid, zBottom);
                    ASlice.UniformLoad.Add(load);
                }
            }
            ASlice.LineLoad.Clear();
            if (LineLoad != null)
            {
                ASlice.LineLoad.AddRange(LineLoad);
            }

            double pore = vertical.DetermineWaternetStress(zBottom);
            ASlice.Vertical = vertical;
            ASlice.InterfaceCalls = InterfaceCalls;
            ASlice.ZFrea = vertical.Freaticlevel;
            ASlice.PoreOnSurface = poreOnSurface;
            // Free water on the top: a vertical force downwards (negative) and the horizontal part
            // of the pressure normal to a sloping top.
            ASlice.VPoreOnSurface = -poreOnSurface * ASlice.Width;
            ASlice.HPoreOnSurface = poreOnSurface * ASlice.Width * Math.Tan(ASlice.TopAngle);
            ASlice.Weight = soilStress * ASlice.Width;
            ASlice.TotUniformLoadStress = loadStress;
            ASlice.LoadStress = loadStress;
            ASlice.TotalStress = soilStress + poreOnSurface + loadStress;
            ASlice.HydrostaticPore = pore;
            ASlice.TotalPore = pore;
            ASlice.EffectiveStress = ASlice.TotalStress - ASlice.TotalPore;
            ASlice.Zwaartepunt = vertical.DeterminCentreOfGravity(zBottom);
            ASlice.SigmaSoilQuake = EarthquakeData.VerticalQuakeFactor * soilStress;
            ASlice.SigmaWaterQuake = EarthquakeData.VerticalQuakeFactor * poreOnSurface;
            ASlice.HorizontalQuakeforce = EarthquakeData.HorizontalQuakeFactor * ASlice.Weight;

            ASlice.InLayer = vertical.DetermineLayerNumber(zBottom);
            FillStrength(ASlice, vertical, SoilData[ASlice.SoilNumber]);
        }

        /// <summary>
        /// c, phi and dilatancy at the base. Undrained types give c = Cu and phi = 0; a stress
        /// table gives the secant phi of its shear stress at the effective stress.
        /// </summary>
        private void FillStrength(Tslice ASlice, TVertical AVertical, TStabSoilData ASoil)
        {
            TMatStrengthTypeSet strength = ASoil.MaterialStrength == TMatStrengthTypeSet.Default ? DefaultStrength : ASoil.MaterialStrength;
            ASlice.StrengthType = strength;
            ASlice.CohBottom = ASoil.Cohesion;
            ASlice.PhiBottom = ASoil.Phi;
            ASlice.Dilatancy = ASoil.Dilatancy;
            double zBottom = ASlice.ZBottomMid;
            double zTop = zBottom;
            double zBottomLayer = zBottom;
            AVertical.DetermineTopAndBottomFromLayer(zBottom, ref zTop, ref zBottomLayer);
            double cu = double.NaN;
            switch (strength)
            {
                case TMatStrengthTypeSet.mstMeasuredCu:
                    double thickness = zTop - zBottomLayer;
                    cu = thickness > 0.0
                        ? ASoil.CuTop + (ASoil.CuBottom - ASoil.CuTop) * (zTop - zBottom) / thickness
                        : ASoil.CuTop;
                    break;
                case TMatStrengthTypeSet.mstGradientCu:
                    cu = ASoil.CuTop + ASoil.CuGradient * (zTop - zBottom);
                    break;
                case TMatStrengthTypeSet.mstCalculatedCu:
                    cu = ASoil.RatioCuPc * Math.Max(0.0, ASlice.EffectiveStress + ASoil.POP);
                    break;
                case TMatStrengthTypeSet.mstStressTab:
                case TMatStrengthTypeSet.mstPseudoStressTab:
                    if (ASoil.StressTable != null && ASlice.EffectiveStress > 0.0)
                    {
                        double tau = ASoil.StressTable.GetTauFromStress(ASlice.EffectiveStress);
                        ASlice.CohBottom = 0.0;
                        ASlice.PhiBottom = Math.Atan(tau / ASlice.EffectiveStress) / MStabConstants.DEG;
                        ASlice.Dilatancy = ASlice.PhiBottom;
                    }
                    break;
            }
            if (!double.IsNaN(cu))
            {
                ASlice.Cu = cu;
                ASlice.CohBottom = cu;
                ASlice.PhiBottom = 0.0;
                ASlice.Dilatancy = 0.0;
            }
        }
    }
}
