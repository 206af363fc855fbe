/*
 * Tells the generic assessment scenario manager which inputs of one stability dike location take
 * part in a scenario. The StabilityDikeLocationInfo given to the constructor goes to the base
 * class and comes back as ScenarioOwner. The class reports that both 1D and 2D soil profiles are
 * supported. Its override registers a fixed run of twenty-five scenario items: twenty-two
 * properties of the owner's Location, two of the owner itself, and the minimum safety curve of the
 * owner's stability model.
 */
using Quarovan.AssessmentMechanism;
using Quarovan.Geometry;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Scenarios;

namespace Quarovan.Stability
{
    /// <summary>
    /// The generic argument fixes ScenarioOwner to StabilityDikeLocationInfo, which is why the
    /// override can reach Location, the safety values and StabilityModel without casts.
    /// </summary>
    public class StabilityScenarioManager : AssessmentScenarioManager<StabilityDikeLocationInfo>
    {
        /// <summary>
        /// Only passes the location info on to the base class; nothing else is set up here.
        /// </summary>
        public StabilityScenarioManager(StabilityDikeLocationInfo stabilityDikeLocationInfo) : base(stabilityDikeLocationInfo) {}

        /// <summary>
        /// Always true, so one-dimensional soil profiles are accepted for stability scenarios.
        /// </summary>
        protected override bool SupportsSoilProfile1D
        {
            get { return true; }
        }

        /// <summary>
        /// Always true as well, so two-dimensional soil profiles are accepted beside the 1D ones.
        /// </summary>
        protected override bool SupportsSoilProfile2D
        {
            get { return true; }
        }

        /// <summary>
        /// Adds the stability-specific items to the given scenario; ScenarioOwner, its Location and
        /// its StabilityModel are all dereferenced, so none of them may be null when this runs.
        /// </summary>
        protected override void AddAssessmentMechanismSpecificScenarioItems(AssessmentScenario scenario)
        {
            // Held in a local because the next twenty-two calls all register properties of this
            // same Location.
            var location = ScenarioOwner.Location;
            // Each call passes the owning object, the property name taken from a lambda rather
            // than a literal string, the property's current value, the same name again, then true
            // and 0; the lambda keeps the name in step with the property if it is renamed.
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineCreationMethod),
                                     location.PlLineCreationMethod, StaticReflection.GetMemberName<Location>(location, l => l.PlLineCreationMethod), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.DikeSoilScenario),
                                     location.DikeSoilScenario, StaticReflection.GetMemberName<Location>(location, l => l.DikeSoilScenario), true, 0);
            // The value argument is read at the moment of the call, so the scenario receives the
            // location's water levels as they stand when this method runs.
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.WaterLevelRiverAverage),
                                     location.WaterLevelRiverAverage, StaticReflection.GetMemberName<Location>(location, l => l.WaterLevelRiverAverage), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.WaterLevelPolder),
                                     location.WaterLevelPolder, StaticReflection.GetMemberName<Location>(location, l => l.WaterLevelPolder), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.DrainageConstructionPresent),
                                     location.DrainageConstructionPresent, StaticReflection.GetMemberName<Location>(location, l => l.DrainageConstructionPresent), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.XCoordMiddleDrainageConstruction),
                                     location.XCoordMiddleDrainageConstruction, StaticReflection.GetMemberName<Location>(location, l => l.XCoordMiddleDrainageConstruction), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.ZCoordMiddleDrainageConstruction),
                                     location.ZCoordMiddleDrainageConstruction, StaticReflection.GetMemberName<Location>(location, l => l.ZCoordMiddleDrainageConstruction), true, 0);
            // Both minimum phreatic line levels at the dike top, polder side and river side, are
            // registered as separate items in the same pattern.
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.MinimumLevelPhreaticLineAtDikeTopPolder),
                                     location.MinimumLevelPhreaticLineAtDikeTopPolder, StaticReflection.GetMemberName<Location>(location, l => l.MinimumLevelPhreaticLineAtDikeTopPolder), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.MinimumLevelPhreaticLineAtDikeTopRiver),
                                     location.MinimumLevelPhreaticLineAtDikeTopRiver, StaticReflection.GetMemberName<Location>(location, l => l.MinimumLevelPhreaticLineAtDikeTopRiver), true, 0);
            // UseDefaultOffsets is registered ahead of the five PL line offset items that follow
            // it.
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.UseDefaultOffsets),
                                     location.UseDefaultOffsets, StaticReflection.GetMemberName<Location>(location, l => l.UseDefaultOffsets), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeToeAtPolder),
                                     location.PlLineOffsetBelowDikeToeAtPolder, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeToeAtPolder), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeTopAtPolder),
                                     location.PlLineOffsetBelowDikeTopAtPolder, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeTopAtPolder), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeTopAtRiver),
                                     location.PlLineOffsetBelowDikeTopAtRiver, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowDikeTopAtRiver), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowPointBRingtoetsWti2017),
                                     location.PlLineOffsetBelowPointBRingtoetsWti2017, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowPointBRingtoetsWti2017), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowShoulderBaseInside),
                                     location.PlLineOffsetBelowShoulderBaseInside, StaticReflection.GetMemberName<Location>(location, l => l.PlLineOffsetBelowShoulderBaseInside), true, 0);
            // The four leakage lengths cover PL3 and PL4, each inwards and outwards, and are added
            // one item per direction.
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthInwardsPl3),
                                     location.LeakageLengthInwardsPl3, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthInwardsPl3), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthOutwardsPl3),
                                     location.LeakageLengthOutwardsPl3, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthOutwardsPl3), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthInwardsPl4),
                                     location.LeakageLengthInwardsPl4, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthInwardsPl4), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthOutwardsPl4),
                                     location.LeakageLengthOutwardsPl4, StaticReflection.GetMemberName<Location>(location, l => l.LeakageLengthOutwardsPl4), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.HeadInPLLine2Inwards),
                                     location.HeadInPLLine2Inwards, StaticReflection.GetMemberName<Location>(location, l => l.HeadInPLLine2Inwards), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.HeadInPLLine2Outwards),
                                     location.HeadInPLLine2Outwards, StaticReflection.GetMemberName<Location>(location, l => l.HeadInPLLine2Outwards), true, 0);
            scenario.AddScenarioItem(location, StaticReflection.GetMemberName<Location>(location, l => l.PenetrationLength),
                                     location.PenetrationLength, StaticReflection.GetMemberName<Location>(location, l => l.PenetrationLength), true, 0);
            // From here the owner itself, not its Location, is the first argument, so these two
            // items point at AllowedFailureProbability and SafetyFactor of the
            // StabilityDikeLocationInfo.
            scenario.AddScenarioItem(ScenarioOwner, StaticReflection.GetMemberName<StabilityDikeLocationInfo>(ScenarioOwner, dli => dli.AllowedFailureProbability),
                                     ScenarioOwner.AllowedFailureProbability, StaticReflection.GetMemberName<StabilityDikeLocationInfo>(ScenarioOwner, l => l.AllowedFailureProbability), true, 0);
            scenario.AddScenarioItem(ScenarioOwner, StaticReflection.GetMemberName<StabilityDikeLocationInfo>(ScenarioOwner, dli => dli.SafetyFactor),
                                     ScenarioOwner.SafetyFactor, StaticReflection.GetMemberName<StabilityDikeLocationInfo>(ScenarioOwner, l => l.SafetyFactor), true, 0);
            // Unlike every item above, this one belongs to the stability model, passes the literal
            // "SlidingCurve" as its fourth argument instead of the member name, and passes false
            // instead of true.
            scenario.AddScenarioItem(ScenarioOwner.StabilityModel, StaticReflection.GetMemberName<StabilityModel>(ScenarioOwner.StabilityModel, sm => sm.MinimumSafetyCurve),
                                     ScenarioOwner.StabilityModel.MinimumSafetyCurve, "SlidingCurve", false, 0);
        }
    }
}
