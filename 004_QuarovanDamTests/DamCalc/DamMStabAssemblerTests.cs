/*
 * Builds the input of a stability calculation in memory, turns it into an XML document with
 * DamMStabAssembler, then checks that document in two ways. First it looks for specific elements
 * and attributes by their local name. Then it reads the whole document back into parameters with
 * the same assembler and compares each value with what was set. Writing and reading must use the
 * same assembler, because both sides rely on its element-name constants.
 */
using System.Linq;
using System.Xml.Linq;
using NUnit.Framework;
using Quarovan.Dam.Data;
using Quarovan.Dam.Data.Assemblers;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.DamCalc
{
    [TestFixture]
    public class DamMStabAssemblerTests
    {
        /// <summary>
        /// The input of a stability project: the parameters and geometry options, the location's
        /// name, the surface line's points, the PL-lines by type and the profile are written; the
        /// parameters, PL-lines and profile read back the same. Material for the shoulder is not
        /// set, so it is left out and reads back null.
        /// </summary>
        [Test]
        public void StabilityProjectInputIsWrittenAndReadBack()
        {
            // Two characteristic points, from (0, 0, 1) to (20, 0, 6). The written line's last
            // point is expected to carry X 20 and YCoord 6, so the point's third coordinate is
            // written as YCoord.
            var surfaceLine = new SurfaceLine2();
            surfaceLine.AddCharacteristicPoint(new GeometryPoint(0, 0, 1));
            surfaceLine.AddCharacteristicPoint(new GeometryPoint(20, 0, 6));
            // Only PL1 gets points. The other PL-line types stay empty, and PL2 is checked to read
            // back with zero points.
            var plLines = new PLLines();
            plLines.Lines[PLLineType.PL1].Points.Add(new PLLinePoint(0, 4));
            plLines.Lines[PLLineType.PL1].Points.Add(new PLLinePoint(20, 0.5));
            // Two layers with tops at 1 and -3 above a bottom of -10. The read-back order and top
            // levels must match these.
            var profile = new SoilProfile1D { Name = "P1", BottomLevel = -10 };
            profile.Layers.Add(new SoilLayer1D(new Soil("Clay", 17, 17), 1) { Id = "L1" });
            profile.Layers.Add(new SoilLayer1D(new Soil("Sand", 18, 20), -3) { Id = "L2" });
            var parameters = new FailureMechanismeParamatersMStab
            {
                Location = new Location("L1"), SurfaceLine = surfaceLine, PLLines = plLines, SoilProfile = profile,
                MStabParameters = { Model = MStabModelType.UpliftVan, ProjectFileName = "a.sti", SoilDatabaseName = "soils.mdb" }
            };
            // These options are reached through the parameters after the initializer has run.
            // MaterialForShoulder is never set, which is why its attribute is expected to be
            // absent.
            var options = parameters.MStabParameters.GeometryCreationOptions;
            options.SoilGeometryType = SoilGeometryType.SoilGeometry2D;
            options.SoilGeometry2DFilename = "g.sti";
            options.XOffsetSoilGeometry2DOrigin = -2.5;
            options.MaterialForDike = "Clay";
            options.IsDrySituation = true;
            var assembler = new DamMStabAssembler();

            // Serialising to text and parsing it again means the read-back uses only what survives
            // as XML, not the assembler's in-memory elements.
            XDocument document = XDocument.Parse(assembler.CreateDataTransferObject(parameters).ToString());

            var input = document.Root.Elements().Single(e => e.Name.LocalName == DamMStabAssembler.XmlElementDamMStabInput);
            Assert.AreEqual("L1", input.Attribute("LocationName").Value);
            Assert.IsNull(input.Attribute("MaterialForShoulder"));
            var surfacePoints = document.Root.Elements().Single(e => e.Name.LocalName == DamMStabAssembler.XmlElementSurfaceLine).Elements();
            // Compared as text, so the coordinates must be written without decimals or formatting:
            // "20" and "6".
            CollectionAssert.AreEqual(new[] { "20", "6" }, new[] { surfacePoints.Last().Attribute("XCoord").Value, surfacePoints.Last().Attribute("YCoord").Value });

            var read = assembler.CreateOutputObject(document);
            Assert.AreEqual(MStabModelType.UpliftVan, read.MStabParameters.Model);
            Assert.AreEqual("a.sti", read.MStabParameters.ProjectFileName);
            Assert.AreEqual("soils.mdb", read.MStabParameters.SoilDatabaseName);
            Assert.AreEqual(SoilGeometryType.SoilGeometry2D, read.MStabParameters.GeometryCreationOptions.SoilGeometryType);
            Assert.AreEqual("g.sti", read.MStabParameters.GeometryCreationOptions.SoilGeometry2DFilename);
            Assert.AreEqual(-2.5, read.MStabParameters.GeometryCreationOptions.XOffsetSoilGeometry2DOrigin);
            Assert.AreEqual("Clay", read.MStabParameters.GeometryCreationOptions.MaterialForDike);
            Assert.IsNull(read.MStabParameters.GeometryCreationOptions.MaterialForShoulder);
            Assert.IsTrue(read.MStabParameters.GeometryCreationOptions.IsDrySituation);
            // The PL1 points are flattened to X, Z pairs, so the expected sequence is 0, 4, 20,
            // 0.5.
            CollectionAssert.AreEqual(new[] { 0, 4, 20, 0.5 }, read.PLLines.Lines[PLLineType.PL1].Points.SelectMany(p => new[] { p.X, p.Z }));
            Assert.AreEqual(0, read.PLLines.Lines[PLLineType.PL2].Points.Count);
            CollectionAssert.AreEqual(new[] { "Clay", "Sand" }, read.SoilProfile.Layers.Select(l => l.Soil.Name));
            CollectionAssert.AreEqual(new[] { 1.0, -3 }, read.SoilProfile.Layers.Select(l => l.TopLevel));
        }
    }
}
