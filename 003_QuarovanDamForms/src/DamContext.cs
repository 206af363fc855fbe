/*
 * Supplies the dam forms with UI rules: which members are visible, which are editable, which
 * choices a picker offers and how a value is formatted. IsVisible and IsEnabled test the source's
 * type and the member name one after another, and the first matching rule decides the answer.
 * Anything no rule matches goes to GeotechnicsContext. The constructor builds two lookups up
 * front. One is a set of named column groups for Scenario, read through GetColumnNamedFilters and
 * GetFilteredColumns. The other is a combined set of soil property names that IsVisible consults
 * for DamSoil members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Utils.Menu;
using DevExpress.XtraTreeList.Menu;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Forms;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.Maps;
using Quarovan.Standard.Reflection;
using Quarovan.Standard.Validation;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Context for the dam application, layered over the geotechnics context by overriding its
    /// visibility, enablement, domain and format hooks.
    /// </summary>
    public class DamContext : GeotechnicsContext
    {
        /// <summary>
        /// These three constants are the keys of the Scenario entry in filters, so they are also
        /// the names GetColumnNamedFilters returns.
        /// </summary>
        private const string LocationScenarioInsideStability = "InsideStabilityScenarioCategory";

        private const string LocationScenarioPiping = "PipingScenarioCategory";

        private const string LocationScenarioPlLineSchematization = "PlLineSchematizationScenarioCategory";

        // always visible properties regardless of show more/less properties ('meer/minder eigenschappen tonen')
        private readonly HashSet<string> alwaysVisibleProperties = new HashSet<string>
        {
            StaticReflection.GetMemberName<DamSoil>(s => s.Name),
            StaticReflection.GetMemberName<DamSoil>(s => s.Color),
            StaticReflection.GetMemberName<DamSoil>(s => s.SoilType),
        };

        /// <summary>
        /// Soil members relevant to macrostability; SetUpSoilsFilters merges these into
        /// combinedSoilProperties.
        /// </summary>
        private readonly HashSet<string> macrostabilitySoilProperties = new HashSet<string>
        {
            StaticReflection.GetMemberName<DamSoil>(s => s.AbovePhreaticLevel),
            StaticReflection.GetMemberName<DamSoil>(s => s.BelowPhreaticLevel),
            StaticReflection.GetMemberName<DamSoil>(s => s.ShearStrengthModel),
            StaticReflection.GetMemberName<DamSoil>(s => s.Cohesion),
            StaticReflection.GetMemberName<DamSoil>(s => s.FrictionAngle),
            StaticReflection.GetMemberName<DamSoil>(s => s.POP),
            StaticReflection.GetMemberName<DamSoil>(s => s.RatioCuPc),
            StaticReflection.GetMemberName<DamSoil>(s => s.StrengthIncreaseExponent),
            StaticReflection.GetMemberName<DamSoil>(s => s.StressTable),
            StaticReflection.GetMemberName<DamSoil>(s => s.SuTable),
            StaticReflection.GetMemberName<DamSoil>(s => s.TrafficLoadDegreeOfConsolidation),
        };

        /// <summary>
        /// The phreatic level members also appear in the macrostability set, so the union holds 13
        /// distinct names (11 + 4 - 2), not 15.
        /// </summary>
        private readonly HashSet<string> pipingSoilProperties = new HashSet<string>
        {
            StaticReflection.GetMemberName<DamSoil>(s => s.AbovePhreaticLevel),
            StaticReflection.GetMemberName<DamSoil>(s => s.BelowPhreaticLevel),
            StaticReflection.GetMemberName<DamSoil>(s => s.DiameterD70),
            StaticReflection.GetMemberName<DamSoil>(s => s.PermeabKx),
        };

        /// <summary>
        /// Maps a type to its named filters, and each named filter to its ordered column names;
        /// only Scenario gets an entry.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<string, List<string>>> filters = new Dictionary<Type, Dictionary<string, List<string>>>();
        /// <summary>
        /// Stays null until SetUpSoilsFilters runs; VisibleAccordingSoilUserFilter returns null in
        /// that state.
        /// </summary>
        private HashSet<string> combinedSoilProperties;

        public DamContext()
        {
            // The HashSet fields above are set by field initializers, which run before this body,
            // so SetUpSoilsFilters can union them safely.
            SetUpLocationsFilters();
            SetUpSoilsFilters();
        }

        /// <summary>
        /// Returns true or false to force visibility; the result of base.IsVisible, which may be
        /// null, covers every case no rule here decides.
        /// </summary>
        public override bool? IsVisible(object source, string member)
        {
            var scenariosControl = source as LocationScenariosControl;
            // The filter selector on the scenarios control is shown only when the control has
            // items.
            if (scenariosControl != null && member == StaticReflection.GetMemberName<LocationScenariosControl>(x => x.SelectedContextFilter))
            {
                return scenariosControl.HasItems;
            }

            if (source is SoilList)
            {
                return true;
            }

            if (source is Location)
            {
                // For a Location, SurfaceLine2 is always hidden, while LocalXZSurfaceLine2 is
                // forced visible by the next block.
                if (member == StaticReflection.GetMemberName<Location>(x => x.SurfaceLine2))
                {
                    return false;
                }
            }

            if (source is Location)
            {
                if ((member == StaticReflection.GetMemberName<Location>(x => x.LocalXZSurfaceLine2)))
                {
                    return true;
                }
            }

            if (source is DamSoil)
            {
                // A null from the soil filter means no decision, so the member falls through to
                // the remaining checks and to base.
                bool? visibleAccordingSoilUserFilter = VisibleAccordingSoilUserFilter(member);
                if (visibleAccordingSoilUserFilter.HasValue)
                {
                    return visibleAccordingSoilUserFilter;
                }
            }

            var gridView = source as GridViewControl;
            if (gridView != null)
            {
                // Only the grid named SurfaceLinePointsGridControl loses these commands; other
                // grids fall through to base.
                if (member == "AddRowCommand" || member == "DeleteRowCommand" || member == "PasteCommand" || member == "EditCommand")
                {
                    if (gridView.Name == "SurfaceLinePointsGridControl")
                    {
                        return false;
                    }
                }
            }

            var treeView = source as DikeTreeView;
            if (treeView != null)
            {
                // Hooks the tree list's popup menu so the handler below can hide the filter items
                // when the menu opens.
                treeView.TreeList.PopupMenuShowing += DikeTreeListPopupMenuShowing;
            }

            // Clears the repairer on validation results as a side effect and then continues, with
            // no early return, to the remaining checks.
            if (source is VisualValidationResult)
            {
                ((VisualValidationResult)source).Repairer = null;
            }

            if (source is CsvExportData)
            {
                if (member.Equals("ResultSlices"))
                {
                    return false;
                }
            }

            // A true from base is returned as is, and so is any other value, so both paths give
            // back base's answer.
            bool? isVisible = base.IsVisible(source, member);
            if (isVisible == true)
            {
                return true;
            }

            return isVisible;
        }

        /// <summary>
        /// Returns false to lock a member, true to unlock it, or defers to base; the checks are
        /// tried in order.
        /// </summary>
        public override bool? IsEnabled(object source, string member)
        {
            if (source is MapEditor && member == "ShowLegend")
            {
                return false;
            }

            if (source is CharacteristicPoint)
            {
                // A characteristic point's coordinates are read-only; all its other members are
                // enabled without asking base.
                if (member == StaticReflection.GetMemberName<CharacteristicPoint>(x => x.X) ||
                    member == StaticReflection.GetMemberName<CharacteristicPoint>(x => x.Y) ||
                    member == StaticReflection.GetMemberName<CharacteristicPoint>(x => x.Z))
                {
                    return false;
                }

                return true;
            }

            if (source is SoilList)
            {
                return true;
            }

            var damSoil = source as DamSoil;
            if (damSoil != null)
            {
                // A soil's name cannot be edited, and neither can its stress and Su tables below.
                if (member == StaticReflection.GetMemberName<DamSoil>(s => s.Name))
                {
                    return false;
                }

                if (member == StaticReflection.GetMemberName<DamSoil>(s => s.StressTable) || member == StaticReflection.GetMemberName<DamSoil>(s => s.SuTable))
                {
                    return false;
                }

                // These members are editable only under the CuCalculated model and Cohesion and
                // FrictionAngle only under CPhi. For example, with the CPhi model POP is disabled
                // and Cohesion is enabled; with StressTable or SuTable, all five are disabled.
                if (member == StaticReflection.GetMemberName<DamSoil>(s => s.POP) ||
                    member == StaticReflection.GetMemberName<DamSoil>(s => s.RatioCuPc) ||
                    member == StaticReflection.GetMemberName<DamSoil>(s => s.StrengthIncreaseExponent))
                {
                    return damSoil.ShearStrengthModel == ShearStrengthModel.CuCalculated;
                }

                if (member == StaticReflection.GetMemberName<DamSoil>(s => s.Cohesion) ||
                    member == StaticReflection.GetMemberName<DamSoil>(s => s.FrictionAngle))
                {
                    return damSoil.ShearStrengthModel == ShearStrengthModel.CPhi;
                }

                // Any other DamSoil member is enabled, so base is never asked about soils.
                return true;
            }

            if (source is GridViewControl)
            {
                var gridView = (GridViewControl)source;
                // The materials grid cannot add or delete rows; its other commands fall through to
                // base.
                if (gridView.Name == "MaterialsGridViewControl" && (member == "DeleteRowCommand" || member == "AddRowCommand"))
                {
                    return false;
                }
            }

            return base.IsEnabled(source, member);
        }

        /// <summary>
        /// Provides the allowed values for a property name, or defers to base for unknown names.
        /// </summary>
        public override ICollection GetDomain(string property)
        {
            if (property == "CharacteristicPointType")
            {
                // The picker shows the points in this listed order, with None last.
                return new List<CharacteristicPointType>
                {
                    CharacteristicPointType.SurfaceLevelOutside,
                    CharacteristicPointType.DikeToeAtRiver,
                    CharacteristicPointType.ShoulderTopOutside,
                    CharacteristicPointType.ShoulderBaseOutside,
                    CharacteristicPointType.DikeTopAtRiver,
                    CharacteristicPointType.TrafficLoadOutside,
                    CharacteristicPointType.TrafficLoadInside,
                    CharacteristicPointType.DikeTopAtPolder,
                    CharacteristicPointType.ShoulderBaseInside,
                    CharacteristicPointType.ShoulderTopInside,
                    CharacteristicPointType.DikeToeAtPolder,
                    CharacteristicPointType.DitchDikeSide,
                    CharacteristicPointType.BottomDitchDikeSide,
                    CharacteristicPointType.BottomDitchPolderSide,
                    CharacteristicPointType.DitchPolderSide,
                    CharacteristicPointType.SurfaceLevelInside,
                    CharacteristicPointType.None
                };
            }

            if (property == "SoilUserFilter")
            {
                // The list of available soil user filters comes from the base context.
                return GetSoilUserFilters();
            }

            return base.GetDomain(property);
        }

        public override ICollection GetDomain(object source, string member)
        {
            // A soil's shear strength picker offers these four models; the models that IsEnabled
            // tests decide which strength fields can be edited.
            if (source is DamSoil && member == StaticReflection.GetMemberName<DamSoil>(s => s.ShearStrengthModel))
            {
                return new List<ShearStrengthModel>
                {
                    ShearStrengthModel.CPhi,
                    ShearStrengthModel.CuCalculated,
                    ShearStrengthModel.StressTable,
                    ShearStrengthModel.SuTable,
                };
            }

            return base.GetDomain(source, member);
        }

        public override string GetFormat(Type type, object source, string member)
        {
            // Matches on either the declared type or the runtime source, so the format applies
            // both to a soil grid column and to a single soil.
            if (type == typeof (DamSoil) || source is DamSoil)
            {
                if (member == StaticReflection.GetMemberName<DamSoil>(x => x.PermeabKx))
                {
                    // Scientific notation with three decimals; for example, 0.00012 shows as
                    // 1.200E-004.
                    return "E3";
                }
            }

            return base.GetFormat(type, source, member);
        }

        /// <summary>
        /// Returns true for always-visible members; otherwise whether the member is in the filtered
        /// set, or null when that set does not exist yet. Example: Name gives true, Cohesion gives
        /// true, and a member in neither set gives false, which hides it.
        /// </summary>
        private bool? VisibleAccordingSoilUserFilter(string member)
        {
            if (alwaysVisibleProperties.Contains(member))
            {
                return true;
            }

            // The current SoilUserFilter is passed in, but the override below ignores it, so every
            // filter choice gives the same set.
            HashSet<string> propertyToFilter = GetFilteredProperties(SoilUserFilter);

            if (propertyToFilter == null)
            {
                return null;
            }

            return propertyToFilter.Contains(member);
        }

        /// <summary>
        /// Finds the menu items by their English captions and hides them in column menus only;
        /// other menus are left unchanged.
        /// </summary>
        private static void DikeTreeListPopupMenuShowing(object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e)
        {
            var menu = e.Menu as TreeListColumnMenu;
            if (menu != null)
            {
                DXMenuItem menuItem = menu.Items.FirstOrDefault(item => item.Caption == "Show Auto Filter Row");
                if (menuItem != null)
                {
                    menuItem.Visible = false;
                }

                DXMenuItem menuItemFilterEditor = menu.Items.FirstOrDefault(item => item.Caption == "Filter Editor...");
                if (menuItemFilterEditor != null)
                {
                    menuItemFilterEditor.Visible = false;
                }
            }
        }

        private void SetUpSoilsFilters()
        {
            // Sets the initial filter to these two flags, then builds the union that
            // GetFilteredProperties returns.
            SoilUserFilter = UserColumnFilters.PermeabilityDatum
                             | UserColumnFilters.NormConsistencies;
            combinedSoilProperties = new HashSet<string>();
            combinedSoilProperties.UnionWith(macrostabilitySoilProperties);
            combinedSoilProperties.UnionWith(pipingSoilProperties);
        }

        /// <summary>
        /// Returns the combined macrostability and piping set whatever filter value is passed.
        /// </summary>
        protected override HashSet<string> GetFilteredProperties(object userColumnFilters)
        {
            return combinedSoilProperties;
        }

        /// <summary>
        /// Builds three named column groups for Scenario; all three start with LocationScenarioID
        /// and RiverLevel.
        /// </summary>
        private void SetUpLocationsFilters()
        {
            filters[typeof(Scenario)] = new Dictionary<string, List<string>>();

            // Dictionary.Add throws on a duplicate key, so this setup runs once, from the
            // constructor.
            filters[typeof(Scenario)].Add(LocationScenarioInsideStability, new List<string>
            {
                StaticReflection.GetMemberName<Scenario>(x => x.LocationScenarioID),
                StaticReflection.GetMemberName<Scenario>(x => x.RiverLevel),
                StaticReflection.GetMemberName<Scenario>(x => x.DikeTableHeight),
                StaticReflection.GetMemberName<Scenario>(x => x.RequiredSafetyFactorStabilityInnerSlope),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl3),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl4),
                StaticReflection.GetMemberName<Scenario>(x => x.PolderLevel),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl2)
            });

            filters[typeof(Scenario)].Add(LocationScenarioPiping, new List<string>
            {
                StaticReflection.GetMemberName<Scenario>(x => x.LocationScenarioID),
                StaticReflection.GetMemberName<Scenario>(x => x.RiverLevel),
                StaticReflection.GetMemberName<Scenario>(x => x.DikeTableHeight),
                StaticReflection.GetMemberName<Scenario>(x => x.RequiredSafetyFactorPiping),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl3),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl4),
                StaticReflection.GetMemberName<Scenario>(x => x.PolderLevel),
                StaticReflection.GetMemberName<Scenario>(x => x.HeadPl2)
            });

            filters[typeof(Scenario)].Add(LocationScenarioPlLineSchematization, new List<string>
            {
                StaticReflection.GetMemberName<Scenario>(x => x.LocationScenarioID),
                StaticReflection.GetMemberName<Scenario>(x => x.RiverLevel),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetBelowDikeTopAtRiver),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetBelowDikeTopAtPolder),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetBelowShoulderBaseInside),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetBelowDikeToeAtPolder),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetBelowDikeCrestMiddle),
                StaticReflection.GetMemberName<Scenario>(x => x.PlLineOffsetFactorBelowShoulderCrest),
                StaticReflection.GetMemberName<Scenario>(x => x.UsePlLineOffsetBelowDikeCrestMiddle),
                StaticReflection.GetMemberName<Scenario>(x => x.UsePlLineOffsetFactorBelowShoulderCrest),
                StaticReflection.GetMemberName<Scenario>(x => x.PolderLevel)
            });
        }

        /// <summary>
        /// Returns a snapshot array of the filter names for the type, for example the three
        /// scenario categories for Scenario, or null for any other type.
        /// </summary>
        public IEnumerable<string> GetColumnNamedFilters(Type type)
        {
            if (filters.ContainsKey(type))
            {
                return filters[type].Keys.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Returns the stored list itself rather than a copy, so callers share it with this
        /// context; returns null when the type or the name is unknown.
        /// </summary>
        public IList<string> GetFilteredColumns(Type type, string value)
        {
            if (filters.ContainsKey(type) && filters[type].ContainsKey(value))
            {
                return filters[type][value];
            }

            return null;
        }
    }
}
