/*
 * Writes a surface line file and a characteristic points file into a fresh temporary folder and
 * imports them. The surface line importer runs first, because the characteristic points importer
 * assigns its points onto the lines it is given. The test then checks that each point lands on its
 * X and that the points needing ascending X come out ordered.
 */
using System.IO;
using System.Linq;
using NUnit.Framework;
using Quarovan.DSoilModel.Data;
using Quarovan.Geotechnics.IO.Importers;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Tests.SoilData
{
    [TestFixture]
    public class ImporterOrderTests
    {
        /// <summary>
        /// A surface line from X 0 (outside) to 100 (inside) with ditch and both shoulders, and its
        /// characteristic points by their Dutch column names: each type lands on its own point (insteek
        /// sloot dijkzijde, the ditch's upper edge, X 80, is DitchDikeSide; slootbodem dijkzijde, its bottom,
        /// X 83, is BottomDitchDikeSide; kruin binnenberm X 70 is ShoulderTopInside, insteek binnenberm X 62
        /// ShoulderBaseInside; insteek buitenberm X 38 ShoulderBaseOutside, kruin buitenberm X 30
        /// ShoulderTopOutside), so the points rise in X in the order of their types.
        /// </summary>
        [Test]
        public void CharacteristicPointsLandOnTheirPointsInTheOrderOfTheirTypes()
        {
            // The "N" format gives the GUID as 32 hex digits without dashes, so each run gets its
            // own folder.
            var folder = Path.Combine(Path.GetTempPath(), "SoilDataOrder_" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // x, z of the surface line, outside to inside
                var xz = new[,] { { 0, 0 }, { 20, 0 }, { 30, 2 }, { 38, 2 }, { 45, 5 }, { 48, 5 }, { 52, 5 }, { 55, 5 },
                                  { 62, 2 }, { 70, 2 }, { 75, 0 }, { 80, 0 }, { 83, -1.5 }, { 86, -1.5 }, { 89, 0 }, { 100, 0 } };
                var line = "D1";
                for (int i = 0; i < xz.GetLength(0); i++)
                {
                    // Each row of xz appends X;Y;Z with Y fixed at 0. For example, (83, -1.5)
                    // appends ";83.0;0.0;-1.5" to the row that starts with the location id D1.
                    line += ";" + Format(xz[i, 0]) + ";0.0;" + Format(xz[i, 1]);
                }
                var surfaceLinesFile = Path.Combine(folder, "surfacelines.csv");
                // The header lists only X1;Y1;Z1, yet the row carries all 16 points, as the count
                // check below expects.
                File.WriteAllText(surfaceLinesFile, "LOCATIONID;X1;Y1;Z1\n" + line + "\n");

                string[] names = { "Maaiveld binnenwaarts", "Insteek sloot polderzijde", "Slootbodem polderzijde",
                    "Slootbodem dijkzijde", "Insteek sloot dijkzijde", "Teen dijk binnenwaarts", "Kruin binnenberm",
                    "Insteek binnenberm", "Kruin binnentalud", "Verkeersbelasting kant binnenwaarts",
                    "Verkeersbelasting kant buitenwaarts", "Kruin buitentalud", "Insteek buitenberm", "Kruin buitenberm",
                    "Teen dijk buitenwaarts", "Maaiveld buitenwaarts" };
                // These X values follow the same order as names, from inside (100) to outside (0).
                // ZAtX takes each Z from the surface line, so every point lies on the line.
                int[] xs = { 100, 89, 86, 83, 80, 75, 70, 62, 55, 52, 48, 45, 38, 30, 20, 0 };
                // Each name expands to the three columns X_name;Y_name;Z_name, and the Volgnummer
                // column comes last.
                var header = "Profielnaam;" + string.Join(";", names.Select(n => $"X_{n};Y_{n};Z_{n}")) + ";Volgnummer";
                // For X 83 this gives "83.0;0.0;-1.5". The final ";1" fills Volgnummer.
                var values = "D1;" + string.Join(";", xs.Select(x => $"{x}.0;0.0;{ZAtX(xz, x)}")) + ";1";
                var pointsFile = Path.Combine(folder, "characteristicpoints.csv");
                File.WriteAllText(pointsFile, header + "\n" + values + "\n");

                var surfaceLinesImporter = new SurfaceLinesImporter();
                var surfaceLines = surfaceLinesImporter.ReadSurfacesLines(surfaceLinesFile).ToList();
                // Projecting to the message texts makes a failing assert show what the importer
                // reported.
                Assert.IsEmpty(surfaceLinesImporter.ErrorMessages.Select(m => m.Message));
                Assert.AreEqual(16, surfaceLines.Single().Geometry.Points.Count);
                var importer = new CharacteristicPointsImporter();
                importer.Read(pointsFile, surfaceLines);

                Assert.IsEmpty(importer.ErrorMessages.Select(m => m.Message));
                var surfaceLine = surfaceLines.Single();
                var expected = new[]
                {
                    (CharacteristicPointType.ShoulderTopOutside, 30.0), (CharacteristicPointType.ShoulderBaseOutside, 38.0),
                    (CharacteristicPointType.ShoulderBaseInside, 62.0), (CharacteristicPointType.ShoulderTopInside, 70.0),
                    (CharacteristicPointType.DitchDikeSide, 80.0), (CharacteristicPointType.BottomDitchDikeSide, 83.0),
                    (CharacteristicPointType.BottomDitchPolderSide, 86.0), (CharacteristicPointType.DitchPolderSide, 89.0),
                };
                foreach (var (type, x) in expected)
                {
                    // The type name is the assert message, so a failure names the point that
                    // missed its X.
                    Assert.AreEqual(x, surfaceLine.CharacteristicPoints.GetGeometryPoint(type).X, 1e-9, type.ToString());
                }
                // IsOrdered accepts equal neighbours, so coinciding points would still pass.
                var ordered = surfaceLine.GetCharacteristicPointsRequiringAscendingX().Select(p => p.X).ToArray();
                CollectionAssert.IsOrdered(ordered);
            }
            finally
            {
                // Recursive delete in finally removes both files even when an assert fails.
                Directory.Delete(folder, true);
            }
        }

        private static string Format(double value)
        {
            // The invariant culture keeps '.' as the decimal separator on any machine. "0.0##"
            // writes 30 as "30.0" and -1.5 as "-1.5".
            return value.ToString("0.0##", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The exact compare works because every X passed in appears in xz's first column. The
        /// "0.0" fallback is never reached here.
        /// </summary>
        private static string ZAtX(double[,] xz, int x)
        {
            for (int i = 0; i < xz.GetLength(0); i++)
            {
                if (xz[i, 0] == x)
                {
                    return Format(xz[i, 1]);
                }
            }
            return "0.0";
        }
    }
}
