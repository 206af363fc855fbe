/*
 * Two round-trip tests for the engine's XML input and output. Each builds an object graph, writes
 * it to an XML string with DamXmlSerialization, reads that string back, writes the result again
 * and checks that both strings are equal. It then checks chosen values one by one. The aliases
 * bind SurfaceLine, SurfaceLinePoint and the time-series names to the XmlInput types, so they do
 * not clash with the XmlOutput namespace, which is also imported.
 */
using System;
using NUnit.Framework;
using Quarovan.DamEngine.Io;
using Quarovan.DamEngine.Io.XmlInput;
using Quarovan.DamEngine.Io.XmlOutput;
using InputSurfaceLine = Quarovan.DamEngine.Io.XmlInput.SurfaceLine;
using InputSurfaceLinePoint = Quarovan.DamEngine.Io.XmlInput.SurfaceLinePoint;
using TimeSerie = Quarovan.DamEngine.Io.XmlInput.TimeSerie;
using TimeSerieEntries = Quarovan.DamEngine.Io.XmlInput.TimeSerieEntries;
using TimeSerieEntriesTimeSerieEntry = Quarovan.DamEngine.Io.XmlInput.TimeSerieEntriesTimeSerieEntry;

namespace Quarovan.Dam.Tests.EngineIo
{
    /// <summary>
    /// Neither test shares state or setup, so they can run in any order.
    /// </summary>
    [TestFixture]
    public class DamXmlSerializationTests
    {
        /// <summary>
        /// An input written to XML and read back holds the same content: writing it again gives
        /// the same text, and the values set here come back unchanged.
        /// </summary>
        [Test]
        public void InputWrittenAndReadBackHasSameContent()
        {
            // The names point at each other across the collections: location L1 uses surface line
            // SL1 and segment S1, S1 gives profile P1 a probability of 100, and P1's one layer
            // uses soil Clay. Only the values asserted below are checked; the links between the
            // names are not.
            var input = new Input
            {
                DamProjectType = InputDamProjectType.Operational,
                FailureMechanismSystemType = InputFailureMechanismSystemType.StabilityInside,
                StabilityModelType = InputStabilityModelType.UpliftVan,
                StabilityModelTypeSpecified = true,
                ProjectPath = @"c:\dam\project",
                Locations = new[] { new Location { Name = "L1", SurfaceLineName = "SL1", SegmentName = "S1",
                    ModelFactors = new LocationModelFactors { RequiredSafetyFactorPiping = 1.2, RequiredSafetyFactorPipingSpecified = true } } },
                SurfaceLines = new[] { new InputSurfaceLine { Name = "SL1", Points = new[]
                {
                    new InputSurfaceLinePoint { X = 0.0, Z = 1.5, PointType = 1 },
                    new InputSurfaceLinePoint { X = 12.25, Z = 4.0, PointType = 7 }
                } } },
                Soils = new[] { new Quarovan.DamEngine.Io.XmlInput.Soil { Name = "Clay", DilatancyType = SoilDilatancyType.MinusPhi } },
                Segments = new[] { new Quarovan.DamEngine.Io.XmlInput.Segment { Name = "S1", SoilGeometryProbabilities = new[]
                {
                    new SegmentSoilGeometryProbability { SoilProfileName = "P1", Probability = 100.0 }
                } } },
                SoilProfiles1D = new[] { new Quarovan.DamEngine.Io.XmlInput.SoilProfile1D { Name = "P1", BottomLevel = -20.0, Layers1D = new[]
                {
                    new SoilProfile1DLayer1D { Name = "L1", SoilName = "Clay", TopLevel = 1.5, IsAquifer = false }
                } } },
                OperationalInputTimeSeries = new[] { new TimeSerie { LocationId = "L1", ParameterId = "WaterLevel",
                    StartDateTime = new DateTime(2024, 1, 1), MissVal = -999.0,
                    Entries = new TimeSerieEntries { TimeSerieEntry = new[]
                    {
                        new TimeSerieEntriesTimeSerieEntry { DateTime = new DateTime(2024, 1, 1, 6, 0, 0), Value = 2.75 }
                    } } } }
            };

            // The whole graph goes to text in one call; nothing is written to disk.
            var xml = DamXmlSerialization.SaveInputAsXmlString(input);
            // The object read back is a new graph; the asserts below check it and not the
            // original.
            var readBack = DamXmlSerialization.LoadInputFromXmlString(xml);

            // Comparing the second write with the first catches any value the reader loses or
            // changes. A value that both the writer and the reader skip would not show up here,
            // which is why the asserts that follow check values directly.
            Assert.AreEqual(xml, DamXmlSerialization.SaveInputAsXmlString(readBack));
            Assert.AreEqual(InputDamProjectType.Operational, readBack.DamProjectType);
            // This value comes back only because StabilityModelTypeSpecified was set to true
            // above.
            Assert.AreEqual(InputStabilityModelType.UpliftVan, readBack.StabilityModelType);
            // Not marked as specified, so not written, so read back as not specified.
            Assert.IsFalse(readBack.PipingModelTypeSpecified);
            // The test checks for exact equality with no tolerance, so the double must come back
            // unchanged through its text form.
            Assert.AreEqual(1.2, readBack.Locations[0].ModelFactors.RequiredSafetyFactorPiping);
            Assert.AreEqual(12.25, readBack.SurfaceLines[0].Points[1].X);
            // PointType is a plain integer here, so 7 comes back as 7.
            Assert.AreEqual(7, readBack.SurfaceLines[0].Points[1].PointType);
            Assert.AreEqual(SoilDilatancyType.MinusPhi, readBack.Soils[0].DilatancyType);
            Assert.AreEqual("Clay", readBack.SoilProfiles1D[0].Layers1D[0].SoilName);
            // The entries sit under an Entries wrapper that holds the TimeSerieEntry array, so the
            // path goes through both levels.
            Assert.AreEqual(2.75, readBack.OperationalInputTimeSeries[0].Entries.TimeSerieEntry[0].Value);
        }

        /// <summary>
        /// An output written to XML and read back holds the same content. The slip circle keeps its
        /// derived (dual circle) type, values marked specified come back, and a value not marked
        /// specified is left out and reads back as not specified.
        /// </summary>
        [Test]
        public void OutputWrittenAndReadBackHasSameContent()
        {
            // ValidationResults is set to an empty array, not left null, so the assert at the end
            // can check that an empty list reads back as length 0.
            var output = new Output
            {
                ValidationResults = new Message[0],
                Results = new OutputResults
                {
                    CalculationMessages = new[] { new Message { MessageType = MessageMessageType.Warning, Message1 = "Dike1: No soil" } },
                    CalculationResults = new[]
                    {
                        new DesignResult
                        {
                            // CalculationResult is a plain integer code; the test only checks that
                            // 5 comes back.
                            LocationName = "L1", ScenarioName = "1", ProfileName = "P1", CalculationResult = 5,
                            PipingDesignResults = new DesignResultPipingDesignResults
                            {
                                UpliftFactor = 1.1, UpliftFactorSpecified = true, HeaveFactor = 3.0, HeaveFactorSpecified = false
                            },
                            StabilityDesignResults = new DesignResultStabilityDesignResults
                            {
                                SafetyFactor = 1.05, SafetyFactorSpecified = true,
                                StabilityModelType = DesignResultStabilityDesignResultsStabilityModelType.UpliftVan, StabilityModelTypeSpecified = true,
                                UpliftSituation = new UpliftSituation { IsUplift = true, Pl3MinUplift = 0.8 },
                                SlipCircleDefinition = new DualSlidingCircleMinimumSafetyCurveType
                                {
                                    ActiveCircleCenter = new Point2DType { X = 10.0, Z = 5.0 }, ActiveCircleRadius = 8.0,
                                    PassiveCircleCenter = new Point2DType { X = 20.0, Z = 5.0 }, PassiveCircleRadius = 6.5
                                }
                            }
                        }
                    },
                    OperationalStaticData = new OperationalStaticData { StabilityModel = OperationalStaticDataStabilityModel.Bishop },
                    OperationalOutputTimeSeries = new[]
                    {
                        new TimeSerieOutput { LocationId = "L1", Entries = new TimeSerieOutputEntries { TimeSerieEntryOutput = new[]
                        {
                            new TimeSerieOutputEntriesTimeSerieEntryOutput { DateTime = new DateTime(2024, 1, 1), Value = 1.3,
                                BishopCalculatedSlipPlane = new BishopCalculatedSlipPlaneType { Center = new Point2DType { X = 3.0, Z = 4.0 }, Radius = 5.0 } }
                        } } }
                    }
                }
            };

            var xml = DamXmlSerialization.SaveOutputAsXmlString(output);
            var readBack = DamXmlSerialization.LoadOutputFromXmlString(xml);

            // This is the same text check as for the input, now run over the output graph with its
            // derived slip circle type.
            Assert.AreEqual(xml, DamXmlSerialization.SaveOutputAsXmlString(readBack));
            // The empty array reads back as an array of length 0, so Length does not fail on null.
            Assert.AreEqual(0, readBack.ValidationResults.Length);
            Assert.AreEqual(MessageMessageType.Warning, readBack.Results.CalculationMessages[0].MessageType);
            Assert.AreEqual("Dike1: No soil", readBack.Results.CalculationMessages[0].Message1);
            var designResult = readBack.Results.CalculationResults[0];
            Assert.AreEqual(5, designResult.CalculationResult);
            Assert.IsTrue(designResult.PipingDesignResults.UpliftFactorSpecified);
            Assert.AreEqual(1.1, designResult.PipingDesignResults.UpliftFactor);
            // HeaveFactor was set to 3.0 with Specified false, so it was never written.
            Assert.IsFalse(designResult.PipingDesignResults.HeaveFactorSpecified);
            // The value was missing from the XML, so the field keeps the double default 0.0 and
            // not 3.0.
            Assert.AreEqual(0.0, designResult.PipingDesignResults.HeaveFactor);
            Assert.AreEqual(0.8, designResult.StabilityDesignResults.UpliftSituation.Pl3MinUplift);
            // If the reader had built any other slip circle type, this cast would throw and fail
            // the test.
            var dualCircle = (DualSlidingCircleMinimumSafetyCurveType) designResult.StabilityDesignResults.SlipCircleDefinition;
            Assert.AreEqual(20.0, dualCircle.PassiveCircleCenter.X);
            Assert.AreEqual(6.5, dualCircle.PassiveCircleRadius);
            Assert.AreEqual(OperationalStaticDataStabilityModel.Bishop, readBack.Results.OperationalStaticData.StabilityModel);
            // The Bishop slip plane sits deep inside a time-series entry. Its radius of 5.0 coming
            // back shows that this nested part was written and read.
            Assert.AreEqual(5.0, readBack.Results.OperationalOutputTimeSeries[0].Entries.TimeSerieEntryOutput[0].BishopCalculatedSlipPlane.Radius);
        }
    }
}
