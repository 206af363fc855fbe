/*
 * Builds the same macrostability project in two ways and compares the results. One way goes
 * through StabilityCalculator, which writes an MStab XML document, has StabilityServiceAgent
 * create the classic project file from it, and converts that file back into an MStabProject. The
 * other way goes directly through StabilityProjectObjectCreator.CreateMacroStabilityProject. Both
 * projects are saved as .dsx files next to the .sti name, and the helper methods then compare
 * their geometry surface counts, surface line points, soils and uniform loads. File names come
 * from DetermineCalculationFilename, which joins location, scenario, profile and iteration and
 * replaces characters that do not belong in a file name.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.MStab;
using Quarovan.MStab.IO.Classic;
using Quarovan.Soilbase;
using Quarovan.Standard.EventPublisher;
using NUnit.Framework;
using Quarovan.Dam.TestHelper;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class StabilityProjectObjectCreatorTests
    {
        [Test]
        [Ignore("This test only proves that the .NET Stability kernel is connected to the DAM stability kernel. It shows the results are not identical")]
        public void MstabProjectCreation_ByDotNetAndByDelphi_ShouldContainEqualObjects()
        {
            //arrange
            using (var location = new Location())
            {
                // The scenario is built around the using-scoped location, and its traffic load of
                // 10.0 also reaches the object creator through StabilityProjectParameterValues, so
                // both projects get the same load.
                Scenario scenario = FactoryForStabilityTests.CreateScenarioForLocation(location, null);

                scenario.Location.TrafficLoad = 10.0;
                SoilProfile1D soilProfile = FactoryForStabilityTests.CreateSoilProfile();
                using (StabilityCalculator stabilityCalculator = SetupStabilityCalculator())
                {
                    // With iteration 0 the name ends in _Ite(0), and .sti is appended after
                    // sanitizing, so that dot is the only one in the name.
                    string stabilityProjectFilename = GetProjectFilename(soilProfile, scenario);
                    using (MStabProject stabilityProjectDelphi = CreateStabilityProjectDelphi(scenario,
                                                                                              stabilityCalculator,
                                                                                              stabilityProjectFilename,
                                                                                              soilProfile))
                    {
                        //save dsx file
                        var folder = stabilityProjectFilename.Replace(".sti", "");
                        stabilityCalculator.SaveStabilityProjectToDsxFile(folder + "delphi.dsx", stabilityProjectDelphi);

                        var stabilityProjectParameterValues = new StabilityProjectParameterValues
                        {
                            TrafficLoad = scenario.Location.TrafficLoad,
                        };
                        var mostabilityParameters = new FailureMechanismeParamatersMStab();
                        mostabilityParameters.Clone();

                        var projectObjectCreator = new StabilityProjectObjectCreator();
                        // The object creator gets the scenario's river level, the same value
                        // passed to CreateMStabXmlDoc for the classic project.
                        var stabilityProjectDotNet = projectObjectCreator.CreateMacroStabilityProject(
                            scenario,
                            soilProfile,
                            mostabilityParameters,
                            scenario.RiverLevel,
                            stabilityProjectParameterValues);
                        //save dsx file
                        try
                        {
                            // The .NET project is not in a using block, so the finally below
                            // disposes it even when a save or an assertion throws.
                            stabilityCalculator.SaveStabilityProjectToDsxFile(folder + "NET.dsx", stabilityProjectDotNet);

                            //assert
                            //soilprofile identical? 
                            Assert.AreEqual(stabilityProjectDelphi.Geometry.Surfaces.Count, stabilityProjectDotNet.Geometry.Surfaces.Count);

                            //surface line identical?
                            CompareSurfaceLines(stabilityProjectDelphi, stabilityProjectDotNet);

                            //soils identical?
                            CompareSoils(stabilityProjectDelphi, stabilityProjectDotNet);

                            // The slip circle grid is checked only on the .NET project, where
                            // GridXNumber and GridZNumber must both be 11.
                            Assert.AreEqual(11, stabilityProjectDotNet.Stability.SlipCircle.SlipCircleGrid.GridXNumber);
                            Assert.AreEqual(11, stabilityProjectDotNet.Stability.SlipCircle.SlipCircleGrid.GridZNumber);
                            //loads identical?
                            CompareLoads(stabilityProjectDelphi, stabilityProjectDotNet);
                        }
                        finally
                        {
                            if (stabilityProjectDotNet != null)
                            {
                                stabilityProjectDotNet.Dispose();
                            }
                        }
                    }
                }
            }
        }

        private void CompareLoads(MStabProject stabilityProjectDelphi, MStabProject stabilityProjectDotNet)
        {
            // The counts are compared first, so indexing the .NET loads with the classic project's
            // index stays in range. Each pair must then have exactly equal XStart and XEnd, with
            // no tolerance.
            Assert.AreEqual(stabilityProjectDelphi.Stability.UniformLoads.Count, stabilityProjectDotNet.Stability.UniformLoads.Count);

            for (int tel = 0; tel < stabilityProjectDelphi.Stability.UniformLoads.Count; tel++)
            {
                Assert.AreEqual(stabilityProjectDelphi.Stability.UniformLoads[tel].XStart, stabilityProjectDotNet.Stability.UniformLoads[tel].XStart);
                Assert.AreEqual(stabilityProjectDelphi.Stability.UniformLoads[tel].XEnd, stabilityProjectDotNet.Stability.UniformLoads[tel].XEnd);
            }
        }

        private static void CompareSoils(MStabProject stabilityProjectDelphi, MStabProject stabilityProjectDotNet)
        {
            var isSoilFound = false;
            foreach (var dotNetSurface in stabilityProjectDotNet.Stability.SoilProfile.Surfaces)
            {
                // The candidate classic surfaces are those whose outer loop has the same number of
                // points as the .NET surface, and point containment is tested within 0.1.
                var equalNumberOfPoints =
                    stabilityProjectDelphi.Stability.SoilProfile.Surfaces.Where(
                        soilLayer2D =>
                        soilLayer2D.GeometrySurface.OuterLoop.Points.Count == dotNetSurface.GeometrySurface.OuterLoop.Points.Count);
                foreach (var delphiSurface in equalNumberOfPoints)
                {
                    foreach (var geometryPoint in dotNetSurface.GeometrySurface.OuterLoop.Points)
                    {
                        isSoilFound =
                            delphiSurface.GeometrySurface.OuterLoop.ContainsPoint(
                                new Mathematics.Point3D(geometryPoint.X, geometryPoint.Y, geometryPoint.Z), 0.1);
                    }

                    // On a match the soil names and aquifer flags must agree, and break stops at
                    // the first matching classic surface for this .NET surface.
                    if (isSoilFound)
                    {
                        string message = string.Format(".NET soil {0} did not match Delphi soil {1}", dotNetSurface.Soil.Name, delphiSurface.Soil.Name);
                        //compare names and set aquifer state
                        Assert.AreEqual(delphiSurface.Soil.Name, dotNetSurface.Soil.Name, message);
                        Assert.AreEqual(delphiSurface.IsAquifer, dotNetSurface.IsAquifer, message);
                        Console.WriteLine("matched soil names: " + delphiSurface.Soil.Name);
                        break;
                    }
                }
            }
        }

        private static void CompareSurfaceLines(MStabProject stabilityProjectDelphi, MStabProject stabilityProjectDotNet)
        {
            // Only one direction is checked: every .NET point must lie on the classic surface line
            // within 0.1, and classic points without a .NET counterpart do not fail the test.
            foreach (var geometryPoint in stabilityProjectDotNet.Stability.SurfaceLine2.Geometry.Points)
            {
                Assert.IsTrue(
                    stabilityProjectDelphi.Stability.SurfaceLine2.Geometry.ContainsPoint(
                        new Mathematics.Point3D(geometryPoint.X, geometryPoint.Y, geometryPoint.Z), 0.1));
            }

            // Both point lists are printed as X and Z pairs so that differences can be read in the
            // test output.
            Console.WriteLine("delphi surfaceline points count: " + stabilityProjectDelphi.Stability.SurfaceLine2.Geometry.Count);
            foreach (var geometryPoint in stabilityProjectDelphi.Stability.SurfaceLine2.Geometry.Points)
            {
                Console.WriteLine("X: " + geometryPoint.X + " Z: " + geometryPoint.Z);
            }

            Console.WriteLine(".NET surfaceline points count: " + stabilityProjectDotNet.Stability.SurfaceLine2.Geometry.Count);
            foreach (var geometryPoint in stabilityProjectDotNet.Stability.SurfaceLine2.Geometry.Points)
            {
                Console.WriteLine("X: " + geometryPoint.X + " Z: " + geometryPoint.Z);
            }
        }

        private static MStabProject CreateStabilityProjectDelphi(Scenario scenario,
                                                                 StabilityCalculator stabilityCalculator,
                                                                 string stabilityProjectFilename,
                                                                 SoilProfile soilProfile)
        {
            var surfaceLine = scenario.Location.SurfaceLine2;
            MStabProject stabilityProjectDelphi = null;
            // The whole classic project is built with event publishing suppressed.
            // stabilityProjectDelphi is assigned inside the lambda and returned after
            // InvokeWithoutPublishingEvents returns.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                                 {
                                                                     var xDoc = stabilityCalculator.CreateMStabXmlDoc(
                                                                         stabilityProjectFilename,
                                                                         scenario, soilProfile, null,
                                                                         scenario.RiverLevel, null, surfaceLine);
                                                                     // The XML is also saved under the .sti name with
                                                                     // .xml added, for example
                                                                     // Loc(X)_Sce(1)_Pro(P)_Ite(0).sti.xml.
                                                                     xDoc.Save(stabilityProjectFilename + ".xml");

                                                                     using (var agent = new StabilityServiceAgent())
                                                                     {
                                                                         // The agent is given the XML text and is disposed
                                                                         // right after. The converter then reads the classic
                                                                         // file named stabilityProjectFilename into the
                                                                         // Stability part of a new MStabProject.
                                                                         agent.CreateProjectFile(xDoc.ToString());
                                                                     }

                                                                     var converter = new Converter();
                                                                     stabilityProjectDelphi = new MStabProject();
                                                                     stabilityProjectDelphi.Stability =
                                                                         converter.ConvertClassicMStab(
                                                                             stabilityProjectFilename);
                                                                 });

            return stabilityProjectDelphi;
        }

        private static string GetProjectFilename(SoilProfile soilProfile, Scenario scenario)
        {
            int iteration = 0;
            // The soil profile's name serves as the profile part of the file name.
            string calculationModelName = soilProfile.Name;
            string calculationFilename =
                DetermineCalculationFilename(scenario.Location.Name,
                                             scenario.LocationScenarioID,
                                             calculationModelName,
                                             iteration);
            var stabilityProjectFilename = calculationFilename + ".sti";
            return stabilityProjectFilename;
        }

        private static StabilityCalculator SetupStabilityCalculator()
        {
            var modelParametersForPlLines = new ModelParametersForPLLines();
            var mStabParameters = FactoryForStabilityTests.CreateMStabParameters();
            // The specification is set to StabilityInside, and its MStab parameters are set to
            // NoZones before the calculator is built from them.
            var damCalculationSpecification = new DamFailureMechanismeCalculationSpecification
                                                  {
                                                      FailureMechanismSystemType = FailureMechanismSystemType.StabilityInside
                                                  };
            damCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters = mStabParameters;
            damCalculationSpecification.FailureMechanismeParamatersMStab.MStabParameters.ZonesType =
                MStabZonesType.NoZones;

            // The two casts on null let the compiler pick the constructor overload by the types of
            // those parameters. Both executable paths are relative to the working folder.
            var stabilityCalculator = new StabilityCalculator(
                damCalculationSpecification.FailureMechanismeParamatersMStab,
                ProgramType.MStab,
                modelParametersForPlLines,
                10.0,
                1.0,
                1.1,
                @".\DGeoStability.exe",
                @".\DGeoStability.exe",
                null,
                null,
                (SoilbaseDB)null,
                (SoilList)null,
                ProbabilisticType.Deterministic);
            return stabilityCalculator;
        }

        public static string DetermineCalculationFilename(string locationName, string scenarioName,
                                                          string soilGeometryName, int iterationIndex)
        {
            string calculationFilename;
            // A negative iteration index leaves out the _Ite part, while zero and above add it, so
            // GetProjectFilename with iteration 0 gets the suffix.
            if (iterationIndex < 0)
            {
                calculationFilename = string.Format("Loc({0})_Sce({1})_Pro({2})", locationName,
                                                    scenarioName, soilGeometryName);
            }
            else
            {
                calculationFilename = string.Format("Loc({0})_Sce({1})_Pro({2})_Ite({3})",
                                                    locationName, scenarioName,
                                                    soilGeometryName, iterationIndex);
            }
            // Backslash, slash, colon, asterisk, question mark, double and single quotes, angle
            // brackets, pipe and dot each become an underscore, while parentheses stay. For
            // example, location A.1/B, scenario 2, profile P and iteration 0 give
            // Loc(A_1_B)_Sce(2)_Pro(P)_Ite(0).
            return Regex.Replace(calculationFilename, @"[\\\/:\*\?""'<>|.]", "_");
        }
    }
}
