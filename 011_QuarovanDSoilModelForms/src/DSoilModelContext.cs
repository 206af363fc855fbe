/*
 * Decides, for the soil-model forms, which members of geotechnical objects and grid commands are
 * shown or editable, which values a dropdown offers and how numbers are formatted. IsVisible and
 * IsEnabled check the source's runtime type and the member name against fixed lists, and return
 * false (or occasionally true) to decide, or defer to the base context. For Soil, visibility runs
 * three stages in order: members that are always hidden, the ParameterView setting (deterministic
 * versus probabilistic), then the user column filter, whose member-name set comes from
 * GetFilteredProperties. The member-name sets are built once per instance, and the constructor
 * merges the three discipline sets into the combined fallback set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DSoilModel;
using Quarovan.DSoilModel.Data;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.DExpress.ComponentWrappers;
using Quarovan.Standard.Reflection;
using Quarovan.Probabilistic;

namespace Quarovan.DSoilModel.Forms{
    /// <summary>
    /// Overrides the hooks of GeotechnicsContext. A non-null answer from an override settles the
    /// question; otherwise the base implementation is asked.
    /// </summary>
    public class DSoilModelContext : GeotechnicsContext {


        /// <summary>
        /// Read by IsVisible and IsEnabled on every call. Deterministic hides and disables members
        /// ending in "Stochast". Probabilistic hides and disables value members, except those in
        /// alwaysVisibleProperties.
        /// </summary>
        public ParameterViewSettings ParameterView { get; set; }
        /// <summary>
        /// Union of the three discipline sets, filled in the constructor. GetFilteredProperties
        /// returns it when the filter is not one of the three handled values.
        /// </summary>
        private readonly HashSet<string> combinedSoilProperties;
        /// <summary>
        /// Identity columns of a soil. VisibleAccordingSoilUserFilter shows them under every
        /// filter, and the ParameterView checks leave them alone. Names come from property
        /// expressions rather than string literals, so they follow the Soil property names.
        /// </summary>
        private readonly HashSet<string> alwaysVisibleProperties = new HashSet<string>{
            StaticReflection.GetMemberName<Soil>(s => s.Name),
            StaticReflection.GetMemberName<Soil>(s => s.Description),
            StaticReflection.GetMemberName<Soil>(s => s.Color),
            StaticReflection.GetMemberName<Soil>(s => s.SoilType)
        };

        /// <summary>
        /// Lists both the value and the Stochast variant of each parameter; ParameterView then
        /// decides which of the pair is actually shown.
        /// </summary>
        private readonly HashSet<string> macrostabilitySoilProperties = new HashSet<string>{
            StaticReflection.GetMemberName<Soil>(s => s.AbovePhreaticLevel),
            StaticReflection.GetMemberName<Soil>(s => s.AbovePhreaticLevelStochast),
            StaticReflection.GetMemberName<Soil>(s => s.BelowPhreaticLevel),
            StaticReflection.GetMemberName<Soil>(s => s.BelowPhreaticLevelStochast),

            StaticReflection.GetMemberName<Soil>(s => s.ShearStrengthModel),

            StaticReflection.GetMemberName<Soil>(s => s.Cohesion),
            StaticReflection.GetMemberName<Soil>(s => s.CohesionStochast),
            StaticReflection.GetMemberName<Soil>(s => s.FrictionAngle),
            StaticReflection.GetMemberName<Soil>(s => s.FrictionAngleStochast),

            StaticReflection.GetMemberName<Soil>(s => s.UsePop),
            StaticReflection.GetMemberName<Soil>(s => s.POP),
            StaticReflection.GetMemberName<Soil>(s => s.POPStochast),

                StaticReflection.GetMemberName<Soil>(s => s.RatioCuPc),
            StaticReflection.GetMemberName<Soil>(s => s.RatioCuPcStochast),
            StaticReflection.GetMemberName<Soil>(s => s.StrengthIncreaseExponent),
            StaticReflection.GetMemberName<Soil>(s => s.StrengthIncreaseExponentStochast),
        };

        /// <summary>
        /// Shares the BelowPhreaticLevel pair with the macrostability set; the UnionWith calls in
        /// the constructor keep a single copy in the combined set.
        /// </summary>
        private readonly HashSet<string> pipingSoilProperties = new HashSet<string>{
            StaticReflection.GetMemberName<Soil>(s => s.BelowPhreaticLevelStochast),
            StaticReflection.GetMemberName<Soil>(s => s.BelowPhreaticLevel),
            StaticReflection.GetMemberName<Soil>(s => s.DiameterD70),
            StaticReflection.GetMemberName<Soil>(s => s.DiameterD70Stochast),
            StaticReflection.GetMemberName<Soil>(s => s.PermeabKx),
            StaticReflection.GetMemberName<Soil>(s => s.PermeabKxStochast),
        };

        /// <summary>
        /// Holds no Stochast members. With this filter and ParameterView set to Probabilistic,
        /// every listed member is hidden by VisibleAccordingParameterView, so only the
        /// always-visible columns remain.
        /// </summary>
        private readonly HashSet<string> flowslideSoilProperties = new HashSet<string>{
            StaticReflection.GetMemberName<Soil>(s => s.DiameterD15),
            StaticReflection.GetMemberName<Soil>(s => s.DiameterD50),
            StaticReflection.GetMemberName<Soil>(s => s.FrictionAngle),
            StaticReflection.GetMemberName<Soil>(s => s.Porosity),
            StaticReflection.GetMemberName<Soil>(s => s.MinPorosity),
            StaticReflection.GetMemberName<Soil>(s => s.MaxPorosity),
            StaticReflection.GetMemberName<Soil>(s => s.Evoldm),
            StaticReflection.GetMemberName<Soil>(s => s.Ks0),
            StaticReflection.GetMemberName<Soil>(s => s.GammaKorrel),
            StaticReflection.GetMemberName<Soil>(s => s.ParM),
            StaticReflection.GetMemberName<Soil>(s => s.ParU),
            StaticReflection.GetMemberName<Soil>(s => s.ParV),
            StaticReflection.GetMemberName<Soil>(s => s.ParR),
            StaticReflection.GetMemberName<Soil>(s => s.ParS2),
        };


        /// <summary>
        /// Field initializers run before this body, so the three discipline sets are already filled
        /// when they are merged here.
        /// </summary>
        public DSoilModelContext() {
            combinedSoilProperties = new HashSet<string>();

            combinedSoilProperties.UnionWith(macrostabilitySoilProperties);
            combinedSoilProperties.UnionWith(pipingSoilProperties);
            combinedSoilProperties.UnionWith(flowslideSoilProperties);
        }

        /// <summary>
        /// A chain of type and member checks that returns at the first match. False hides the
        /// member, true forces it visible, and anything unmatched goes to base.IsVisible.
        /// </summary>
        public override bool? IsVisible(object source, string member) {
            #region General

            // Hides the unit-editing command on every binding and grid control.
            if ((source is BaseControlBinding || source is GridViewControl) && member == "EditUnitCommand") {
                return false;
            }
            // Grids are identified by their control Name. Only the two geometry grids lose their
            // add-row command.
            if (source is GridViewControl && member == "AddRowCommand") {
                var gridViewControl = (GridViewControl)source;
                if (gridViewControl.Name == "GeometryPointsGridViewControl"
                  || gridViewControl.Name == "GeometryCurvesGridViewControl")
                {
                    return false;
                }

            }
            if (source is MainForm) {
                if (member == "SelectUnits" ||
                    member == "ExecuteDeleteCommand") {
                    return false;
                }
            }

            #endregion

            // BottomLevel is hidden on both kinds of 1D layer, each checked separately.
            if (source is SosSoilLayer1D) {
                if (member == StaticReflection.GetMemberName((SosSoilLayer1D)source, x => x.BottomLevel))
                {
                    return false;
                }
            }

            if (source is SoilLayer1D) {
                if (member == StaticReflection.GetMemberName((SoilLayer1D)source, x => x.BottomLevel))
                {
                    return false;
                }
            }

            if (source is ConePenetrationTestData) {
                var cpt = (ConePenetrationTestData)source;
                if (member == StaticReflection.GetMemberName(cpt, c => c.Top)
                    || member == StaticReflection.GetMemberName(cpt, c => c.InterpretationModel)
                    || member == StaticReflection.GetMemberName(cpt, c => c.IsInterpretationModelStressDependent)
                    || member == StaticReflection.GetMemberName(cpt, c => c.TimeOrderType)
                    || member == StaticReflection.GetMemberName(cpt, c => c.IsQceEquivalentWanted)) {
                    return false;
                }
            }

            // The pattern variable gives typed access for the member-name lookups, without the
            // separate cast used in other branches.
            if (source is Boring boring) {
                if (member == StaticReflection.GetMemberName(boring, b => b.TopVoid) ||
                    member == StaticReflection.GetMemberName(boring, b => b.BottomVoid) ||
                    member == StaticReflection.GetMemberName(boring, b => b.MedianVoid) ||
                    member == StaticReflection.GetMemberName(boring, b => b.GammaSatVoid) ||
                    member == StaticReflection.GetMemberName(boring, b => b.GammaUnsatVoid) ||
                    member == StaticReflection.GetMemberName(boring, b => b.Top) ||
                    member == StaticReflection.GetMemberName(boring, b => b.FixedHorizontalLevel) ||
                    member == StaticReflection.GetMemberName(boring, b => b.BoringType) ||
                    member == StaticReflection.GetMemberName(boring, b => b.AvailableEntities)) {
                    return false;
                }
            }

            if (source is BoringLayer boringLayer) {
                if (member == StaticReflection.GetMemberName(boringLayer, x => x.Name)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.Description)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.IsAquifer)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.WaterpressureInterpolationModel)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.Height)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.IsSandMedianUsed)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.IsGammaSatUsed)
                    || member == StaticReflection.GetMemberName(boringLayer, x => x.IsGammaUnsatUsed)) {
                    return false;
                }
            }
            // Hides every member of a BoringDatarow, and also the Boring property that holds the
            // data rows, so the rows appear nowhere.
            if (source is BoringDatarow || (source is Boring && member == StaticReflection.GetMemberName((Boring)source, x => x.BoringDatarows))) {
                return false;
            }
            if (source is SoilProfile1D sprof) {
                if (member == StaticReflection.GetMemberName(sprof, sp1 => sp1.Location)
                    || member == StaticReflection.GetMemberName(sprof, x => x.ProbabilityOfOccurrence)
                    || member == StaticReflection.GetMemberName(sprof, x => x.X)
                    || member == StaticReflection.GetMemberName(sprof, x => x.Y)) {
                    return false;
                }
            }

            if (source is SoilProfile2D) {
                SoilProfile2D sprof2D = (SoilProfile2D)source;
                if (member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.Location)
                    || member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.XBegin)
                    || member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.XEnd)
                    || member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.YBegin)
                    || member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.YEnd)
                    || member == StaticReflection.GetMemberName(sprof2D, sp1 => sp1.Length)) {
                    return false;
                }
            }

            // Order matters. Example: with Deterministic, "CohesionStochast" is hidden by the
            // ParameterView stage. "Cohesion" with the Macrostability filter passes that stage,
            // and the filter then returns true. "DiameterD70" under the same filter returns false
            // because the macrostability set lacks it.
            if (source is Soil soil) {
                if (member == StaticReflection.GetMemberName(soil, s => s.UseDefaultShearStrengthModel)
                    || member == StaticReflection.GetMemberName(soil, s => s.StressTable)
                    || member == StaticReflection.GetMemberName(soil, s => s.StressTableStochast)
                    || member == StaticReflection.GetMemberName(soil, s => s.BondStressTable))
                     {
                    return false;
                }
                // Only a false result from this stage decides the outcome; true or null falls
                // through, so the user filter can still hide the member.
                var visibleAccordingParameterView = VisibleAccordingParameterView(member);
                if (visibleAccordingParameterView != null && visibleAccordingParameterView.Value == false) {
                    return false;
                }

                // A non-null result settles visibility, including true for members of the filtered
                // set.
                var visibleAccordingSoilUserFilter = VisibleAccordingSoilUserFilter(member);
                if (visibleAccordingSoilUserFilter != null) {
                    return visibleAccordingSoilUserFilter.Value;
                }
                if (member == "StressTableStochast") {
                    return false;
                }
            }
            // Three SurfaceLine2 members are always hidden; other members fall through to base.
            if (source is SurfaceLine2) {
                var surfaceLine = (SurfaceLine2)source;
                if (member == StaticReflection.GetMemberName(surfaceLine, x => x.GeometryMustIncludePoint_Xml)) {
                    return false;
                }
                if (member == StaticReflection.GetMemberName(surfaceLine, x => x.LandwardDirection)) {
                    return false;
                }
                if (member == StaticReflection.GetMemberName(surfaceLine, x => x.Geometry)) {
                    return false;
                }
            }
            else if (source is SoilProfile1D || source is SoilProfile2D) {
                // Forces the change log visible for both profile kinds instead of deferring to
                // base. The profile checks above have already returned for their hidden members.
                if (member == "ChangeLog") {
                    return true;
                }
            }
            // The stochast and the plain value switch with ParameterView. Deterministic shows only
            // StressValue, Probabilistic shows only StressStochast, and any other setting shows
            // both.
            if (source is PreConsolidationStress) {
                if (member == StaticReflection.GetMemberName((PreConsolidationStress)source,
                        x => x.StressStochast)) {
                    return ParameterView != ParameterViewSettings.Deterministic;
                }
                if (member == StaticReflection.GetMemberName((PreConsolidationStress)source,
                        x => x.StressValue)) {
                    return ParameterView != ParameterViewSettings.Probabilistic;
                }
            }

            if (source is SoilSegment seg) {
                if (member == StaticReflection.GetMemberName(seg, (s) => s.CreateSettlementZones)) {
                    return false;
                }
            }
            // Hides the import entry on the plugin object; other plugin members go to base.
            if((source is DSoilModelPlugin) && member == "OldProjectImport")
            {
                return false;
            }
            return base.IsVisible(source,member);
        }

        /// <summary>
        /// Same first-match chain as IsVisible, but for editability; unmatched cases go to
        /// base.IsEnabled.
        /// </summary>
        public override bool? IsEnabled(object source, string member) {

            // Cone penetration tests, borings and boring layers are read-only for every member,
            // whatever the member name.
            if (source is ConePenetrationTestData) {
                return false;
            }

            if (source is Boring) {
                return false;
            }

            if (source is BoringLayer) {
                return false;
            }

            // The local X of a test or boring placed on a segment is shown but cannot be edited.
            if (source is ConePenetrationTestPerSegment) {
                var testPerSeg = (ConePenetrationTestPerSegment)source;
                if (member == StaticReflection.GetMemberName(testPerSeg, sap1 => sap1.Xlocal)) {
                    return false;
                }
            }

            if (source is BoringPerSegment boringPerSegment) {
                if (member == StaticReflection.GetMemberName(boringPerSegment, sap1 => sap1.Xlocal)) {
                    return false;
                }
            }
            // This branch always returns, so base.IsEnabled is never asked about a Soil. A null
            // member means the object as a whole, which is enabled.
            if (source is Soil) {
                if (member == null) {
                    return true;
                }
                // A property without a setter is disabled. An unknown member yields no
                // PropertyInfo and falls through to the ParameterView rules.
                var propInfo = PropertyInfoSupport.GetPropertyInfo(typeof(Soil), member);
                if (propInfo != null && propInfo.CanWrite == false) {
                    return false;
                }
                // Mirrors VisibleAccordingParameterView. Example: with Probabilistic, "Cohesion"
                // is disabled, while "Name" and "CohesionStochast" stay enabled.
                if (member.EndsWith("Stochast")) {
                    if (ParameterView == ParameterViewSettings.Deterministic) {
                        return false;
                    }
                } else {
                    if (!alwaysVisibleProperties.Contains(member) && ParameterView == ParameterViewSettings.Probabilistic) {
                        return false;
                    }
                }
                return true;
            }
            // Commands are switched on member name, and some decisions also depend on the grid's
            // control Name. DeleteRowCommand on other grids, and members not listed here, leave
            // the switch and go on to the later checks and base.
            if (source is GridViewControl) {
                var vw = (GridViewControl)source;
                switch (member) {
                    case "AddRowCommand" :
                    case "InsertRowCommand":
                        if (vw.Name == "SoilSegmentsTable" || vw.Name == "SurfaceLinePointsGridControl" ||
                            vw.Name == "SurfaceLinesTable") {
                              return false;
                        }
                        return true;
                    case "DeleteRowCommand":
                        if (vw.Name == "SurfaceLinePointsGridControl") {
                            return false;
                        }
                        break;
                    case "CopyCommand" :
                        // With no inner grid view the command stays enabled. Otherwise copying
                        // needs at least one selected cell.
                        if (vw.gridView1 == null) {
                            return true;
                        }
                        return vw.gridView1.GetSelectedCells().Any();
                    case "PasteCommand" :
                        // Paste is disabled on every grid control.
                        return false;
                    case "EditCommand":
                        string s = vw.Name;
                        if (s == "CptsGridViewControl" || s == "BoringsGridViewControl" ||
                            s == "SurfaceLinePointsGridControl" || s == "CPTsTable" || s == "BoringsTable") {
                            return false;
                        }
                        return true;
                }

            }

            if (source is GeometryEditor) {
                if (member == "DeleteSelectedObjects") {
                    // Only the first selected shape is inspected. Deleting is blocked when it
                    // carries a cone penetration test or a boring.
                    var selectedShape = ((GeometryEditor)source).SpatialEditor.SelectedShapes.FirstOrDefault();
                    if (selectedShape != null ) {
                        if(selectedShape.DataObject is ConePenetrationTestData ||
                            selectedShape.DataObject is Boring)
                        {
                            return false;
                        }
                    }
                }
            }

            // Characteristic points cannot be moved or retyped through the editor; other members
            // go to base.
            if (source is CharacteristicPoint) {
                var cpoint2 = (CharacteristicPoint)source;
                if (member == StaticReflection.GetMemberName(cpoint2, p => p.X) ||
                    member == StaticReflection.GetMemberName(cpoint2, p => p.Z) ||
                    member == StaticReflection.GetMemberName(cpoint2, p => p.CharacteristicPointType)) {
                    return false;
                }
            }
            return base.IsEnabled(source, member);
        }

        /// <summary>
        /// Limits dropdown choices to the listed enum values. Anything unmatched returns null
        /// directly, without consulting base.
        /// </summary>
        public override ICollection GetDomain(object source, string member) {
            if (source is Soil) {
                if (member == StaticReflection.GetMemberName<Soil>(s => s.ShearStrengthModel)) {
                    return new List<ShearStrengthModel>
                        {ShearStrengthModel.CPhi, ShearStrengthModel.SHANSEP, ShearStrengthModel.TableBasedCPOP, ShearStrengthModel.None};
                }
            }
            // Stochast distributions are limited to three types.
            if (source is Stochast) {
                if (member == StaticReflection.GetMemberName<Stochast>(s => s.DistributionType)) {
                    return new List<DistributionType>
                        { DistributionType.Deterministic, DistributionType.LogNormal, DistributionType.Normal };
                }
            }
            return null;
        }

        /// <summary>
        /// Tests both the declared type and the runtime source, so a rule applies when only one of
        /// them is known. "F10" writes 0.0000123 as "0.0000123000", and "F3" writes 12.34567 as
        /// "12.346".
        /// </summary>
        public override string GetFormat(Type type, object source, string member) {
            if (type == typeof(Soil) || source is Soil) {
                if (member == StaticReflection.GetMemberName<Soil>(x => x.PermeabKx)) {
                    return "F10";
                }
            }

            if (type == typeof(ConePenetrationTestPerSegment) || source is ConePenetrationTestPerSegment) {
                if (member == StaticReflection.GetMemberName<ConePenetrationTestPerSegment>(x => x.Xlocal)) {
                    return "F3";
                }
            }

            if (type == typeof(BoringPerSegment) || source is BoringPerSegment) {
                if (member == StaticReflection.GetMemberName<BoringPerSegment>(x => x.Xlocal)) {
                    return "F3";
                }
            }

            // Every member of borings and boring layers gets three decimals, whatever the member.
            if (type == typeof(Boring) || source is Boring || type == typeof(BoringLayer) || source is BoringLayer) {
                return "F3";
            }

            if (type == typeof(ConePenetrationTestData) || source is ConePenetrationTestData ) {
                return "F3";
            }

            return base.GetFormat(type, source, member);

        }

        /// <summary>
        /// Maps the user column filter to its set of member names. A null or unrecognised filter
        /// object, and any enum value not handled in the switch, yields the combined set.
        /// </summary>
        protected override HashSet<string> GetFilteredProperties(object soilUserFilter) {
            if (soilUserFilter is UserColumnFilters) {
                switch ((UserColumnFilters)soilUserFilter) {
                    case UserColumnFilters.Macrostability: return macrostabilitySoilProperties;
                    case UserColumnFilters.Piping: return pipingSoilProperties;
                    case UserColumnFilters.Flowslide: return flowslideSoilProperties;
                }
            }
            return combinedSoilProperties;
        }

        /// <summary>
        /// Always-visible members pass before the filter is consulted. Returns null only if
        /// GetFilteredProperties yields null.
        /// </summary>
        private bool? VisibleAccordingSoilUserFilter(string member) {
            if (alwaysVisibleProperties.Contains(member)) {
                return true;
            }
            var filteredProperties = GetFilteredProperties(SoilUserFilter);
            return filteredProperties?.Contains(member);
        }

        /// <summary>
        /// The checks run in a fixed order: a "Popup" suffix always hides, then the Stochast
        /// suffix, then value members. Null, meaning no opinion, comes back only for always-visible
        /// members.
        /// </summary>
        private bool? VisibleAccordingParameterView(string member) {
            if (member.EndsWith("Popup")) {
                return false;
            }

            if (member.EndsWith("Stochast")) {
                return ParameterView != ParameterViewSettings.Deterministic;
            }

            if (!alwaysVisibleProperties.Contains(member)) {
                return ParameterView != ParameterViewSettings.Probabilistic;
            }
            return null;
        }
    }
}
