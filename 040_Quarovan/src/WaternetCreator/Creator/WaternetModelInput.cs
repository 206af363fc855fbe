using Quarovan.Geo.Common.Geometry;
using Quarovan.Geo.Common.Standard;

using System.Collections.Generic;

namespace Quarovan.WaternetCreator.Creator
{
    /// <summary>
    /// All input that is needed to create a WAterNET
    /// </summary>
    public class WaternetModelInput
    {
        /// <summary>
        /// Drives DrainageConstructionPresent, which reads this field in its setter.
        /// </summary>
        private DikeSoilScenario dikeSoilScenario;

        private bool drainageConstructionPresent;

        /// <summary>
        /// This is the backing store for the polder level, the PL2 heads and the PL3/PL4 leakage
        /// lengths. Those properties have no fields of their own and read and write this instance
        /// directly.
        /// </summary>
        private readonly PiezometricHeads piezometricHeads = new PiezometricHeads();

        /// <summary>
        /// Soil Profile where the Waternet is calculated on
        /// </summary>
        public virtual SoilProfile2D SoilProfile2D { get; set; }

        /// <summary>
        /// The surfaceline where the Waternet is calculated on
        /// </summary>
        public virtual SurfaceLine2 Surfaceline { get; set; }

        /// <summary>
        /// The soils that are available to set on the layers.
        /// </summary>
        public IList<Soil> Soils { get; } = new List<Soil>();

        /// <summary>
        /// Identifier for the scenario & DikeType
        /// </summary>
        public DikeSoilScenario DikeSoilScenario
        {
            get => dikeSoilScenario;
            set
            {
                dikeSoilScenario = value;

                // Choosing a sand-only scenario clears any drainage flag set earlier. Switching
                // back to another scenario does not restore it, so the flag must be set again.
                if (dikeSoilScenario == DikeSoilScenario.HomogenousSand || dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
                {
                    DrainageConstructionPresent = false;
                }
            }
        }

        /// <summary>
        /// The scenario for which the waternet is created.
        /// </summary>
        public WaternetScenario WaternetScenario { get; set; }

        /// <summary>
        /// Waterlevel in the polder at the point where the Waternet is determined
        /// </summary>
        public double WaterLevelPolder
        {
            // The polder water level is stored as the PL1 head.
            get => piezometricHeads.HeadPl1;
            set => piezometricHeads.HeadPl1 = value;
        }

        /// <summary>
        /// Waterlevel in the river at the point where the Waternet is determined
        /// </summary>
        public double WaterLevelRiver { get; set; } = double.NaN;

        /// <summary>
        /// Average waterlevel in the river at the point where the Waternet is determined
        /// </summary>
        public double WaterLevelRiverAverage { get; set; } = double.NaN;

        /// <summary>
        /// Low waterlevel in the river at the point where the Waternet is determined
        /// </summary>
        public double WaterLevelRiverLow { get; set; } = double.NaN;

        /// <summary>
        /// Whether or not the drainage construction is present in the model.
        /// </summary>
        public bool DrainageConstructionPresent
        {
            get => drainageConstructionPresent;
            set
            {
                // A requested true is stored as false while the scenario is HomogenousSand or
                // ClayDikeOnSand. Set DikeSoilScenario before this flag, or a true value can be
                // lost.
                bool present = dikeSoilScenario != DikeSoilScenario.HomogenousSand && dikeSoilScenario != DikeSoilScenario.ClayDikeOnSand && value;

                drainageConstructionPresent = present;
            }
        }

        /// <summary>
        /// X-coordinate of the middle of the Drainage Construction
        /// </summary>
        public double XCoordMiddleDrainageConstruction { get; set; } = double.NaN;

        /// <summary>
        /// Z-coordinate of the middle of the Drainage Construction
        /// </summary>
        public double ZCoordMiddleDrainageConstruction { get; set; } = double.NaN;

        /// <summary>
        /// Real leakage length (outwards) of the Pl3 line
        /// </summary>
        public double LeakageLengthOutwardsPl3
        {
            get => piezometricHeads.LeakageLengthOutwardsPl3;
            set => piezometricHeads.LeakageLengthOutwardsPl3 = value;
        }

        /// <summary>
        /// Real leakage length (inwards) of the Pl3 line
        /// </summary>
        public double LeakageLengthInwardsPl3
        {
            get => piezometricHeads.LeakageLengthInwardsPl3;
            set => piezometricHeads.LeakageLengthInwardsPl3 = value;
        }

        /// <summary>
        /// Real leakage length (outwards) of the Pl4 line
        /// </summary>
        public double LeakageLengthOutwardsPl4
        {
            get => piezometricHeads.LeakageLengthOutwardsPl4;
            set => piezometricHeads.LeakageLengthOutwardsPl4 = value;
        }

        /// <summary>
        /// Real leakage length (inwards) of the Pl4 line
        /// </summary>
        public double LeakageLengthInwardsPl4
        {
            get => piezometricHeads.LeakageLengthInwardsPl4;
            set => piezometricHeads.LeakageLengthInwardsPl4 = value;
        }

        /// <summary>
        /// Headlevel in PL2 line (outwards)
        /// </summary>
        public double HeadInPlLine2Outwards
        {
            get => piezometricHeads.HeadPl2;
            set => piezometricHeads.HeadPl2 = value;
        }

        /// <summary>
        /// Headlevel in PL2 line (outwards) corrected for river level that may be lower than Pl2.
        /// </summary>
        public double CorrectedHeadInPlLine2Outwards
        {
            get
            {
                // WaterLevelRiverAverage takes precedence over WaterLevelRiver, and NaN counts as
                // not given. The head is only lowered, never raised. For example, an average of
                // 2.0 with a head of 2.5 gives 2.0, and an average of 3.0 with a head of 2.5 gives
                // 2.5.
                if (!double.IsNaN(WaterLevelRiverAverage))
                {
                    // Math.Min returns NaN when either argument is NaN, so an unset head still
                    // yields NaN here.
                    return System.Math.Min(WaterLevelRiverAverage, HeadInPlLine2Outwards);
                }
                else if (!double.IsNaN(WaterLevelRiver))
                {
                    return System.Math.Min(WaterLevelRiver, HeadInPlLine2Outwards);
                }

                // With no river level given, the uncorrected head is returned unchanged.
                return HeadInPlLine2Outwards;
            }
        }

        /// <summary>
        /// X-actual of the middle of the Drainage Construction
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Y-actual of the middle of the Drainage Construction
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Headlevel in PL2 line (inwards)
        /// </summary>
        public double HeadInPlLine2Inwards
        {
            get => piezometricHeads.HeadInPlLine2Inwards;
            set => piezometricHeads.HeadInPlLine2Inwards = value;
        }

        /// <summary>
        /// Headlevel in PL2 line (inwards)  corrected for river level that may be lower than Pl2.
        /// </summary>
        public double CorrectedHeadInPlLine2Inwards
        {
            get
            {
                // Same precedence and capping as CorrectedHeadInPlLine2Outwards, applied to the
                // inwards head.
                if (!double.IsNaN(WaterLevelRiverAverage))
                {
                    return System.Math.Min(WaterLevelRiverAverage, HeadInPlLine2Inwards);
                }
                else if (!double.IsNaN(WaterLevelRiver))
                {
                    return System.Math.Min(WaterLevelRiver, HeadInPlLine2Inwards);
                }

                return HeadInPlLine2Inwards;
            }
        }

        /// <summary>
        /// The minimum level of the Phreatic line at the toplayer in the river
        /// </summary>
        public double MinimumLevelPhreaticLineAtDikeTopRiver { get; set; } = double.NaN;

        /// <summary>
        /// The minimum level of the Phreatic line at the toplayer in the polder
        /// </summary>
        public double MinimumLevelPhreaticLineAtDikeTopPolder { get; set; } = double.NaN;

        /// <summary>
        /// Whether or not the default offsets should be used by the WaterNET for the Phreatic Line
        /// </summary>
        public bool UseDefaultOffsets { get; set; } = true;

        /// <summary>
        /// The distance below the point BRingtoets in Wti2017 are the offsets
        /// </summary>
        public double PlLineOffsetBelowPointBRingtoetsWti2017 { get; set; } = 0.5;

        /// <summary>
        /// The distance below the top of the dike at polder are the offsets
        /// </summary>
        public double PlLineOffsetBelowDikeTopAtPolder { get; set; } = 1.5;

        /// <summary>
        /// The distance below the base of the shoulder dijkstoteun at the inside are the offsets
        /// </summary>
        public double PlLineOffsetBelowShoulderBaseInside { get; set; } = 0.1;

        /// <summary>
        /// The distance below the toe of the dikeat the polder side are the offsets
        /// </summary>
        public double PlLineOffsetBelowDikeToeAtPolder { get; set; } = 0.1;

        /// <summary>
        /// The head value of Pl3
        /// </summary>
        public double HeadInPlLine3 { get; set; } = double.NaN;

        /// <summary>
        /// The head value of Pl4
        /// </summary>
        public double HeadInPlLine4 { get; set; } = double.NaN;

        /// <summary>
        /// Whether or not Pl3 and Pl4 have to be Adjusted for uplift.
        /// </summary>
        public bool AdjustPl3And4ForUplift { get; set; } = true;

        /// <summary>
        /// Penetration length of the Drainage Construction
        /// </summary>
        public double PenetrationLength { get; set; } = double.NaN;

        /// <summary>
        /// Unit Weight of Water
        /// </summary>
        public double UnitWeightWater { get; set; } = 9.81;

        /// <summary>
        /// Version info of the model
        /// </summary>
        public VersionInfo ModelVersionInfo { get; } = new VersionInfo();

        /// <summary>
        /// The Waternet
        /// </summary>
        public Waternet Waternet { get; set; }

        /// <summary>
        /// Validate WaternetModelInput
        /// </summary>
        /// <returns></returns>
        public ValidationResult[] Validate()
        {
            // A new validator is built on every call and sees the current property values of this
            // instance.
            WaternetModelInputValidator validator = new WaternetModelInputValidator(this);

            return validator.Validate();
        }
    }
}
