/*
 * Converts the engine's 2D scenario profile, surface line, waternet and traffic load into the
 * macro stability wrapper's input object. A GeometryCreator made for each call holds three caches:
 * points keyed by rounded coordinates, curves keyed by their two end points, and kernel soils
 * keyed by engine soil. Because of these caches, neighbouring areas and the surface line end up
 * referring to the same point and curve objects. The soil profile must be built before the kernel
 * soil list is read, because only CreateSoilProfile fills that cache. The result has one
 * construction stage with the waternet and one preconstruction stage holding the surface line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Data.Geotechnics;
using Quarovan.MacroStability.CSharpWrapper;
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.CSharpWrapper.Output;
using Quarovan.MacroStability.CSharpWrapper.Water;
using CharacteristicPointType = Quarovan.MacroStability.CSharpWrapper.Input.CharacteristicPointType;
using Point2D = Quarovan.MacroStability.CSharpWrapper.Point2D;
using Soil = Quarovan.MacroStability.CSharpWrapper.Input.Soil;
using SoilProfile = Quarovan.MacroStability.CSharpWrapper.Input.SoilProfile;
using SurfaceLine = Quarovan.MacroStability.CSharpWrapper.Input.SurfaceLine;

namespace Quarovan.DamEngine.Calculators.KernelWrappers.MacroStabilityCommon.MacroStabilityIo
{
    /// <summary>
    /// Builds the input of the macro stability kernel (through its C# wrapper) from the 2D profile
    /// of the scenario (a 1D profile made 2D with the surface line), the surface line, the waternet
    /// and a traffic load. Points at the same place, and curves between the same points, are
    /// shared. Soils use Mohr-Coulomb with the dilatancy equal to the friction angle.
    /// </summary>
    public static class FillMacroStabilityWrapperInputFromEngine
    {
        /// <summary>
        /// The input for Bishop (with the Bishop grid) or for Uplift-Van (with the Uplift-Van grid).
        /// </summary>
        public static MacroStabilityInput CreateMacroStabilityInput(DamKernelInput damKernelInput, Data.General.StabilityModelType model,
                                                                    BishopCalculationGrid bishopCalculationGrid, UpliftVanCalculationGrid upliftVanCalculationGrid,
                                                                    Data.Geometry.Waternet waternet)
        {
            // A new creator is made for each call, so no point, curve or soil object is shared
            // between two inputs.
            var creator = new GeometryCreator(damKernelInput.SubSoilScenario.SoilProfile2D);
            var stage = new ConstructionStage
            {
                SoilProfile = creator.CreateSoilProfile(),
                WaterDefinition = WaterDefinition.WaterNet,
                Waternet = CreateWaternet(waternet)
            };
            // A null traffic load leaves the stage without uniform loads.
            var trafficLoad = MacroStabilityCommonHelper.FillTrafficLoad(damKernelInput);
            if (trafficLoad != null)
            {
                stage.UniformLoads.Add(new UniformLoad
                {
                    Name = "Traffic load", Pressure = trafficLoad.Pressure, XStart = trafficLoad.XStart, XEnd = trafficLoad.XEnd,
                    DistributionAngle = trafficLoad.DistributionAngle
                });
            }
            // Every surface line point is passed, not only the characteristic ones, each with type
            // None. Going through GetPoint makes a point that matches a profile corner the same
            // object as that corner.
            var surfaceLine = new SurfaceLine();
            foreach (var point in damKernelInput.Location.SurfaceLine.Points)
            {
                surfaceLine.CharacteristicPoints.Add(new SurfaceLineCharacteristicPoint
                {
                    GeometryPoint = creator.GetPoint(point.X, point.Z),
                    CharacteristicPointType = CharacteristicPointType.None
                });
            }
            // Both grids are set whatever the model, and an empty default grid is used when a
            // converter returns null. The search is always by grid and inwards.
            return new MacroStabilityInput
            {
                StabilityModel = new StabilityInput
                {
                    ModelOption = model == Data.General.StabilityModelType.UpliftVan ? StabilityModelOptionType.UpliftVan : StabilityModelOptionType.Bishop,
                    SearchAlgorithm = SearchAlgorithm.Grid,
                    Orientation = Orientation.Inwards,
                    BishopCalculationCircle = CSharpWrapperConverters.CreateWrapperBishopCalculationCircle(bishopCalculationGrid) ?? new BishopCalculationCircle(),
                    UpliftVanCalculationGrid = CSharpWrapperConverters.CreateWrapperUpliftVanCalculationGrid(upliftVanCalculationGrid) ?? new Quarovan.MacroStability.CSharpWrapper.UpliftVanCalculationGrid(),
                    Soils = creator.KernelSoils.Values.ToList(),
                    ConstructionStages = new List<ConstructionStage> { stage }
                },
                PreprocessingInput = new PreprocessingInput
                {
                    PreConstructionStages = new List<PreConstructionStage> { new PreConstructionStage { SurfaceLine = surfaceLine } }
                }
            };
        }

        /// <summary>
        /// Head lines are converted once and kept in a dictionary keyed by the engine head line, so
        /// each reference line points at the same kernel head line object. A reference line whose
        /// head line is not in HeadLineList, such as the phreatic line alone, throws on lookup. A
        /// head line listed twice makes ToDictionary throw.
        /// </summary>
        private static Waternet CreateWaternet(Data.Geometry.Waternet waternet)
        {
            var kernelWaternet = new Waternet { Name = "Waternet", PhreaticLine = CreateHeadLine(waternet.PhreaticLine) };
            var headLines = waternet.HeadLineList.ToDictionary(h => h, CreateHeadLine);
            foreach (var headLine in headLines.Values)
            {
                kernelWaternet.HeadLines.Add(headLine);
            }
            foreach (var line in waternet.WaternetLineList)
            {
                kernelWaternet.ReferenceLines.Add(new ReferenceLine
                {
                    Name = line.Name,
                    Points = line.Points.Select(p => new Point2D(p.X, p.Z)).ToList(),
                    AssociatedHeadLine = headLines[line.HeadLine]
                });
            }
            return kernelWaternet;
        }

        /// <summary>
        /// Copies the name and the points in order, with the engine's Z becoming the second
        /// coordinate.
        /// </summary>
        private static HeadLine CreateHeadLine(Data.Geometry.HeadLine line)
        {
            var headLine = new HeadLine { Name = line.Name };
            foreach (var point in line.Points)
            {
                headLine.Points.Add(new Point2D(point.X, point.Z));
            }
            return headLine;
        }

        /// <summary>
        /// Converts the profile's areas into kernel loops, surfaces and soils, reusing objects
        /// through its caches for the whole call.
        /// </summary>
        private class GeometryCreator
        {
            private readonly SoilProfile2D profile;
            /// <summary>
            /// Points are keyed by their coordinates in millionths, rounded to whole numbers.
            /// </summary>
            private readonly Dictionary<Tuple<long, long>, Point2D> points = new Dictionary<Tuple<long, long>, Point2D>();
            /// <summary>
            /// Curves are keyed by their two point objects in a fixed order, so the border between
            /// two areas becomes one curve.
            /// </summary>
            private readonly Dictionary<Tuple<Point2D, Point2D>, Curve> curves = new Dictionary<Tuple<Point2D, Point2D>, Curve>();

            public GeometryCreator(SoilProfile2D profile)
            {
                this.profile = profile;
            }

            /// <summary>
            /// This is filled only by GetKernelSoil during CreateSoilProfile, keyed by the engine
            /// soil object.
            /// </summary>
            public Dictionary<Data.Geotechnics.Soil, Soil> KernelSoils { get; } = new Dictionary<Data.Geotechnics.Soil, Soil>();

            public Point2D GetPoint(double x, double z)
            {
                // For example, x 3.0000004 gives 3000000.4, which rounds to 3000000, the same key
                // as 3.0. Both therefore map to the first point made, which keeps its own exact
                // coordinates.
                var key = Tuple.Create((long) Math.Round(x * 1e6), (long) Math.Round(z * 1e6));
                if (!points.TryGetValue(key, out var point))
                {
                    point = new Point2D(x, z);
                    points[key] = point;
                }
                return point;
            }

            public SoilProfile CreateSoilProfile()
            {
                var soilProfile = new SoilProfile();
                var geometry = soilProfile.Geometry;
                profile.Geometry.Rebox();
                geometry.Left = profile.Geometry.Left;
                geometry.Right = profile.Geometry.Right;
                geometry.Bottom = profile.Geometry.Bottom;
                foreach (var area in profile.Surfaces)
                {
                    // The loop closes on itself: with 4 corners the curves are 0-1, 1-2, 2-3 and
                    // 3-0, the modulo turning the last index back to 0.
                    var corners = area.OuterLoop.Select(p => GetPoint(p.X, p.Z)).ToList();
                    var loop = new Loop();
                    for (var i = 0; i < corners.Count; i++)
                    {
                        loop.Curves.Add(GetCurve(corners[i], corners[(i + 1) % corners.Count]));
                    }
                    var surface = new Surface { OuterLoop = loop };
                    geometry.Loops.Add(loop);
                    geometry.Surfaces.Add(surface);
                    // Each surface takes its soil's name, so several areas of one soil share a
                    // name.
                    soilProfile.SoilSurfaces.Add(new SoilProfileSurface { Name = area.Soil.Name, Soil = GetKernelSoil(area.Soil), Surface = surface, IsAquifer = area.IsAquifer });
                }
                // All points and curves cached up to this moment, in the dictionaries' order,
                // become the geometry's lists.
                geometry.Points = points.Values.ToList();
                geometry.Curves = curves.Values.ToList();
                return soilProfile;
            }

            private Curve GetCurve(Point2D p1, Point2D p2)
            {
                // The key orders the two points by X, then by Z, so A to B and B to A give the
                // same curve; for example, from (5,2) to (1,0) the head is (1,0). A curve can
                // therefore run against its loop's direction, which DirectCurves in the stix file
                // writer connector reverses where needed.
                var key = p1.X < p2.X || p1.X == p2.X && p1.Z < p2.Z ? Tuple.Create(p1, p2) : Tuple.Create(p2, p1);
                if (!curves.TryGetValue(key, out var curve))
                {
                    curve = new Curve { HeadPoint = key.Item1, EndPoint = key.Item2 };
                    curves[key] = curve;
                }
                return curve;
            }

            private Soil GetKernelSoil(Data.Geotechnics.Soil soil)
            {
                // Each engine soil is converted once, and later areas of the same soil get the
                // same kernel soil.
                if (!KernelSoils.TryGetValue(soil, out var kernelSoil))
                {
                    kernelSoil = new Soil
                    {
                        Name = soil.Name,
                        AbovePhreaticLevel = soil.AbovePhreaticLevel,
                        BelowPhreaticLevel = soil.BelowPhreaticLevel,
                        Cohesion = soil.Cohesion,
                        FrictionAngle = soil.FrictionAngle,
                        Dilatancy = soil.FrictionAngle,
                        ShearStrengthAbovePhreaticLevelModel = ShearStrengthModelType.MohrCoulomb,
                        ShearStrengthBelowPhreaticLevelModel = ShearStrengthModelType.MohrCoulomb
                    };
                    KernelSoils[soil] = kernelSoil;
                }
                return kernelSoil;
            }
        }
    }
}
