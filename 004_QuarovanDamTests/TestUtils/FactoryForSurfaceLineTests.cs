using Quarovan.Geometry;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Geotechnics.TestUtils
{
    /// <summary>
    /// Surface lines for the tests, in local X and Z (Y 0). The tutorial dike "Tutorial1":
    /// outside (0, 0), toe at river (10, 0), crest (34.5, 5) to (40.5, 5) with the traffic load
    /// from 35 to 38.5, toe at polder (50.5, 0), a ditch 2 m deep from 58.5 to 61.5 (bottom from
    /// 59.5 to 60.5), inside (75, 0). A river level of 4 meets its outer slope at X 29.6.
    /// </summary>
    public static class FactoryForSurfaceLineTests
    {
        public static SurfaceLine2 CreateSurfaceLineTutorial1(bool includingTrafficLoad = true)
        {
            return CreateTutorial1(null, includingTrafficLoad);
        }

        public static SurfaceLine2 CreateSurfaceLineTutorial1MissingCharacteristicPointDikeTopAtRiver()
        {
            return CreateTutorial1(CharacteristicPointType.DikeTopAtRiver, false);
        }

        public static SurfaceLine2 CreateSurfaceLineTutorial1MissingCharacteristicPointDikeTopAtPolder()
        {
            return CreateTutorial1(CharacteristicPointType.DikeTopAtPolder, false);
        }

        public static SurfaceLine2 CreateSurfaceLineTutorial1MissingCharacteristicPointDikeToeAtPolder()
        {
            return CreateTutorial1(CharacteristicPointType.DikeToeAtPolder, false);
        }

        /// <summary>
        /// The tutorial dike with an outer shoulder of two slopes: toe (7, 0) to shoulder base
        /// (11, 2), a level of 1.5 meets it at X 10; to shoulder top (16, 2.4), a level of 2.2
        /// meets it at X 13.5.
        /// </summary>
        public static SurfaceLine2 CreateSurfaceLineTutorial1WithOutsideShoulder()
        {
            var line = CreateLine("Tutorial1WithOutsideShoulder");
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 7, 0, CharacteristicPointType.DikeToeAtRiver);
            Add(line, 11, 2, CharacteristicPointType.ShoulderBaseOutside);
            Add(line, 16, 2.4, CharacteristicPointType.ShoulderTopOutside);
            AddInnerPart(line, null, false);
            return line;
        }

        /// <summary>The tutorial dike whose polder side beyond the ditch lies at -0.5.</summary>
        public static SurfaceLine2 CreateSurfaceLineTutorial1PhreaticLowerPolderWaterLevel()
        {
            var line = CreateLine("Tutorial1PhreaticLowerPolderWaterLevel");
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            Add(line, 34.5, 5, CharacteristicPointType.DikeTopAtRiver);
            Add(line, 40.5, 5, CharacteristicPointType.DikeTopAtPolder);
            Add(line, 50.5, 0, CharacteristicPointType.DikeToeAtPolder);
            Add(line, 58.5, 0, CharacteristicPointType.DitchDikeSide);
            Add(line, 59.5, -2, CharacteristicPointType.BottomDitchDikeSide);
            Add(line, 60.5, -2, CharacteristicPointType.BottomDitchPolderSide);
            Add(line, 61.25, -0.5, CharacteristicPointType.DitchPolderSide);
            Add(line, 75, -0.5, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        /// <summary>
        /// The tutorial dike with a steeper outer slope (toe at river (17, 0), a level of 4 meets
        /// it at X 31), an inner slope that bends below the straight phreatic line: (44.642,
        /// 1.423) and (46, 0.25), and a ditch whose polder side is at 61.375.
        /// </summary>
        public static SurfaceLine2 CreateSurfaceLineTutorial1PhreaticAboveSurface()
        {
            var line = CreateLine("Tutorial1PhreaticAboveSurface");
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 17, 0, CharacteristicPointType.DikeToeAtRiver);
            Add(line, 34.5, 5, CharacteristicPointType.DikeTopAtRiver);
            Add(line, 40.5, 5, CharacteristicPointType.DikeTopAtPolder);
            Add(line, 44.642, 1.423, null);
            Add(line, 46, 0.25, null);
            Add(line, 50.5, 0, CharacteristicPointType.DikeToeAtPolder);
            AddDitchAndInside(line, 61.375);
            return line;
        }

        /// <summary>
        /// A small dike for piping: outside (0, 0), toe (10, 0), crest (20, 5) to (25, 5), toe (35, 0),
        /// a ditch 1.5 m deep from 52 to 55 (bottom from 53 to 54), inside (60, 0).
        /// </summary>
        public static SurfaceLine2 CreateSurfaceLineForPipingBligh()
        {
            var line = CreateLine("SurfaceLineForPipingBligh");
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            Add(line, 20, 5, CharacteristicPointType.DikeTopAtRiver);
            Add(line, 25, 5, CharacteristicPointType.DikeTopAtPolder);
            Add(line, 35, 0, CharacteristicPointType.DikeToeAtPolder);
            Add(line, 52, 0, CharacteristicPointType.DitchDikeSide);
            Add(line, 53, -1.5, CharacteristicPointType.BottomDitchDikeSide);
            Add(line, 54, -1.5, CharacteristicPointType.BottomDitchPolderSide);
            Add(line, 55, 0, CharacteristicPointType.DitchPolderSide);
            Add(line, 60, 0, CharacteristicPointType.SurfaceLevelInside);
            return line;
        }

        private static SurfaceLine2 CreateTutorial1(CharacteristicPointType? missing, bool includingTrafficLoad)
        {
            var line = CreateLine("Tutorial1");
            Add(line, 0, 0, CharacteristicPointType.SurfaceLevelOutside);
            Add(line, 10, 0, CharacteristicPointType.DikeToeAtRiver);
            AddInnerPart(line, missing, includingTrafficLoad);
            return line;
        }

        private static void AddInnerPart(SurfaceLine2 line, CharacteristicPointType? missing, bool includingTrafficLoad)
        {
            Add(line, 34.5, 5, Unless(CharacteristicPointType.DikeTopAtRiver, missing));
            if (includingTrafficLoad)
            {
                Add(line, 35, 5, CharacteristicPointType.TrafficLoadOutside);
                Add(line, 38.5, 5, CharacteristicPointType.TrafficLoadInside);
            }
            Add(line, 40.5, 5, Unless(CharacteristicPointType.DikeTopAtPolder, missing));
            Add(line, 50.5, 0, Unless(CharacteristicPointType.DikeToeAtPolder, missing));
            AddDitchAndInside(line);
        }

        private static void AddDitchAndInside(SurfaceLine2 line, double ditchPolderSideX = 61.5)
        {
            Add(line, 58.5, 0, CharacteristicPointType.DitchDikeSide);
            Add(line, 59.5, -2, CharacteristicPointType.BottomDitchDikeSide);
            Add(line, 60.5, -2, CharacteristicPointType.BottomDitchPolderSide);
            Add(line, ditchPolderSideX, 0, CharacteristicPointType.DitchPolderSide);
            Add(line, 75, 0, CharacteristicPointType.SurfaceLevelInside);
        }

        private static CharacteristicPointType? Unless(CharacteristicPointType type, CharacteristicPointType? missing)
        {
            return type == missing ? null : type;
        }

        /// <summary>A surface line whose characteristic points are also its geometry points.</summary>
        public static SurfaceLine2 CreateLine(string name)
        {
            return new SurfaceLine2
            {
                Name = name,
                Geometry = new LocalizedGeometryPointString(),
                CharacteristicPoints = { GeometryMustContainPoint = true }
            };
        }

        /// <summary>Adds the point (x, 0, z), of the given type or (null) a plain geometry point.</summary>
        public static void Add(SurfaceLine2 line, double x, double z, CharacteristicPointType? type)
        {
            var point = new GeometryPoint(x, 0, z);
            if (type.HasValue)
            {
                line.AddCharacteristicPoint(point, type.Value);
            }
            else
            {
                line.AddCharacteristicPoint(point);
            }
        }
    }
}
