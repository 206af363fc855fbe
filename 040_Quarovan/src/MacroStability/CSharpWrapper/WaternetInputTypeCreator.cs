/*
 * Copies the waternet creator settings into WaternetInputType: water levels, PL-line heads,
 * leakage lengths, phreatic-line offsets and minimum levels, and the drainage-construction flag.
 * Only the dike-soil scenario goes through its own creator. The head properties differ in casing
 * between the two sides (PlLine versus PLLine), and the other fields are copied one to one under
 * the same names.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class WaternetInputTypeCreator
    {
        public static WaternetInputType Create(WaternetCreatorInput waternetCreatorInput)
        {
            // A null input returns null before any field is read.
            if (waternetCreatorInput == null)
            {
                return null;
            }

            // The drainage-construction point is split into its X and Z. When no point is present,
            // both become double.NaN rather than 0. DrainageConstructionPresent is copied on its
            // own and does not depend on the point, so a true flag with a null point still gives
            // NaN coordinates. Only UnitWeightWater has its Specified flag set here, and it is set
            // to true, so the unit weight is always marked present.
            return new WaternetInputType
            {
                AdjustPl3And4ForUplift = waternetCreatorInput.AdjustPl3And4ForUplift,
                DikeSoilScenario = DikeSoilScenarioTypeCreator.Create(waternetCreatorInput.DikeSoilScenario),
                DrainageConstructionPresent = waternetCreatorInput.DrainageConstructionPresent,
                HeadInPLLine2Inwards = waternetCreatorInput.HeadInPlLine2Inwards,
                HeadInPLLine2Outwards = waternetCreatorInput.HeadInPlLine2Outwards,
                HeadInPLLine3 = waternetCreatorInput.HeadInPlLine3,
                HeadInPLLine4 = waternetCreatorInput.HeadInPlLine4,
                LeakageLengthInwardsPl3 = waternetCreatorInput.LeakageLengthInwardsPl3,
                LeakageLengthInwardsPl4 = waternetCreatorInput.LeakageLengthInwardsPl4,
                LeakageLengthOutwardsPl3 = waternetCreatorInput.LeakageLengthOutwardsPl3,
                LeakageLengthOutwardsPl4 = waternetCreatorInput.LeakageLengthOutwardsPl4,
                MinimumLevelPhreaticLineAtDikeTopPolder = waternetCreatorInput.MinimumLevelPhreaticLineAtDikeTopPolder,
                MinimumLevelPhreaticLineAtDikeTopRiver = waternetCreatorInput.MinimumLevelPhreaticLineAtDikeTopRiver,
                PenetrationLength = waternetCreatorInput.PenetrationLength,
                PlLineOffsetBelowDikeToeAtPolder = waternetCreatorInput.PlLineOffsetBelowDikeToeAtPolder,
                PlLineOffsetBelowDikeTopAtPolder = waternetCreatorInput.PlLineOffsetBelowDikeTopAtPolder,
                PlLineOffsetBelowPointBRingtoetsWti2017 = waternetCreatorInput.PlLineOffsetBelowPointBRingtoetsWti2017,
                PlLineOffsetBelowShoulderBaseInside = waternetCreatorInput.PlLineOffsetBelowShoulderBaseInside,
                UseDefaultOffsets = waternetCreatorInput.UseDefaultOffsets,
                WaterLevelPolder = waternetCreatorInput.WaterLevelPolder,
                WaterLevelRiver = waternetCreatorInput.WaterLevelRiver,
                WaterLevelRiverAverage = waternetCreatorInput.WaterLevelRiverAverage,
                WaterLevelRiverLow = waternetCreatorInput.WaterLevelRiverLow,
                XCoordMiddleDrainageConstruction = waternetCreatorInput.DrainageConstruction?.X ?? double.NaN,
                ZCoordMiddleDrainageConstruction = waternetCreatorInput.DrainageConstruction?.Z ?? double.NaN,
                UnitWeightWater = waternetCreatorInput.UnitWeightWater,
                UnitWeightWaterSpecified = true
            };
        }
    }
}
