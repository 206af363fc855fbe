using System.Linq;
using System.Xml.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.IO.DtoAssembler;

namespace Quarovan.Dam.Tests.DamCalc
{
    /// <summary>
    /// The documents exchanged with the stability library: a 2D geometry section with its 1D
    /// profile, the boundaries of a 2D geometry, a profile with its layers.
    /// </summary>
    [TestFixture]
    public class AssemblerTests
    {
        /// <summary>
        /// Clay from 2 to -1, sand (aquifer) from -1 to -4, clay from -4 to -6, sand (aquifer) below
        /// to -10; the two clay layers share one soil.
        /// </summary>
        private static SoilProfile1D CreateProfile()
        {
            var clay = new Soil("Clay", 17, 17);
            var sand = new Soil("Sand", 18, 20);
            var profile = new SoilProfile1D { Name = "P1", X = 12.5, Y = -3, BottomLevel = -10 };
            profile.Layers.Add(new SoilLayer1D(clay, 2) { Name = "Top clay" });
            profile.Layers.Add(new SoilLayer1D(sand, -1) { Name = "Upper sand", IsAquifer = true });
            profile.Layers.Add(new SoilLayer1D(clay, -4) { Name = "Lower clay" });
            profile.Layers.Add(new SoilLayer1D(sand, -6) { Name = "Lower sand", IsAquifer = true });
            return profile;
        }

        [Test]
        public void SectionWithItsProfileIsWrittenAndReadBack()
        {
            var assembler = new DAMMStabGeometry2DSectionAssembler();
            var parameters = new Geometry2DSectionParameters { SoilGeometry2DName = "dike.sti", XCoordinateSection = 64.5, SoilProfile = CreateProfile() };
            for (int i = 0; i < 4; i++)
            {
                parameters.SoilProfile.Layers[i].Id = "L" + i;
            }

            var document = assembler.CreateDataTransferObject(parameters);

            // The lower sand is the bottom aquifer, the upper sand (clay above it) the aquifer in
            // between.
            var profileElement = document.Root.Elements().Single(e => e.Name.LocalName == "Profile");
            Assert.AreEqual("L3", profileElement.AttributeAs<string>("BottomSandLayerID"));
            Assert.AreEqual("L1", profileElement.AttributeAs<string>("InBetweenSandLayerID"));
            Assert.IsNull(profileElement.Attribute("InfiltrationLayerID"));

            var read = assembler.CreateOutputObject(XDocument.Parse(document.ToString()));
            Assert.AreEqual("dike.sti", read.SoilGeometry2DName);
            Assert.AreEqual(64.5, read.XCoordinateSection);
            Assert.AreEqual("P1", read.SoilProfile.Name);
            Assert.AreEqual(12.5, read.SoilProfile.X);
            Assert.AreEqual(-10, read.SoilProfile.BottomLevel);
            // The layers come back with their ids and top levels, the soil's name as their name.
            CollectionAssert.AreEqual(new[] { "L0", "L1", "L2", "L3" }, read.SoilProfile.Layers.Select(l => l.Id));
            CollectionAssert.AreEqual(new[] { "Clay", "Sand", "Clay", "Sand" }, read.SoilProfile.Layers.Select(l => l.Name));
            CollectionAssert.AreEqual(new[] { 2.0, -1, -4, -6 }, read.SoilProfile.Layers.Select(l => l.TopLevel));
        }

        [Test]
        public void SectionWithoutProfileHasOnlyItsInput()
        {
            var assembler = new DAMMStabGeometry2DSectionAssembler();
            var document = assembler.CreateDataTransferObject(new Geometry2DSectionParameters { SoilGeometry2DName = "a.sti" });

            Assert.AreEqual(1, document.Root.Elements().Count());
            Assert.IsNull(assembler.CreateOutputObject(document).SoilProfile);
        }

        [Test]
        public void BoundariesOfA2DGeometryAreReadAsLayers()
        {
            const string xml = "<DamMStabDoc xmlns='http://quarovan.nl/2008/DamMStabDocDefinition'><Geometry2DData>" +
                               "<Boundary BoundaryIndex='0' Soilname='Sand'><SurfacePoint XCoord='0' YCoord='-5'/><SurfacePoint XCoord='50' YCoord='-5.5'/></Boundary>" +
                               "<Boundary BoundaryIndex='1'><SurfacePoint XCoord='0' YCoord='0'/></Boundary>" +
                               "</Geometry2DData></DamMStabDoc>";

            var data = new DAMMStabGeometry2DDataAssembler().CreateOutputObject(XDocument.Parse(xml));

            Assert.AreEqual(2, data.LayerCount);
            Assert.AreEqual("Sand", data.GetLayer(0).soilName);
            Assert.AreEqual(50, data.GetLayer(0).boundaryLine.Points[1].X);
            Assert.AreEqual(-5.5, data.GetLayer(0).boundaryLine.Points[1].Z);
            // A boundary without a soil name has an empty one.
            Assert.AreEqual("", data.GetLayer(1).soilName);
            Assert.AreEqual(1, data.GetLayer(1).boundaryLine.Points.Count);
        }

        [Test]
        public void ProfileElementKeepsLayersAndSharesSoilsByName()
        {
            var assembler = new SoilProfileAssembler<SoilLayer1D, Soil>();
            var profile = CreateProfile();
            profile.Layers[0].Id = "A";

            var element = assembler.CreateDataTransferObject(profile);
            var layerElements = element.Descendants().Where(e => e.Name.LocalName == "Layer").ToList();
            // The layer's name is written as its ID, its soil as SoilID; its own id is not written.
            Assert.AreEqual("Top clay", layerElements[0].AttributeAs<string>("ID"));
            Assert.AreEqual("Clay", layerElements[0].AttributeAs<string>("SoilID"));
            Assert.IsNull(layerElements[0].Attribute("dummyID"));

            var read = assembler.CreateDomainObject(element);
            Assert.AreEqual("P1", read.Name);
            Assert.AreEqual(-3, read.Y);
            Assert.AreEqual(4, read.Layers.Count);
            Assert.AreEqual("Lower clay", read.Layers[2].Name);
            Assert.AreEqual(-4, read.Layers[2].TopLevel);
            Assert.IsTrue(read.Layers[3].IsAquifer);
            // Layers of the same soil name share one soil.
            Assert.AreSame(read.Layers[0].Soil, read.Layers[2].Soil);
            Assert.AreEqual("Sand", read.Layers[1].Soil.Name);
        }
    }
}
