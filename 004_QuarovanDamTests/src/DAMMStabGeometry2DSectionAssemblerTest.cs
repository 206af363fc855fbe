/*
 * Tests that the geometry-2D section assembler turns section parameters into XML and reads them
 * back. Before each test, TestSetup builds fresh parameters: a section x coordinate, a 2D geometry
 * name, and a one-dimensional profile of six layers made from three soils. The first test
 * serializes these with CreateDataTransferObject and saves a copy under TestResults. It then finds
 * elements by local name and compares each attribute with the value it came from. The second test
 * goes the other way: it loads a stored XML file through CreateOutputObject and checks values
 * known to be in that file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.IO.DtoAssembler;
using NUnit.Framework;
using Assert = NUnit.Framework.Assert;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DAMMStabGeometry2DSectionAssemblerTest
    {
        /// <summary>
        /// Written to the SoilGeometry2DFilename attribute of the Geometry2DSectionInput element
        /// and compared back from there.
        /// </summary>
        private const string cSoilGeometry2DName = "SoilGeometry2DName";
        private const string testDirectory = "TestResults";
        private const string testFileName = "DAMMStabGeometry2DSectionAssemblerTest.xml";

        private DAMMStabGeometry2DSectionAssembler assembler;
        private Geometry2DSectionParameters geometry2DSectionParameters;
        /// <summary>
        /// Absolute tolerance for the double comparisons that pass it; the XCoordinateSection and
        /// layer TopLevel checks use exact equality instead, so those values must survive the text
        /// round trip unchanged.
        /// </summary>
        private const double cTolerance = 0.00000001;

        /// <summary>
        /// Runs before every test, so each test gets a new assembler and new parameters and no
        /// state is shared between tests.
        /// </summary>
        [SetUp]

        public void TestSetup()
        {
            assembler = new DAMMStabGeometry2DSectionAssembler();
            geometry2DSectionParameters = new Geometry2DSectionParameters();

            //Fill structure with some properties

            geometry2DSectionParameters.XCoordinateSection = 65.4;

            geometry2DSectionParameters.SoilGeometry2DName = cSoilGeometry2DName;

            // Phreatic level -3.54 lies inside layer L2, between its top at -3.18 and L3's top at
            // -7.37; BottomLevel -25.3 is below the lowest top, -18.39.
            var profile = new SoilProfile1D
                              {
                                  Name = "SoilProfile1",
                                  X = 34534.34,
                                  Y = 49453.68,
                                  BottomLevel = -25.3,
                                  HasPhreaticLevel = true,
                                  PhreaticLevel = -3.54
                              };

            // Each soil object is shared by two layers (clay by L1 and L5, peat by L2 and L4, sand
            // by L3 and L6), so each soil name appears twice as a SoilID in the XML.
            var clay = new Soil("Clay", 20, 20);
            var peat = new Soil("Peat", 20, 20);
            var sand = new Soil("Sand", 20, 20);

            // Layers are added by descending TopLevel, and the first test pairs them with the XML
            // Layer elements by position, so this order is what is checked.
            SoilLayer1D layer = new SoilLayer1D
                                    {
                                        Id = "L1",
                                        Name = "Layer 1",
                                        TopLevel = -1.52,
                                        Soil = clay,
                                        IsAquifer = false
                                    };
            profile.Layers.Add(layer);

            layer = new SoilLayer1D
                        {
                            Id = "L2",
                            Name = "Layer 2",
                            TopLevel = -3.18,
                            Soil = peat,
                            IsAquifer = false
                        };
            profile.Layers.Add(layer);

            // L3 and L6 are the only layers with IsAquifer true; the test then expects
            // BottomSandLayerID and InBetweenSandLayerID attributes on the profile but no
            // InfiltrationLayerID.
            layer = new SoilLayer1D
                        {
                            Id = "L3",
                            Name = "Layer 3",
                            TopLevel = -7.37,
                            Soil = sand,
                            IsAquifer = true
                        };
            profile.Layers.Add(layer);

            layer = new SoilLayer1D
                        {
                            Id = "L4",
                            Name = "Layer 4",
                            TopLevel = -12.28,
                            Soil = peat,
                            IsAquifer = false
                        };
            profile.Layers.Add(layer);

            layer = new SoilLayer1D
                        {
                            Id = "L5",
                            Name = "Layer 5",
                            TopLevel = -15.62,
                            Soil = clay,
                            IsAquifer = false
                        };
            profile.Layers.Add(layer);

            layer = new SoilLayer1D
                        {
                            Id = "L6",
                            Name = "Layer 6",
                            TopLevel = -18.39,
                            Soil = sand,
                            IsAquifer = true
                        };
            profile.Layers.Add(layer);

            geometry2DSectionParameters.SoilProfile = profile;
        }

        /// <summary>
        /// Empty; all per-test state is built in TestSetup.
        /// </summary>
        [TestFixtureSetUp]

        public void TestFixtureSetup()
        {
        }

        [Test]

        public void CanCreateAndValidateDAMMStabGeometry2DSectionXML()
        {
            XDocument xml = assembler.CreateDataTransferObject(geometry2DSectionParameters);

            // CreateDirectory also succeeds when the folder exists, so repeated runs overwrite the
            // saved file.
            System.IO.Directory.CreateDirectory(testDirectory);
            // The path is relative to the working directory; the saved XML is not read back, only
            // kept for inspection.
            xml.Save(System.IO.Path.Combine(testDirectory, testFileName));

            // Collect 2DGeometrySection parameters
            XElement modelParameters = (from element in xml.Root.Descendants()
                                        where element.Name.LocalName == "Geometry2DSectionInput"
                                        select element).Single();

            //SoilGeometry2DFilename

            Assert.AreEqual(geometry2DSectionParameters.SoilGeometry2DName,
                            modelParameters.AttributeAs<string>("SoilGeometry2DFilename"), String.Format("{0}", "SoilGeometry2DFilename"));

            //XCoordinateSection

            Assert.AreEqual(geometry2DSectionParameters.XCoordinateSection,
                            modelParameters.AttributeAs<double>("XCoordinateSection"), String.Format("{0}", "XCoordinateSection"));

            // Collect 1DGeometrySection parameters
            IEnumerable<XElement> elements = from element in xml.Root.Descendants()
                                               where element.Name.LocalName == "Profile"
                                               select element;

            //Number of profiles

            Assert.AreEqual(1, elements.Count(), "Number of profiles");

            //Name

            XElement profileElement = (from element in elements
                                       select element).Single();

            // Presence is checked first so a missing attribute fails under its own name before
            // AttributeAs tries to read it.
            Assert.IsNotNull(profileElement.Attribute("Name"), String.Format("{0}", "Name"));

            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.Name,
                            profileElement.AttributeAs<string>("Name"), String.Format("{0}", "Name"));

            //XCoordinate

            Assert.IsNotNull(profileElement.Attribute("XCoordinate"), String.Format("{0}", "XCoordinate"));

            // Coordinates are doubles stored as text, so they are compared within cTolerance.
            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.X,
                            profileElement.AttributeAs<double>("XCoordinate"), cTolerance, String.Format("{0}", "XCoordinate"));

            //YCoordinate

            Assert.IsNotNull(profileElement.Attribute("YCoordinate"), String.Format("{0}", "YCoordinate"));

            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.Y,
                            profileElement.AttributeAs<double>("YCoordinate"), cTolerance, String.Format("{0}", "YCoordinate"));

            //PhreaticLevel

            Assert.IsNotNull(profileElement.Attribute("PhreaticLevel"), String.Format("{0}", "PhreaticLevel"));

            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.PhreaticLevel,
                            profileElement.AttributeAs<double>("PhreaticLevel"), cTolerance, String.Format("{0}", "PhreaticLevel"));

            //HasPhreaticLevel

            Assert.IsNotNull(profileElement.Attribute("HasPhreaticLevel"), String.Format("{0}", "HasPhreaticLevel"));

            // A bool has nothing to approximate, so this comparison is exact.
            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.HasPhreaticLevel,
                            profileElement.AttributeAs<bool>("HasPhreaticLevel"), String.Format("{0}", "HasPhreaticLevel"));

            //BottomLevel

            Assert.IsNotNull(profileElement.Attribute("BottomLevel"), String.Format("{0}", "BottomLevel"));

            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.BottomLevel,
                            profileElement.AttributeAs<double>("BottomLevel"), cTolerance, String.Format("{0}", "BottomLevel"));

            //BottomSandLayerID

            Assert.IsNotNull(profileElement.Attribute("BottomSandLayerID"), "BottomSandLayerID");

            //InBetweenSandLayerID

            Assert.IsNotNull(profileElement.Attribute("InBetweenSandLayerID"), "InBetweenSandLayerID");

            //InfiltrationLayerID

            Assert.IsNull(profileElement.Attribute("InfiltrationLayerID"), "InfiltrationLayerID");

            //profile layer collection tag

            IEnumerable<XElement> profileLayerCollection = from element in profileElement.Descendants()
                                                           where element.Name.LocalName == "Layers"
                                                           select element;

            // Descendants searches at every depth, so this requires exactly one Layers element
            // anywhere under the profile.
            Assert.AreEqual(1, profileLayerCollection.Count(), "profile layer collection tag");

            //Number of profile layers

            IEnumerable<XElement> layerElements = from element in profileLayerCollection.Descendants()
                                                  where element.Name.LocalName == "Layer"
                                                  select element;

            // Equal counts (six here) are what make the lockstep walk below safe to run without
            // checking MoveNext.
            Assert.AreEqual(geometry2DSectionParameters.SoilProfile.Layers.Count,
                            layerElements.Count(), "Number of profile layers");

            // compare profile layers

            IEnumerator<XElement> enumerator = layerElements.GetEnumerator();

            XElement layerElement;
            // Walks the model's layers and the XML Layer elements together, so the nth layer is
            // compared with the nth element.
            foreach (SoilLayer1D layer in geometry2DSectionParameters.SoilProfile.Layers)
            {
                enumerator.MoveNext();
                // Current is only valid after MoveNext has advanced the enumerator, so the two
                // steps must stay in this order.
                layerElement = enumerator.Current;

                //Id

                Assert.IsNotNull(layerElement.Attribute("ID"), String.Format("{0}", String.Format("ID of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer))));

                // IndexOf only labels the failure message; for L3 it gives "ID of layer #2".
                Assert.AreEqual(layer.Id,
                                layerElement.AttributeAs<string>("ID"), String.Format("ID of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer)));

                //SoilID

                Assert.IsNotNull(layerElement.Attribute("SoilID"), String.Format("{0}", String.Format("SoilID of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer))));

                // SoilID carries the soil's Name, for example "Clay" for both L1 and L5.
                Assert.AreEqual(layer.Soil.Name,
                                layerElement.AttributeAs<string>("SoilID"), String.Format("SoilID of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer)));

                //TopLevel

                Assert.IsNotNull(layerElement.Attribute("TopLevel"), String.Format("{0}", String.Format("TopLevel of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer))));

                // No tolerance is passed here, so TopLevel values such as -7.37 must parse back
                // exactly.
                Assert.AreEqual(layer.TopLevel,
                                layerElement.AttributeAs<double>("TopLevel"), String.Format("TopLevel of layer #{0}", geometry2DSectionParameters.SoilProfile.Layers.IndexOf(layer)));
            }
        }

        [Test]

        public void CanReadDAMMStabGeometry2DSectionXML()
        {
            // Relative Windows-style path, resolved against the test run's working directory.
            XDocument xml = XDocument.Load(@"TestData\ProfileOutput.xml");
            Geometry2DSectionParameters geometryoutput = assembler.CreateOutputObject(xml);

            // The expected values describe the loaded file: six layers, bottom at -10.0, phreatic
            // level present.
            Assert.AreEqual(6, geometryoutput.SoilProfile.Layers.Count);
            Assert.AreEqual(-10.0, geometryoutput.SoilProfile.BottomLevel, cTolerance);
            Assert.IsTrue(geometryoutput.SoilProfile.HasPhreaticLevel);
            // Index 3 is the fourth layer of the loaded profile.
            Assert.IsTrue(geometryoutput.SoilProfile.Layers[3].Name.Equals("DKN3"));
            Assert.AreEqual(-2.8, geometryoutput.SoilProfile.Layers[3].TopLevel, cTolerance);
            // 1D1.sti is the same geometry file that the converter tests cut at x 64.0, the
            // section x asserted on the next line.
            Assert.IsTrue(geometryoutput.SoilGeometry2DName.Equals(@"1D1.sti"));
            Assert.AreEqual(64.0, geometryoutput.XCoordinateSection, cTolerance);
        }
    }
}
