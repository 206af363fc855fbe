using System;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// The data a waternet creator reads for one location: profile, surface line, water levels,
    /// phreatic line offsets, leakage lengths and heads.
    /// </summary>
    public class Location : IDisposable
    {
        public virtual SoilProfile1D SoilProfile1D { get; set; }
        public virtual SoilProfile2D SoilProfile2D { get; set; }
        public virtual SurfaceLine2 Surfaceline { get; set; }
        /// <summary>
        /// A new location is inwards unless set otherwise.
        /// </summary>
        public virtual bool Inwards { get; set; } = true;

        public WaternetCreationMode WaternetCreationMode { get; set; }
        public PlLineCreationMethod PlLineCreationMethod { get; set; }
        public DikeSoilScenario DikeSoilScenario { get; set; }
        public PiezometricHeads PiezometricHeads { get; set; }
        public PhreaticAdaptionType NWOPhreaticAdaption { get; set; }
        public bool AdjustPl3And4ForUplift { get; set; }

        /// <summary>
        /// NaN marks a level that is not given. Every comparison with NaN is false, so test these
        /// levels with double.IsNaN.
        /// </summary>
        public double WaterLevelRiver { get; set; } = double.NaN;
        public double WaterLevelRiverAverage { get; set; } = double.NaN;
        public double WaterLevelPolder { get; set; } = double.NaN;

        public bool DrainageConstructionPresent { get; set; }
        /// <summary>
        /// These coordinates stay 0 when no drainage construction is present.
        /// </summary>
        public double XCoordMiddleDrainageConstruction { get; set; }
        public double ZCoordMiddleDrainageConstruction { get; set; }

        public double MinimumLevelPhreaticLineAtDikeTopPolder { get; set; }
        public double MinimumLevelPhreaticLineAtDikeTopRiver { get; set; }
        /// <summary>
        /// This is true by default. The offsets below start at 0 whether or not it is set.
        /// </summary>
        public bool UseDefaultOffsets { get; set; } = true;
        public double PlLineOffsetBelowDikeToeAtPolder { get; set; }
        public double PlLineOffsetBelowDikeTopAtPolder { get; set; }
        public double PlLineOffsetBelowDikeTopAtRiver { get; set; }
        public double PlLineOffsetBelowPointBRingtoetsWti2017 { get; set; }
        public double PlLineOffsetBelowShoulderBaseInside { get; set; }
        public double SlopeDampingPiezometricHeightPolderSide { get; set; }

        public double LeakageLengthInwardsPl3 { get; set; }
        public double LeakageLengthOutwardsPl3 { get; set; }
        public double LeakageLengthInwardsPl4 { get; set; }
        public double LeakageLengthOutwardsPl4 { get; set; }
        public double HeadInPLLine2Inwards { get; set; }
        public double HeadInPLLine2Outwards { get; set; }
        public double PenetrationLength { get; set; }

        /// <summary>
        /// This is empty, and virtual so that derived types can release what they hold.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
