using System.Linq;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Stability;
using Quarovan.Standard.Validation;

namespace Quarovan.Dam.Tests.Stability
{
    /// <summary>
    /// A stability model built in code: a flat surface at z = 2 from x = 0 to 40 over peat (2 to 0),
    /// clay (0 to -5) and sand (-5 to -20). Part 025 holds no calculation (nothing in it calls a
    /// kernel), so these tests check its slip circle definition and its validation.
    /// </summary>
    [TestFixture]
    public class StabilityModelTests
    {
        /// <summary>
        /// Clay (0 to -5) over sand (-5 to -20).
        /// </summary>
        private static SoilProfile1D CreateClayOnSand(ShearStrengthModel clayStrength)
        {
            var clay = new Soil { Name = "Clay", UseDefaultShearStrengthModel = false, ShearStrengthModel = clayStrength, UsePop = false };
            var profile1D = new SoilProfile1D { Name = "ClayOnSand" };
            profile1D.Layers.Add(new SoilLayer1D(clay, 0));
            profile1D.Layers.Add(new SoilLayer1D(new Soil { Name = "Sand" }, -5) { IsAquifer = true });
            profile1D.BottomLevel = -20;
            return profile1D;
        }

        /// <summary>
        /// The model of the 1D profile under the surface line, the strip between the profile's top
        /// and the line filled with peat.
        /// </summary>
        private static StabilityModel CreateModel(SurfaceLine2 line, ShearStrengthModel clayStrength = ShearStrengthModel.CPhi)
        {
            var surfaceProfile = new SoilSurfaceProfile
            {
                SoilProfile = CreateClayOnSand(clayStrength), SurfaceLine2 = line,
                DikeEmbankmentMaterial = new Soil { Name = "Peat" }, Name = "P2D"
            };
            var model = new StabilityModel { ModelOption = ModelOptions.Bishop };
            model.SoilProfile = surfaceProfile.ConvertToSoilProfile2D();
            model.SurfaceLine2 = line;
            return model;
        }

        private static StabilityModel CreateModel(ShearStrengthModel clayStrength = ShearStrengthModel.CPhi)
        {
            var line = new SurfaceLine2 { Name = "Flat" };
            line.AddCharacteristicPoint(new GeometryPoint(0, 0, 2), CharacteristicPointType.SurfaceLevelOutside);
            line.AddCharacteristicPoint(new GeometryPoint(40, 0, 2), CharacteristicPointType.SurfaceLevelInside);
            return CreateModel(line, clayStrength);
        }

        [Test]
        public void ModelTakesTheProfile()
        {
            var model = CreateModel();
            Assert.AreEqual(3, model.SoilProfile.Surfaces.Count);
            Assert.AreEqual(0.0, model.GeometryData.Left, 1e-9);
            Assert.AreEqual(40.0, model.GeometryData.Right, 1e-9);
        }

        private static void SetSlipCircle(StabilityModel model, double tangentTop, double tangentBottom)
        {
            var grid = model.SlipCircle.SlipCircleGrid;
            grid.GridXLeft = 10;
            grid.GridXRight = 20;
            grid.GridZBottom = 10;
            grid.GridZTop = 12;
            grid.XIntervalNumber = 2;
            grid.ZIntervalNumber = 2;
            model.SlipCircle.SlipCircleTangentLine.TangentLineZTop = tangentTop;
            model.SlipCircle.SlipCircleTangentLine.TangentLineZBottom = tangentBottom;
            model.SlipCircle.SlipCircleTangentLine.TangentLineNumber = 3;
        }

        /// <summary>
        /// The tangent lines reach the circles X range: the grid (10 to 20) widened by 7.5 on each
        /// side, clipped to the geometry (0 to 40): 2.5 to 27.5. A grid from 2 to 36 gives 0 to 40
        /// (-5.5 and 43.5 clipped). With a fixed point at x = 38 the range is 30.5 to 40.
        /// </summary>
        [Test]
        public void TangentLinesSpanTheGridWidenedAndClippedToTheGeometry()
        {
            var model = CreateModel();
            SetSlipCircle(model, -1, -3);
            Assert.AreEqual(2.5, model.SlipCircle.XLeft, 1e-9);
            Assert.AreEqual(27.5, model.SlipCircle.XRight, 1e-9);

            model.SlipCircle.SlipCircleGrid.GridXLeft = 2;
            model.SlipCircle.SlipCircleGrid.GridXRight = 36;
            Assert.AreEqual(0.0, model.SlipCircle.XLeft, 1e-9);
            Assert.AreEqual(40.0, model.SlipCircle.XRight, 1e-9);

            model.SlipCircle.SlipCircleFixedPoint.UseFixedPoint = true;
            model.SlipCircle.SlipCircleFixedPoint.XFixed = 38;
            Assert.AreEqual(30.5, model.SlipCircle.XLeft, 1e-9);
            Assert.AreEqual(40.0, model.SlipCircle.XRight, 1e-9);
        }

        /// <summary>
        /// The Uplift-Van tangent lines reach from the left edge of the grids to their right edge,
        /// each widened by 7.5: a left grid from 10 to 14 and a right grid from 16 to 24 give 2.5
        /// to 31.5.
        /// </summary>
        [Test]
        public void UpliftVanTangentLinesSpanBothGridsWidened()
        {
            var model = CreateModel();
            var upliftVan = model.SlipPlaneUpliftVan;
            upliftVan.SlipPlaneLeftGrid.GridXLeft = 10;
            upliftVan.SlipPlaneLeftGrid.GridXRight = 14;
            upliftVan.SlipPlaneRightGrid.GridXLeft = 16;
            upliftVan.SlipPlaneRightGrid.GridXRight = 24;
            Assert.AreEqual(2.5, upliftVan.XLeft, 1e-9);
            Assert.AreEqual(31.5, upliftVan.XRight, 1e-9);
        }

        /// <summary>
        /// The circles at the grid corners touch the tangent lines: with the grid top at 12 and
        /// the top tangent line at -1 the radius is 13; the circle around (10, 12) cuts the surface
        /// z = 2 at x = 10 -/+ sqrt(13^2 - 10^2) = 1.7 and 18.3, so the definition is valid. With
        /// the tangent lines at 6 and 5 (above the surface) the radii are 12 - 6 = 6 and 10 - 5 = 5:
        /// the circles stay above z = 6 and 5, none reaches the surface, which is an error.
        /// </summary>
        [Test]
        public void SlipCirclesThatMissTheSurfaceAreAnError()
        {
            var model = CreateModel();
            SetSlipCircle(model, -1, -3);
            Assert.IsEmpty(model.ValidateIntersectionCircleAndSurfaceLine());

            SetSlipCircle(model, 6, 5);
            var results = model.ValidateIntersectionCircleAndSurfaceLine();
            Assert.AreEqual(1, results.Length);
            Assert.AreEqual(ValidationResultType.Error, results[0].MessageType);
        }

        /// <summary>
        /// Tangent lines must lie within the geometry's heights (-20 to 2): a bottom line at -25 is
        /// below the minimum, a top line at 3 above the maximum; -1 and -3 are within.
        /// </summary>
        [Test]
        public void TangentLinesOutsideTheGeometryAreReported()
        {
            var model = CreateModel();
            SetSlipCircle(model, -1, -3);
            Assert.IsEmpty(model.ValidateSlipCircle());

            SetSlipCircle(model, 3, -25);
            var texts = model.ValidateSlipCircle().Select(r => r.Text).ToArray();
            Assert.AreEqual(2, texts.Length, string.Join(" | ", texts));
            StringAssert.Contains("TangentLineZTop  is outside geometry limits (-20", texts[0]);
            StringAssert.Contains("TangentLineZBottom  is outside geometry limits (-20", texts[1]);
        }

        /// <summary>
        /// A fixed point at x = 45 lies right of the geometry (x 0 to 40); its repair moves it onto
        /// the geometry's right edge, x = 40.
        /// </summary>
        [Test]
        public void RepairMovesAFixedPointOutsideTheGeometryToItsEdge()
        {
            var model = CreateModel();
            SetSlipCircle(model, -1, -3);
            model.SlipCircle.SlipCircleFixedPoint.UseFixedPoint = true;
            model.SlipCircle.SlipCircleFixedPoint.XFixed = 45;
            var result = (ValidationResult)model.ValidateSlipCircle().Single();
            result.Repair();
            Assert.AreEqual(40.0, model.SlipCircle.SlipCircleFixedPoint.XFixed, 1e-9);
        }

        /// <summary>
        /// A uniform load must start and end within the geometry (x 0 to 40): one from -5 to 10
        /// starts outside; one from 5 to 10 is valid.
        /// </summary>
        [Test]
        public void UniformLoadOutsideTheGeometryIsReported()
        {
            var model = CreateModel();
            var load = new UniformLoad { XStart = 5, XEnd = 10, Magnitude = 10 };
            model.UniformLoads.Add(load);
            Assert.IsEmpty(model.ValidateUniformLoads());

            load.XStart = -5;
            var results = model.ValidateUniformLoads();
            Assert.AreEqual(1, results.Length, string.Join(" | ", results.Select(r => r.Text)));
        }

        /// <summary>
        /// Deleting the last point of one of two slip planes takes it out of that plane only: the
        /// other plane keeps its three points.
        /// </summary>
        [Test]
        public void DeletingAPointOfOneSlipPlaneLeavesTheOthers()
        {
            var model = CreateModel();
            var first = new SlipPlane();
            first.Points.Add(new GeometryPoint(1, 0, 1));
            first.Points.Add(new GeometryPoint(2, 0, 0));
            first.Points.Add(new GeometryPoint(3, 0, 1));
            var second = new SlipPlane();
            var point = new GeometryPoint(5, 0, 1);
            second.Points.Add(new GeometryPoint(4, 0, 1));
            second.Points.Add(new GeometryPoint(4.5, 0, 0));
            second.Points.Add(point);
            model.SlipPlanes.Add(first);
            model.SlipPlanes.Add(second);

            model.HandleDelete(new System.Collections.Generic.List<IGeometryObject> { point });

            Assert.AreEqual(3, first.Points.Count);
            Assert.AreEqual(2, second.Points.Count);
            Assert.IsFalse(second.Points.Contains(point));
        }

        /// <summary>
        /// Clay whose undrained strength is calculated from the preconsolidation stress needs
        /// stresses: none gives a warning. A stress above the surface (z 3 over 2) is out of
        /// bounds, one at z = -5 lies on the clay-sand boundary; one at (20, -2) is right.
        /// </summary>
        [Test]
        public void PreconsolidationStressRules()
        {
            var model = CreateModel(ShearStrengthModel.CuCalculated);
            var results = model.ValidatePreconsolidationStresses();
            Assert.AreEqual(1, results.Length);
            Assert.AreEqual(ValidationResultType.Warning, results[0].MessageType);
            Assert.AreEqual("NO_PRE_CON_DATA", ((ValidationResult)results[0]).ID.Single());
            Assert.AreEqual("No preconsolidation stress is defined for soil profile P2D.", results[0].Text);

            model.SoilProfile.PreconsolidationStresses.Add(new PreConsolidationStress { X = 20, Z = -2 });
            Assert.IsEmpty(model.ValidatePreconsolidationStresses());

            model.SoilProfile.PreconsolidationStresses.Add(new PreConsolidationStress { X = 20, Z = 3 });
            model.SoilProfile.PreconsolidationStresses.Add(new PreConsolidationStress { X = 20, Z = -5 });
            var ids = model.ValidatePreconsolidationStresses().SelectMany(r => ((ValidationResult)r).ID).ToArray();
            Assert.AreEqual(new[] { PreConsolidationStressListValidator.DataOutOfBounds, PreConsolidationStressListValidator.DataOnLayerBoundary }, ids);

            // Without a soil on a layer nothing can be checked: one error.
            model.SoilProfile.Surfaces[0].Soil = null;
            results = model.ValidatePreconsolidationStresses();
            Assert.AreEqual(1, results.Length);
            Assert.AreEqual(ValidationResultType.Error, results[0].MessageType);
            Assert.AreEqual(PreConsolidationStressListValidator.CannotValidateMissingDataId, ((ValidationResult)results[0]).ID.Single());
        }

        /// <summary>
        /// The automatic definitions of the RTO model for a dike (toe at river (10, 0), crest from
        /// (14, 4) to (18, 4), toe at polder (24, 0)) on clay (0 to -5) over sand (-5 to -20), inward:
        /// the grid runs from the crest's polder side (x 18) to the polder toe (x 24), from 1 m above
        /// the crest (z 5) up by the depth from the crest to the top of the sand at the middle of
        /// the crest (4 - -5 = 9), to z 14; the tangent lines run from 2 m above the polder toe (2)
        /// down to the top of the sand (-5). One interval per metre: 6 in x, 9 in z, 7 tangent lines.
        /// The phreatic line runs from the river level (3) at x 0 to the polder level (-1) at x 40.
        /// </summary>
        [Test]
        public void AutomaticGridAndWaternetOfTheRtoModel()
        {
            var line = new SurfaceLine2 { Name = "Dike" };
            line.AddCharacteristicPoint(new GeometryPoint(0, 0, 0), CharacteristicPointType.SurfaceLevelOutside);
            line.AddCharacteristicPoint(new GeometryPoint(10, 0, 0), CharacteristicPointType.DikeToeAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(14, 0, 4), CharacteristicPointType.DikeTopAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(18, 0, 4), CharacteristicPointType.DikeTopAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(24, 0, 0), CharacteristicPointType.DikeToeAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(40, 0, 0), CharacteristicPointType.SurfaceLevelInside);
            var model = CreateModel(line);
            model.CalculationModel = CalculationModel.RTO;
            model.SlipCircle.Auto = true;
            model.Location.WaterLevelRiver = 3;
            model.Location.WaterLevelPolder = -1;

            model.UpdateAutomaticDefinitions();

            var grid = model.SlipCircle.SlipCircleGrid;
            Assert.AreEqual(new[] { 18.0, 24.0, 5.0, 14.0 }, new[] { grid.GridXLeft, grid.GridXRight, grid.GridZBottom, grid.GridZTop });
            Assert.AreEqual(6, grid.XIntervalNumber);
            Assert.AreEqual(9, grid.ZIntervalNumber);
            var tangentLine = model.SlipCircle.SlipCircleTangentLine;
            Assert.AreEqual(new[] { 2.0, -5.0 }, new[] { tangentLine.TangentLineZTop, tangentLine.TangentLineZBottom });
            Assert.AreEqual(7, tangentLine.TangentLineNumber);

            var phreaticLine = model.GeotechnicsData.CurrentWaternet.PhreaticLine;
            Assert.AreEqual(new[] { 0.0, 3.0, 40.0, -1.0 },
                            phreaticLine.Points.SelectMany(p => new[] { p.X, p.Z }).ToArray());
        }
    }
}
