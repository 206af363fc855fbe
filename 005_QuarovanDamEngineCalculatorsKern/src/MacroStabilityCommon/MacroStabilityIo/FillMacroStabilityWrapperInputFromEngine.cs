using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.DamEngine.Calculators.KernelWrappers.Common;
using Quarovan.DamEngine.Data.General.PlLines;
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
    /// Builds the input of the macro stability kernel (through its C# wrapper) from a location, a
    /// 1D soil profile and the PL lines.
    /// Geometry: each layer of the profile becomes the area between its bottom and the lower of its
    /// top and the surface line (one area for each stretch where the surface line lies above the
    /// layer bottom); where the surface line lies above the top of the profile, the dike embankment
    /// material fills the space. Points at the same place, and curves between the same points, are
    /// shared.
    /// Water: PL1 is the phreatic line; where the profile has an aquifer, a reference line at its top
    /// carries the head PL3 (the kernel interpolates the head between the lines).
    /// Soils use Mohr-Coulomb with the dilatancy equal to the friction angle.
    /// </summary>
    public static class FillMacroStabilityWrapperInputFromEngine
    {
        /// <summary>
        /// The input for Bishop (with the Bishop grid) or for Uplift-Van (with the Uplift-Van grid).
        /// </summary>
        public static MacroStabilityInput CreateMacroStabilityInput(DamKernelInput damKernelInput, Data.General.StabilityModelType model,
                                                                    BishopCalculationGrid bishopCalculationGrid, UpliftVanCalculationGrid upliftVanCalculationGrid)
        {
            var creator = new GeometryCreator(damKernelInput);
            var stage = new ConstructionStage
            {
                SoilProfile = creator.CreateSoilProfile(),
                WaterDefinition = WaterDefinition.WaterNet,
                Waternet = CreateWaternet(damKernelInput, creator.Left, creator.Right)
            };
            var surfaceLine = new SurfaceLine();
            foreach (var point in damKernelInput.Location.SurfaceLine.Points)
            {
                surfaceLine.CharacteristicPoints.Add(new SurfaceLineCharacteristicPoint
                {
                    GeometryPoint = creator.GetPoint(point.X, point.Z),
                    CharacteristicPointType = CharacteristicPointType.None
                });
            }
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

        private static Waternet CreateWaternet(DamKernelInput damKernelInput, double left, double right)
        {
            var waternet = new Waternet
            {
                Name = "Waternet",
                PhreaticLine = CreateHeadLine("PL 1", damKernelInput.PlLines.Lines[PlLineType.Pl1], left, right)
            };
            var aquifer = damKernelInput.SubSoilScenario.SoilProfile1D.GetUpperAquiferLayers();
            if (aquifer.Count > 0 && damKernelInput.PlLines.Lines.ContainsKey(PlLineType.Pl3))
            {
                var pl3 = CreateHeadLine("PL 3", damKernelInput.PlLines.Lines[PlLineType.Pl3], left, right);
                waternet.HeadLines.Add(pl3);
                var aquiferTop = aquifer[0].TopLevel;
                waternet.ReferenceLines.Add(new ReferenceLine
                {
                    Name = "Top of aquifer",
                    Points = new List<Point2D> { new Point2D(left, aquiferTop), new Point2D(right, aquiferTop) },
                    AssociatedHeadLine = pl3
                });
            }
            return waternet;
        }

        private static HeadLine CreateHeadLine(string name, PlLine plLine, double left, double right)
        {
            var headLine = new HeadLine { Name = name };
            foreach (var point in plLine.Points)
            {
                headLine.Points.Add(new Point2D(point.X, point.Z));
            }
            return headLine;
        }

        private class GeometryCreator
        {
            private readonly SurfaceLine2 surfaceLine;
            private readonly SoilProfile1D profile;
            private readonly Data.Geotechnics.Soil embankmentSoil;
            private readonly Dictionary<Tuple<long, long>, Point2D> points = new Dictionary<Tuple<long, long>, Point2D>();
            private readonly Dictionary<Tuple<Point2D, Point2D>, Curve> curves = new Dictionary<Tuple<Point2D, Point2D>, Curve>();
            private readonly List<double> xCandidates;

            public GeometryCreator(DamKernelInput damKernelInput)
            {
                surfaceLine = damKernelInput.Location.SurfaceLine;
                profile = damKernelInput.SubSoilScenario.SoilProfile1D;
                embankmentSoil = damKernelInput.Location.DikeEmbankmentSoil;
                var surfacePoints = surfaceLine.Points;
                Left = surfacePoints.First().X;
                Right = surfacePoints.Last().X;
                var levels = profile.Layers.Select(l => l.TopLevel).Concat(new[] { profile.BottomLevel }).ToList();
                xCandidates = surfacePoints.Select(p => p.X).ToList();
                for (var i = 1; i < surfacePoints.Count; i++)
                {
                    var p1 = surfacePoints[i - 1];
                    var p2 = surfacePoints[i];
                    foreach (var level in levels.Where(level => (p1.Z - level) * (p2.Z - level) < 0))
                    {
                        xCandidates.Add(p1.X + (level - p1.Z) * (p2.X - p1.X) / (p2.Z - p1.Z));
                    }
                }
                xCandidates = xCandidates.Distinct().OrderBy(x => x).ToList();
            }

            public double Left { get; }

            public double Right { get; }

            public Dictionary<Data.Geotechnics.Soil, Soil> KernelSoils { get; } = new Dictionary<Data.Geotechnics.Soil, Soil>();

            public Point2D GetPoint(double x, double z)
            {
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
                geometry.Left = Left;
                geometry.Right = Right;
                geometry.Bottom = profile.BottomLevel;
                if (surfaceLine.Points.Any(p => p.Z > profile.TopLevel + 1e-6))
                {
                    if (embankmentSoil == null)
                    {
                        throw new MacroStabilityException($"The surface line lies above the top of soil profile '{profile.Name}' and the location has no dike embankment material.");
                    }
                    AddAreas(soilProfile, embankmentSoil, double.MaxValue, profile.TopLevel, false);
                }
                foreach (var layer in profile.Layers)
                {
                    if (layer.Soil == null)
                    {
                        throw new MacroStabilityException($"Layer '{layer.Name}' of soil profile '{profile.Name}' has no soil.");
                    }
                    AddAreas(soilProfile, layer.Soil, layer.TopLevel, profile.GetLayerBottomLevel(layer), layer.IsAquifer);
                }
                geometry.Points = points.Values.ToList();
                geometry.Curves = curves.Values.ToList();
                return soilProfile;
            }

            private void AddAreas(SoilProfile soilProfile, Data.Geotechnics.Soil soil, double top, double bottom, bool isAquifer)
            {
                var start = -1;
                for (var i = 0; i < xCandidates.Count - 1; i++)
                {
                    var above = surfaceLine.GetZatX(0.5 * (xCandidates[i] + xCandidates[i + 1])) > bottom + 1e-9 && top > bottom + 1e-9;
                    if (above && start < 0)
                    {
                        start = i;
                    }
                    if (start >= 0 && (!above || i == xCandidates.Count - 2))
                    {
                        AddArea(soilProfile, soil, top, bottom, isAquifer, start, above ? i + 1 : i);
                        start = -1;
                    }
                }
            }

            private void AddArea(SoilProfile soilProfile, Data.Geotechnics.Soil soil, double top, double bottom, bool isAquifer, int first, int last)
            {
                // Bottom and top run through every X of the geometry, so an area shares whole curves
                // with the areas above and below it (the kernel allows no point inside another curve).
                var corners = new List<Point2D>();
                for (var i = first; i <= last; i++)
                {
                    corners.Add(GetPoint(xCandidates[i], bottom));
                }
                for (var i = last; i >= first; i--)
                {
                    var z = Math.Min(top, surfaceLine.GetZatX(xCandidates[i]));
                    if (z > bottom + 1e-9)
                    {
                        corners.Add(GetPoint(xCandidates[i], z));
                    }
                }

                var loop = new Loop();
                for (var i = 0; i < corners.Count; i++)
                {
                    loop.Curves.Add(GetCurve(corners[i], corners[(i + 1) % corners.Count]));
                }
                var surface = new Surface { OuterLoop = loop };
                soilProfile.Geometry.Loops.Add(loop);
                soilProfile.Geometry.Surfaces.Add(surface);
                soilProfile.SoilSurfaces.Add(new SoilProfileSurface { Name = soil.Name, Soil = GetKernelSoil(soil), Surface = surface, IsAquifer = isAquifer });
            }

            private Curve GetCurve(Point2D p1, Point2D p2)
            {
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
