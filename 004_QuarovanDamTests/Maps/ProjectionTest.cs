using DotSpatial.Projections;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Maps
{
    [TestFixture]
    public class ProjectionTest
    {
        [Test]
        public void ReprojectPoints_AmersfoortFromDutchGridToWgs84_GivesKnownPosition()
        {
            // The origin of the Dutch grid, RD (155000, 463000), lies at 52.15517440 N, 5.38720621 E
            // in WGS84/ETRS89 (published reference pair). The 7-parameter datum shift of EPSG:28992
            // is good to about a metre: 1e-5 degree is 1.1 m north and 0.7 m east.
            var xy = new[] { 155000.0, 463000.0 };
            Reproject.ReprojectPoints(xy, new double[1], KnownCoordinateSystems.Projected.NationalGrids.DutchRD,
                KnownCoordinateSystems.Geographic.World.WGS1984, 0, 1);

            Assert.AreEqual(5.38720621, xy[0], 1e-5);
            Assert.AreEqual(52.15517440, xy[1], 1e-5);
        }

        [Test]
        public void ReprojectPoints_OnlyTheGivenRangeOfPairs_IsChanged()
        {
            // Pair 0 is left alone (start index 1); pair 1 goes to WGS84 and back. The way back undoes the
            // datum shift by negating its small-angle parameters, which is good to a few centimetres.
            var xy = new[] { 1.0, 2.0, 155000.0, 463000.0 };
            ProjectionInfo rd = KnownCoordinateSystems.Projected.NationalGrids.DutchRD;
            ProjectionInfo wgs84 = KnownCoordinateSystems.Geographic.World.WGS1984;
            Reproject.ReprojectPoints(xy, null, rd, wgs84, 1, 1);
            Assert.AreEqual(new[] { 1.0, 2.0 }, new[] { xy[0], xy[1] });
            Reproject.ReprojectPoints(xy, null, wgs84, rd, 1, 1);
            Assert.AreEqual(155000.0, xy[2], 0.05);
            Assert.AreEqual(463000.0, xy[3], 0.05);
        }

        [Test]
        public void FromEsriString_DutchGridOfAShapeFile_EqualsKnownDutchGrid()
        {
            // A .prj as GIS programs write it: ESRI method name and no datum shift.
            const string prj = "PROJCS[\"RD_New\",GEOGCS[\"GCS_Amersfoort\",DATUM[\"D_Amersfoort\",SPHEROID[\"Bessel_1841\",6377397.155,299.1528128]]," +
                               "PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],PROJECTION[\"Double_Stereographic\"]," +
                               "PARAMETER[\"False_Easting\",155000.0],PARAMETER[\"False_Northing\",463000.0],PARAMETER[\"Central_Meridian\",5.38763888888889]," +
                               "PARAMETER[\"Scale_Factor\",0.9999079],PARAMETER[\"Latitude_Of_Origin\",52.15616055555555],UNIT[\"Meter\",1.0]]";
            ProjectionInfo projection = ProjectionInfo.FromEsriString(prj.Replace(",", ", "));

            Assert.AreEqual(KnownCoordinateSystems.Projected.NationalGrids.DutchRD, projection);
            Assert.AreNotEqual(KnownCoordinateSystems.Geographic.World.WGS1984, projection);
            Assert.AreEqual("RD_New", projection.Name);
            Assert.AreEqual("Double_Stereographic", projection.Transform.Name);
            Assert.AreEqual(1.0, projection.Unit.Meters);
            Assert.IsNull(KnownCoordinateSystems.Geographic.World.WGS1984.Transform);
        }

        [Test]
        public void FromProj4String_OwnProj4Text_GivesSameSystem()
        {
            ProjectionInfo rd = KnownCoordinateSystems.Projected.NationalGrids.DutchRD;
            Assert.AreEqual(rd, ProjectionInfo.FromProj4String(rd.ToProj4String()));
        }
    }
}
