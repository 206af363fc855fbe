using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;

namespace Quarovan.Dam.Tests
{
    /// <summary>
    /// The surface lines of the first commit's PLLinesCreatorTest parts (src/PLLinesCreatorTest*.cs).
    /// </summary>
    public partial class PLLinesCreatorTest
    {
        /// <summary>
        /// Outside (0, 2), toe at river (1, 2), crest (4, 5) to (7, 5), toe at polder (10, 1),
        /// inside (12, 1): a river level of 4 meets the outer slope at X 3.
        /// </summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDike()
        {
            var line = FactoryForSurfaceLineTests.CreateLine("SimpleDike");
            FactoryForSurfaceLineTests.Add(line, 0, 2, CharacteristicPointType.SurfaceLevelOutside);
            FactoryForSurfaceLineTests.Add(line, 1, 2, CharacteristicPointType.DikeToeAtRiver);
            FactoryForSurfaceLineTests.Add(line, 4, 5, CharacteristicPointType.DikeTopAtRiver);
            FactoryForSurfaceLineTests.Add(line, 7, 5, CharacteristicPointType.DikeTopAtPolder);
            FactoryForSurfaceLineTests.Add(line, 10, 1, CharacteristicPointType.DikeToeAtPolder);
            FactoryForSurfaceLineTests.Add(line, 12, 1, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// Dike: outside (0, 0), toe (10, 0), crest (20, 5) to (25, 5), toe (30, 0); a ditch 1 m
        /// deep from 35 to 38.5 (bottom 36 to 38; the level -0.5 meets its dike side at 35.5),
        /// a non-water-retaining object 1 m deep from 45.5 to 48.5 (bottom 46 to 48), inside
        /// (100, 0). A low river level of 1 meets the slope at X 12.
        /// </summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDikeWithNWOAndDitchLeftAtPolderSide()
        {
            var line = CreateDikeForNWO("SimpleDikeWithNWOAndDitchLeftAtPolderSide");
            AddDitch(line, 35);
            AddNWO(line, 45.5, 0, -1);
            FactoryForSurfaceLineTests.Add(line, 100, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>The dike above with only the ditch (35 to 38.5).</summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDikeWithDitchAtPolderSide()
        {
            var line = CreateDikeForNWO("SimpleDikeWithDitchAtPolderSide");
            AddDitch(line, 35);
            FactoryForSurfaceLineTests.Add(line, 100, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// The dike above with only the object (35.5 to 38.5, bottom -2; the surface falls from
        /// the toe to -1.5 at its start).
        /// </summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDikeWithNWOAtPolderSide()
        {
            var line = CreateDikeForNWO("SimpleDikeWithNWOAtPolderSide");
            AddNWO(line, 35.5, 0, -2, -1.5);
            FactoryForSurfaceLineTests.Add(line, 100, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// The dike above with the object (35.5 to 38.5, bottom -1; the surface falls from the toe
        /// to -0.5 at its start, so the level -0.5 meets the surface there) before the ditch (45
        /// to 48.5).
        /// </summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDikeWithNWOAndDitchRightAtPolderSide()
        {
            var line = CreateDikeForNWO("SimpleDikeWithNWOAndDitchRightAtPolderSide");
            AddNWO(line, 35.5, 0, -1, -0.5);
            AddDitch(line, 45);
            FactoryForSurfaceLineTests.Add(line, 100, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// A non-water-retaining object in the foreland, 1 m deep (from 5 at 0 down to -1 between
        /// 6 and 8, up to 9 at 0), then the dike: toe (10, 0), crest (20, 5) to (25, 5), toe
        /// (30, 0), inside (100, 0). A level of -0.5 meets the surface from (0, -3) at X 4.1667.
        /// </summary>
        private static SurfaceLine2 CreateSurfacelineSimpleDikeWithNWOAtRiverSide()
        {
            var line = FactoryForSurfaceLineTests.CreateLine("SimpleDikeWithNWOAtRiverSide");
            FactoryForSurfaceLineTests.Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            FactoryForSurfaceLineTests.Add(line, 5, 0, CharacteristicPointType.NonWaterRetainingObjectPoint1);
            FactoryForSurfaceLineTests.Add(line, 6, -1, CharacteristicPointType.NonWaterRetainingObjectPoint2);
            FactoryForSurfaceLineTests.Add(line, 8, -1, CharacteristicPointType.NonWaterRetainingObjectPoint3);
            FactoryForSurfaceLineTests.Add(line, 9, 0, CharacteristicPointType.NonWaterRetainingObjectPoint4);
            FactoryForSurfaceLineTests.Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            FactoryForSurfaceLineTests.Add(line, 20, 5, CharacteristicPointType.DikeTopAtRiver);
            FactoryForSurfaceLineTests.Add(line, 25, 5, CharacteristicPointType.DikeTopAtPolder);
            FactoryForSurfaceLineTests.Add(line, 30, 0, CharacteristicPointType.DikeToeAtPolder);
            FactoryForSurfaceLineTests.Add(line, 100, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        private static SurfaceLine2 CreateDikeForNWO(string name)
        {
            var line = FactoryForSurfaceLineTests.CreateLine(name);
            FactoryForSurfaceLineTests.Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            FactoryForSurfaceLineTests.Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            FactoryForSurfaceLineTests.Add(line, 20, 5, CharacteristicPointType.DikeTopAtRiver);
            FactoryForSurfaceLineTests.Add(line, 25, 5, CharacteristicPointType.DikeTopAtPolder);
            FactoryForSurfaceLineTests.Add(line, 30, 0, CharacteristicPointType.DikeToeAtPolder);
            return line;
        }

        /// <summary>
        /// A ditch 1 m deep and 3.5 m wide from x (bottom from x + 1 to x + 3; the level -0.5 meets
        /// its dike side at x + 0.5).
        /// </summary>
        private static void AddDitch(SurfaceLine2 line, double x)
        {
            FactoryForSurfaceLineTests.Add(line, x, 0, CharacteristicPointType.DitchDikeSide);
            FactoryForSurfaceLineTests.Add(line, x + 1, -1, CharacteristicPointType.BottomDitchDikeSide);
            FactoryForSurfaceLineTests.Add(line, x + 3, -1, CharacteristicPointType.BottomDitchPolderSide);
            FactoryForSurfaceLineTests.Add(line, x + 3.5, 0, CharacteristicPointType.DitchPolderSide);
        }

        /// <summary>
        /// An object 3 m wide from x at level z (zStart at its start when given; bottom at zBottom
        /// from x + 0.5 to x + 2.5).
        /// </summary>
        private static void AddNWO(SurfaceLine2 line, double x, double z, double zBottom, double? zStart = null)
        {
            FactoryForSurfaceLineTests.Add(line, x, zStart ?? z, CharacteristicPointType.NonWaterRetainingObjectPoint1);
            FactoryForSurfaceLineTests.Add(line, x + 0.5, zBottom, CharacteristicPointType.NonWaterRetainingObjectPoint2);
            FactoryForSurfaceLineTests.Add(line, x + 2.5, zBottom, CharacteristicPointType.NonWaterRetainingObjectPoint3);
            FactoryForSurfaceLineTests.Add(line, x + 3, z, CharacteristicPointType.NonWaterRetainingObjectPoint4);
        }
    }
}
