/*
 * Checks how SoilSurfaceProfile2D merges a 2D soil profile read from an .sti file with a surface
 * line given as a GeometryPointString, and separately checks that GeometryData.RegenerateGeometry
 * turns hand-built points and curves into the expected number of surfaces. Each combination test
 * loads a profile through ReadProfileFromStiFile and asserts that its geometry validates with no
 * results. It then builds one of the setup surface lines and assigns the dike material, the
 * profile and the surface line, in that order, before reading Surfaces and Geometry. The asserts
 * pin the number of resulting surfaces, the soil name of each surface by index, and that the
 * combined geometry's Left and Right equal the first and last X of the surface line. The two
 * DWP_17 tests also check outer loop point counts, and that both the input profile and the surface
 * line come out valid and unchanged in length.
 */
using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.MStab;
using Quarovan.MStab.IO.Classic;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Validation;
using NUnit.Framework;
using Quarovan.Geotechnics;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// Tests the combination of a <see cref="SoilProfile2D"/> and a surface line in <see cref="SoilSurfaceProfile2D"/>.
    /// </summary>
    [TestFixture]
    public class CombineSurfaceLineSoilProfile2DTest
    {
        /// <summary>
        /// Imports a <see cref="SoilProfile2D"/> from an .sti file.
        /// </summary>
        /// <param name="soilGeometry2DName">The file name of the .sti file.</param>
        /// <returns>
        /// The corresponding <see cref="SoilProfile2D"/>.
        /// </returns>
        private SoilProfile2D ReadProfileFromStiFile(string soilGeometry2DName)
        {
            // Declared outside the try so the finally block can reach it. It stays null if the
            // Converter constructor throws, and then Dispose is skipped.
            MStabProject mstabproject = null;
            try
            {
                Converter converter = new Converter();
                mstabproject = new MStabProject();
                // The converter reads the named file, and its result is stored on the project so
                // that its SoilProfile can be returned on the next line.
                mstabproject.Stability = converter.ConvertClassicMStab(soilGeometry2DName);
                return mstabproject.Stability.SoilProfile;
            }
            catch
            {
                // Any exception, including one from a missing or unreadable file, ends in null
                // rather than failing here, so every caller has to check for null itself.
                return null;
            }
            finally
            {
                // The finally block runs after the return expression on the success path has been
                // evaluated, so the project is disposed on both the success and the failure path.
                if (mstabproject != null)
                {
                    mstabproject.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates a very simple surface line, horizontally oriented, at the level of 5m.
        /// The surface line has only two points and is 100m long.
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupVerySimpleSurfaceLine()
        {
            // Two points at Z = 5.0 spanning X 0 to 100. The very simple test expects the combined
            // geometry's Left and Right to be exactly 0 and 100.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = 0, Z = 5.0},
                    new GeometryPoint() { X =100.0, Z = 5.0}
                }
            };
        }

        /// <summary>
        /// Creates a very simple surface line, horizontally oriented, at the level of 5m.
        /// The surface line has only two points and is 120m long, so it is wider
        /// than the soil profile (probably something about 100m long.)
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupWiderVerySimpleSurfaceLine()
        {
            // Runs 10 m past the 0–100 line at each end, from X -10 to 110, so the combined bounds
            // are expected to widen to -10 and 110 while the surface count stays at 8.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = -10.0, Z = 5.0},
                    new GeometryPoint() { X =110.0, Z = 5.0}
                }
            };
        }

        /// <summary>
        /// Creates a very simple surface line, horizontally oriented, at the level of 5m.
        /// The surface line has only two points and is 70-30=40m long, so it is clearly
        /// smaller than the soil profile (probably something about 100m long), and it is
        /// also cutting into it massively.
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupVerySmallerVerySimpleSurfaceLine()
        {
            // Spans only X 30 to 70. The matching test expects the combined geometry to be cut to
            // those bounds, with 4 surfaces and DikeMat at index 0.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = 30.0, Z = 5.0},
                    new GeometryPoint() { X =70.0, Z = 5.0}
                }
            };
        }

        /// <summary>
        /// Creates a very simple surface line, just as <see cref="SetupVerySmallerVerySimpleSurfaceLine"/>,
        /// but vertically low, at the level of 20m under the ground level minus 9m-ish of dike material.
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupVerySmallerVerySimpleSurfaceLineLowInProfile()
        {
            // Unlike the other simple lines, this one is not horizontal: Z rises from -20 at X 30
            // to -10 at X 70, a slope of 10/40 = 0.25. The matching test expects only Sand and
            // Loam to remain, so no DikeMat surface is created.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = 30.0, Z = -20.0},
                    new GeometryPoint() { X = 70.0, Z = -10.0}
                }
            };
        }

        /// <summary>
        /// Creates a very simple surface line, horizontally oriented, 80m long, consisting
        /// out of two points, placed at 10m &lt;= x &lt;= 90m, vertically 2cm over the soil profile.
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupSmallerVerySimpleSurfaceLineHighInProfile()
        {
            // Lies at Z = 1.5 across X 10 to 90. The matching test expects 5 surfaces, the last
            // two DikeMat, and checks the bounds to within 0.001.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = 10.0, Z = 1.5},
                    new GeometryPoint() { X = 90.0, Z = 1.5}
                }
            };
        }

        /// <summary>
        /// Creates a very simple surface line, horizontally oriented, 90m long, consisting
        /// out of two points, placed at 5m &lt;= x &lt;= 95m, vertically 2cm over the soil profile.
        /// </summary>
        /// <returns>The surface line</returns>
        private GeometryPointString SetupJustSmallerVerySimpleSurfaceLineHighInProfile()
        {
            // Same height as the 10–90 line but 5 m longer at each end. That change raises the
            // expected surface count from 5 to 9, with DikeMat at indices 5 and 6.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = 5.0, Z = 1.5},
                    new GeometryPoint() { X = 95.0, Z = 1.5}
                }
            };
        }

        /// <summary>
        /// Creates a more complicated surface line that is wider than the profile, with some points near to
        /// the profile surface.
        /// </summary>
        /// <returns>A complicated curved surface line, cutting (very near by) the soil profile on multiple
        /// spots)</returns>
        private GeometryPointString SetupWiderSurfaceLineNearProfile()
        {
            // Has 31 points from X -0.47 to 105.53. The pairs at 57.581/57.582 (1 mm apart in X, Z
            // dropping 0.02) and at 63.712/63.76 put near-vertical steps into the line. The first
            // and last X become the expected Left and Right of the combined geometry.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = -0.47, Z = 0.422},
                    new GeometryPoint() { X = 11.9, Z = 0.36},
                    new GeometryPoint() { X = 23.93, Z = 0.32},
                    new GeometryPoint() { X = 27.34, Z = 0.63},
                    new GeometryPoint() { X = 30.07, Z = 1.15},
                    new GeometryPoint() { X = 32.3, Z = 1.68},
                    new GeometryPoint() { X = 34.56, Z = 2.62},
                    new GeometryPoint() { X = 36.47, Z = 3.5},
                    new GeometryPoint() { X = 36.77, Z = 3.615},
                    new GeometryPoint() { X = 36.99, Z = 3.7},
                    new GeometryPoint() { X = 37.53, Z = 3.79},
                    new GeometryPoint() { X = 38.14, Z = 3.79},
                    new GeometryPoint() { X = 38.72, Z = 3.79},
                    new GeometryPoint() { X = 39.27, Z = 3.72},
                    new GeometryPoint() { X = 40.02, Z = 3.39},
                    new GeometryPoint() { X = 42.37, Z = 2.45},
                    new GeometryPoint() { X = 44.17, Z = 1.77},
                    new GeometryPoint() { X = 48.1, Z = 1.34},
                    new GeometryPoint() { X = 53.15, Z = 0.69},
                    new GeometryPoint() { X = 57.581, Z = 0.31},
                    new GeometryPoint() { X = 57.582, Z = 0.29},
                    new GeometryPoint() { X = 58.0, Z = 0.40},
                    new GeometryPoint() { X = 58.7, Z = 0.31},
                    new GeometryPoint() { X = 60.92, Z = 0.35},
                    new GeometryPoint() { X = 62.30, Z = 0.31},
                    new GeometryPoint() { X = 63.712, Z = 0.31},
                    new GeometryPoint() { X = 63.76, Z = 0.37},
                    new GeometryPoint() { X = 64.0, Z = 0.27},
                    new GeometryPoint() { X = 66.25, Z = 0.43},
                    new GeometryPoint() { X = 67.43, Z = 0.61},
                    new GeometryPoint() { X = 105.53, Z = 0.61}
                }
            };
        }

        /// <summary>
        /// Creates a more complicated surface line that is wider than the profile, with some points exactly the same as
        /// points belonging to the profile itself, etc.
        /// </summary>
        /// <returns>A complicated curved surface line, cutting (very near by, and sometimes exactly same as)the soil profile on multiple
        /// spots)</returns>
        private GeometryPointString SetupWiderSurfaceLineOnAndNearProfile()
        {
            // Uses the same X values as SetupWiderSurfaceLineNearProfile except the point at
            // 36.77, giving 30 points, and every Z is exactly 0.01 lower. Its first three points
            // equal p3, p6 and p7 in CreateTestGeometry.
            return new GeometryPointString()
            {
                Points =
                {
                    new GeometryPoint() { X = -0.47, Z = 0.412},
                    new GeometryPoint() { X = 11.9, Z = 0.35},
                    new GeometryPoint() { X = 23.93, Z = 0.31},
                    new GeometryPoint() { X = 27.34, Z = 0.62},
                    new GeometryPoint() { X = 30.07, Z = 1.14},
                    new GeometryPoint() { X = 32.3, Z = 1.67},
                    new GeometryPoint() { X = 34.56, Z = 2.61},
                    new GeometryPoint() { X = 36.47, Z = 3.49},
                    new GeometryPoint() { X = 36.99, Z = 3.69},
                    new GeometryPoint() { X = 37.53, Z = 3.78},
                    new GeometryPoint() { X = 38.14, Z = 3.78},
                    new GeometryPoint() { X = 38.72, Z = 3.78},
                    new GeometryPoint() { X = 39.27, Z = 3.71},
                    new GeometryPoint() { X = 40.02, Z = 3.38},
                    new GeometryPoint() { X = 42.37, Z = 2.44},
                    new GeometryPoint() { X = 44.17, Z = 1.76},
                    new GeometryPoint() { X = 48.1, Z = 1.33},
                    new GeometryPoint() { X = 53.15, Z = 0.68},
                    new GeometryPoint() { X = 57.581, Z = 0.3},
                    new GeometryPoint() { X = 57.582, Z = 0.28},
                    new GeometryPoint() { X = 58.0, Z = 0.39},
                    new GeometryPoint() { X = 58.7, Z = 0.30},
                    new GeometryPoint() { X = 60.92, Z = 0.34},
                    new GeometryPoint() { X = 62.30, Z = 0.30},
                    new GeometryPoint() { X = 63.712, Z = 0.30},
                    new GeometryPoint() { X = 63.76, Z = 0.36},
                    new GeometryPoint() { X = 64.0, Z = 0.26},
                    new GeometryPoint() { X = 66.25, Z = 0.42},
                    new GeometryPoint() { X = 67.43, Z = 0.6},
                    new GeometryPoint() { X = 105.53, Z = 0.6}
                }
            };
        }

        /// <summary>
        /// Unlike the other combination tests, this one disposes both the read profile and the
        /// combined profile through using blocks. It expects 8 surfaces, with Sand at index 0 and
        /// DikeMat at index 7.
        /// </summary>
        [Test]
        public void SurfaceLineIsLeadingVerySimpleTest()
        {
            using (var originalProfile = ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti"))
            using (var soilProfile = new SoilSurfaceProfile2D())
            {
                // ReadProfileFromStiFile returns null on any read failure, so this assert catches
                // a missing or broken test file before the geometry is touched.
                Assert.IsTrue(originalProfile != null);
                // ValidateGeometry returns a collection of validation results. Here and in every
                // later test, an empty collection is what counts as a valid geometry.
                var valRes = originalProfile.Geometry.ValidateGeometry();
                Assert.IsTrue(! valRes.Any());

                var ourTestSurfaceLine = this.SetupVerySimpleSurfaceLine();

                // The name "DikeMat" is how the asserts below tell surfaces filled with this
                // material apart from the soils carried over from the .sti profile.
                var prof = new Soil("DikeMat", 18.2, 15.4);
                soilProfile.DikeEmbankmentMaterial = prof;
                soilProfile.SoilProfile2D = originalProfile;
                // The surface line is set last, after the material and the profile, as in every
                // test in this class.
                soilProfile.SurfaceLine = ourTestSurfaceLine;
                
                Assert.AreEqual(8, soilProfile.Surfaces.Count());
                Assert.AreEqual("Sand", soilProfile.Surfaces[0].Soil.Name);
                Assert.AreEqual("DikeMat", soilProfile.Surfaces[7].Soil.Name);

                // Both bounds match the ends of the 0–100 surface line.
                Assert.AreEqual(0, soilProfile.Geometry.Left);
                Assert.AreEqual(100, soilProfile.Geometry.Right);
            }
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineWiderThanProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupWiderVerySimpleSurfaceLine();

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;
            
            Assert.AreEqual(8, soilProfile.Surfaces.Count());
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[7].Soil.Name);

            // The combined bounds follow the surface line beyond the profile on both sides, even
            // though the surface count is the same as for the 0–100 line.
            Assert.AreEqual(-10, soilProfile.Geometry.Left);
            Assert.AreEqual(110, soilProfile.Geometry.Right);
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineVerySmallerThanProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupVerySmallerVerySimpleSurfaceLine();

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;
            
            // The 30–70 line leaves only 4 surfaces, and the first of them is dike material.
            Assert.AreEqual(4, soilProfile.Surfaces.Count());
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[0].Soil.Name);

            Assert.AreEqual(30, soilProfile.Geometry.Left);
            Assert.AreEqual(70, soilProfile.Geometry.Right);
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineVerySmallerThanProfileLowInProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupVerySmallerVerySimpleSurfaceLineLowInProfile();

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;
            
            // With the line deep in the profile, only two surfaces remain and neither is DikeMat.
            Assert.AreEqual(2, soilProfile.Surfaces.Count());
            Assert.AreEqual("Sand", soilProfile.Surfaces[0].Soil.Name);
            Assert.AreEqual("Loam", soilProfile.Surfaces[1].Soil.Name);

            Assert.AreEqual(30, soilProfile.Geometry.Left);
            Assert.AreEqual(70, soilProfile.Geometry.Right);
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineSmallerThanProfileHighInProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupSmallerVerySimpleSurfaceLineHighInProfile();

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;
            
            Assert.AreEqual(5, soilProfile.Surfaces.Count());
            Assert.AreEqual("Sand", soilProfile.Surfaces[0].Soil.Name);
            Assert.AreEqual("Loam", soilProfile.Surfaces[1].Soil.Name);
            Assert.AreEqual("Soft Clay", soilProfile.Surfaces[2].Soil.Name);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[3].Soil.Name);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[4].Soil.Name);

            // These bounds are compared with a tolerance of 0.001, whereas the earlier simple
            // tests compare exactly.
            Assert.AreEqual(10.0, soilProfile.Geometry.Left, 0.001);
            Assert.AreEqual(90.0, soilProfile.Geometry.Right, 0.001);
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineJustSmallerThanProfileHighInProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupJustSmallerVerySimpleSurfaceLineHighInProfile();

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;
            
            // The 5–95 line yields 9 surfaces, and Loam comes first rather than the Sand seen in
            // the 10–90 case.
            Assert.AreEqual(9, soilProfile.Surfaces.Count());
            Assert.AreEqual("Loam", soilProfile.Surfaces[0].Soil.Name);
            Assert.AreEqual("Stiff Clay", soilProfile.Surfaces[1].Soil.Name);
            Assert.AreEqual("Medium Clay", soilProfile.Surfaces[2].Soil.Name);
            Assert.AreEqual("Soft Clay", soilProfile.Surfaces[3].Soil.Name);
            Assert.AreEqual("Medium Clay", soilProfile.Surfaces[4].Soil.Name);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[5].Soil.Name);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[6].Soil.Name);
            Assert.AreEqual("Sand", soilProfile.Surfaces[7].Soil.Name);
            Assert.AreEqual("Stiff Clay", soilProfile.Surfaces[8].Soil.Name);

            Assert.AreEqual(5.0, soilProfile.Geometry.Left, 0.001);
            Assert.AreEqual(95.0, soilProfile.Geometry.Right, 0.001);
        }

        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineWiderThanProfileVeyNearProfile()
        {
            // DWP_17 is a different profile from the one used by the simple tests, and its soil
            // names are the ones asserted below.
            var originalProfile = this.ReadProfileFromStiFile("TestData\\DWP_17.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupWiderSurfaceLineNearProfile();

            // The point count is recorded before the line is handed over. The final assert
            // compares against it, proving that combining adds no points to the caller's list and
            // removes none.
            int lengthOfSL = ourTestSurfaceLine.Points.Count;

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;

            // Validates the combined geometry first.
            valRes = soilProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());
            // Then revalidates the input profile, reached through soilProfile.SoilProfile2D, to
            // show the combination left it valid.
            valRes = soilProfile.SoilProfile2D.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            // Pins the order of the 14 surfaces, with DikeMat at indices 9, 10, 11 and 13.
            // OuterLoop is cast to GeometryPointString so that its point count can be checked for
            // each surface.
            Assert.AreEqual(14, soilProfile.Surfaces.Count());
            Assert.AreEqual("wl_zand WVP", soilProfile.Surfaces[0].Soil.Name);
            Assert.AreEqual(10, ((GeometryPointString)soilProfile.Surfaces[0].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen naast", soilProfile.Surfaces[1].Soil.Name);
            Assert.AreEqual(6, ((GeometryPointString)soilProfile.Surfaces[1].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen onder", soilProfile.Surfaces[2].Soil.Name);
            Assert.AreEqual(4, ((GeometryPointString)soilProfile.Surfaces[2].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[3].Soil.Name);
            Assert.AreEqual(4, ((GeometryPointString)soilProfile.Surfaces[3].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[4].Soil.Name);
            Assert.AreEqual(18, ((GeometryPointString)soilProfile.Surfaces[4].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen naast", soilProfile.Surfaces[5].Soil.Name);
            Assert.AreEqual(6, ((GeometryPointString)soilProfile.Surfaces[5].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[6].Soil.Name);
            Assert.AreEqual(9, ((GeometryPointString)soilProfile.Surfaces[6].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("zand los", soilProfile.Surfaces[7].Soil.Name);
            Assert.AreEqual(12, ((GeometryPointString)soilProfile.Surfaces[7].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("Klei antropogeen", soilProfile.Surfaces[8].Soil.Name);
            Assert.AreEqual(33, ((GeometryPointString)soilProfile.Surfaces[8].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[9].Soil.Name);
            Assert.AreEqual(39, ((GeometryPointString)soilProfile.Surfaces[9].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[10].Soil.Name);
            Assert.AreEqual(15, ((GeometryPointString)soilProfile.Surfaces[10].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[11].Soil.Name);
            Assert.AreEqual(7, ((GeometryPointString)soilProfile.Surfaces[11].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("Klei antropogeen", soilProfile.Surfaces[12].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[12].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[13].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[13].GeometrySurface.OuterLoop).Points.Count);

            // Compared exactly with no tolerance, against the first and last X of the surface
            // line.
            Assert.AreEqual(-0.47, soilProfile.Geometry.Left);
            Assert.AreEqual(105.53, soilProfile.Geometry.Right);

            Assert.AreEqual(lengthOfSL, ourTestSurfaceLine.Points.Count);
        }

        /// <summary>
        /// Uses the same profile as the previous test but the 0.01-lower line that touches profile
        /// points. Surfaces 4 and 8 get 17 and 28 outer-loop points instead of 18 and 33. DikeMat
        /// sits at indices 9, 10 and 12, with Klei antropogeen at 11 and 13.
        /// </summary>
        [Test]
        public void SurfaceLineIsLeadingWithSurfaceLineWiderThanProfileOnAndVeryNearProfile()
        {
            var originalProfile = this.ReadProfileFromStiFile("TestData\\DWP_17.sti");
            Assert.IsTrue(originalProfile != null);
            var valRes = originalProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            var ourTestSurfaceLine = this.SetupWiderSurfaceLineOnAndNearProfile();

            int lengthOfSL = ourTestSurfaceLine.Points.Count;

            var prof = new Soil("DikeMat", 18.2, 15.4);
            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;

            // Both the combined geometry and the input profile must still validate with no
            // results.
            valRes = soilProfile.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());
            valRes = soilProfile.SoilProfile2D.Geometry.ValidateGeometry();
            Assert.IsTrue(!valRes.Any());

            Assert.AreEqual(14, soilProfile.Surfaces.Count());
            Assert.AreEqual("wl_zand WVP", soilProfile.Surfaces[0].Soil.Name);
            Assert.AreEqual(10, ((GeometryPointString)soilProfile.Surfaces[0].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen naast", soilProfile.Surfaces[1].Soil.Name);
            Assert.AreEqual(6, ((GeometryPointString)soilProfile.Surfaces[1].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen onder", soilProfile.Surfaces[2].Soil.Name);
            Assert.AreEqual(4, ((GeometryPointString)soilProfile.Surfaces[2].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[3].Soil.Name);
            Assert.AreEqual(4, ((GeometryPointString)soilProfile.Surfaces[3].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[4].Soil.Name);
            Assert.AreEqual(17, ((GeometryPointString)soilProfile.Surfaces[4].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("veen naast", soilProfile.Surfaces[5].Soil.Name);
            Assert.AreEqual(6, ((GeometryPointString)soilProfile.Surfaces[5].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("klei duinkerke", soilProfile.Surfaces[6].Soil.Name);
            Assert.AreEqual(9, ((GeometryPointString)soilProfile.Surfaces[6].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("zand los", soilProfile.Surfaces[7].Soil.Name);
            Assert.AreEqual(12, ((GeometryPointString)soilProfile.Surfaces[7].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("Klei antropogeen", soilProfile.Surfaces[8].Soil.Name);
            Assert.AreEqual(28, ((GeometryPointString)soilProfile.Surfaces[8].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[9].Soil.Name);
            Assert.AreEqual(4, ((GeometryPointString)soilProfile.Surfaces[9].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[10].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[10].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("Klei antropogeen", soilProfile.Surfaces[11].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[11].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("DikeMat", soilProfile.Surfaces[12].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[12].GeometrySurface.OuterLoop).Points.Count);
            Assert.AreEqual("Klei antropogeen", soilProfile.Surfaces[13].Soil.Name);
            Assert.AreEqual(3, ((GeometryPointString)soilProfile.Surfaces[13].GeometrySurface.OuterLoop).Points.Count);

            Assert.AreEqual(-0.47, soilProfile.Geometry.Left);
            Assert.AreEqual(105.53, soilProfile.Geometry.Right);

            // As in the previous test, the caller's surface line keeps its original 30 points.
            Assert.AreEqual(lengthOfSL, ourTestSurfaceLine.Points.Count);
        }

        #region Tests mainly for the geometry builder

        /// <summary>
        /// Builds a small geometry by hand for RegenerateGeometry to turn into surfaces. Its curves
        /// close three regions: a 2 mm sliver p2–p3–p4, a thin sliver p4–p5–p6, and the larger
        /// region beneath them, which runs down to Z -2.5.
        /// </summary>
        private GeometryData CreateTestGeometry()
        {
            GeometryData geom = new GeometryData();

            // The middle coordinate is 0 for every point, so the geometry lies in the X–Z plane
            // like the surface lines.
            GeometryPoint p1 = new GeometryPoint(-0.47, 0, -2.5);
            geom.Points.Add(p1);
            GeometryPoint p2 = new GeometryPoint(-0.47, 0, +0.410);
            geom.Points.Add(p2);
            GeometryCurve g1 = new GeometryCurve(p1, p2);
            geom.Curves.Add(g1);
            // p3 lies 0.002 above p2 at the same X, so g2 is a 2 mm vertical edge. The curves g2,
            // g3 and g4 close the first sliver.
            GeometryPoint p3 = new GeometryPoint(-0.47, 0, +0.412);
            geom.Points.Add(p3);
            GeometryCurve g2 = new GeometryCurve(p2, p3);
            geom.Curves.Add(g2);
            GeometryPoint p4 = new GeometryPoint(-0.071, 0, +0.410);
            geom.Points.Add(p4);
            GeometryCurve g3 = new GeometryCurve(p2, p4);
            geom.Curves.Add(g3);
            GeometryCurve g4 = new GeometryCurve(p3, p4);
            geom.Curves.Add(g4);
            GeometryPoint p5 = new GeometryPoint(0, 0, +0.410);
            geom.Points.Add(p5);
            GeometryCurve g5 = new GeometryCurve(p4, p5);
            geom.Curves.Add(g5);
            GeometryPoint p6 = new GeometryPoint(11.9, 0, +0.350);
            geom.Points.Add(p6);
            GeometryCurve g6 = new GeometryCurve(p5, p6);
            geom.Curves.Add(g6);
            GeometryPoint p7 = new GeometryPoint(23.93, 0, +0.310);
            geom.Points.Add(p7);
            GeometryCurve g7 = new GeometryCurve(p6, p7);
            geom.Curves.Add(g7);
            // p8 and p9 form the vertical right edge at X 32.549. g10 and g11 then run along the
            // bottom at Z -2.5 through p10 at X 0.
            GeometryPoint p8 = new GeometryPoint(32.549, 0, -1.00);
            geom.Points.Add(p8);
            GeometryCurve g8 = new GeometryCurve(p7, p8);
            geom.Curves.Add(g8);
            GeometryPoint p9 = new GeometryPoint(32.549, 0, -2.50);
            geom.Points.Add(p9);
            GeometryCurve g9 = new GeometryCurve(p8, p9);
            geom.Curves.Add(g9);
            GeometryPoint p10 = new GeometryPoint(0, 0, -2.5);
            geom.Points.Add(p10);
            GeometryCurve g10 = new GeometryCurve(p9, p10);
            geom.Curves.Add(g10);
            GeometryCurve g11 = new GeometryCurve(p1, p10);
            geom.Curves.Add(g11);
            // g12 goes straight from p4 to p6. At X 0 it lies at about 0.41 - 0.06 × 0.071 /
            // 11.971 ≈ 0.40964, just under p5 at 0.410, so g5, g6 and g12 enclose a thin sliver
            // above g12. g12 also forms part of the top edge of the lower region.
            GeometryCurve g12 = new GeometryCurve(p4, p6);
            geom.Curves.Add(g12);
            
            // Rebox is called once the points and curves are in place, before the geometry is
            // returned.
            geom.Rebox();
            return geom;
        }

        /// <summary>
        /// Just a test to see the geometry builder is working
        /// </summary>
        [Test]
        public void GeneratorTest()
        {
            GeometryData data = CreateTestGeometry();
            // The generator is run on the hand-built points and curves. Rebox is called again
            // afterwards.
            data.RegenerateGeometry();
            data.Rebox();
            
            ValidationResult[] vr = data.ValidateGeometry();
            Assert.IsTrue(! vr.Any());

            // Three surfaces: the sliver closed by g2, g3 and g4, the sliver closed by g5, g6 and
            // g12, and the region bounded by g1, g3, g12, g7, g8, g9, g10 and g11.
            Assert.AreEqual(3, data.Surfaces.Count);
        }

        /// <summary>
        /// Keeps only the p4–p5–p6 sliver from CreateTestGeometry, with its three curves. Unlike
        /// CreateTestGeometry, it does not call Rebox, so the test calls it before regenerating.
        /// </summary>
        private GeometryData CreateVerySimpleTestGeometry()
        {
            GeometryData geom = new GeometryData();

            GeometryPoint p4 = new GeometryPoint(-0.071, 0, +0.410);
            geom.Points.Add(p4);
            GeometryPoint p5 = new GeometryPoint(0, 0, +0.410);
            geom.Points.Add(p5);
            GeometryCurve g3 = new GeometryCurve(p4, p5);
            geom.Curves.Add(g3);

            GeometryPoint p6 = new GeometryPoint(11.9, 0, +0.350);
            geom.Points.Add(p6);
            GeometryCurve g6 = new GeometryCurve(p5, p6);
            geom.Curves.Add(g6);

            GeometryCurve g12 = new GeometryCurve(p4, p6);
            geom.Curves.Add(g12);

            return geom;
        }

        /// <summary>
        /// Just a test to see the geometry builder is working
        /// </summary>
        [Test]
        public void GeneratorSimpleTest()
        {
            GeometryData data = CreateVerySimpleTestGeometry();
            data.Rebox();

            data.RegenerateGeometry();

            data.Rebox();
            
            ValidationResult[] vr = data.ValidateGeometry();
            Assert.IsTrue(! vr.Any());

            // A single closed triangle of three curves yields exactly one surface.
            Assert.AreEqual(1, data.Surfaces.Count);
        }

        #endregion

        [Test]
        public void TestLazyLoading()
        {
            // Unlike the other combination tests, this one does not assert that the profile was
            // read or that its geometry validates.
            var originalProfile = this.ReadProfileFromStiFile("TestData\\Base2DForCombination2DAndSurfaceLine.sti");
            var ourTestSurfaceLine = this.SetupVerySimpleSurfaceLine();
            var prof = new Soil("DikeMat", 18.2, 15.4);

            var soilProfile = new SoilSurfaceProfile2D();
            soilProfile.DikeEmbankmentMaterial = prof;
            soilProfile.SoilProfile2D = originalProfile;
            soilProfile.SurfaceLine = ourTestSurfaceLine;

            // The combined 2D profile is asked for a 1D profile with the argument 30, and that
            // profile must contain at least one layer.
            var prof1dCombo = soilProfile.GetSoilProfile1D(30);

            Assert.IsTrue(prof1dCombo.LayerCount > 0);

            // The first geometry surface of the original profile is passed together with the
            // original surface list, and the returned layer must have a soil.
            var origPhreaticLevelProfile = soilProfile.GetOriginalLayerFromOldSurfaces(originalProfile.Geometry.Surfaces.FirstOrDefault(), originalProfile.Surfaces);
            Assert.IsTrue(origPhreaticLevelProfile.Soil != null);
            // The combined geometry must still have curves after the 1D profile has been taken
            // from it.
            Assert.IsTrue(soilProfile.Geometry.Curves.Count > 0);
        }
    }
}
