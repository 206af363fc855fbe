/*
 * Reads a semicolon-delimited CSV in which each row names a surface line and gives X, Y and Z
 * columns for its characteristic points, then attaches those points to the matching SurfaceLine2
 * in the caller's list. Column positions are found once from the header: a required column that is
 * missing throws CharacteristicPointsImporterException, while a missing optional column keeps the
 * index -1 and its point is skipped. Each row then adds its points in a fixed order and stops at
 * the first failure. A row that fails removes its surface line from the list; a row that succeeds
 * sorts that line's points. Apart from header problems, problems are collected in ErrorMessages
 * and not thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Quarovan.Geometry;
using Quarovan.Geotechnics.IO.Importers.Exception;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.IO;
using Quarovan.Standard.Language;
using Quarovan.Standard.Logging;
using LumenWorks.Framework.IO.Csv;

namespace Quarovan.Geotechnics.IO.Importers
{
    public class CharacteristicPointsImporter : Importer
    {
        /// <summary>
        /// Marks a column that was not found. The same -1 also serves as the coordinate sentinel
        /// for "no point" in both AddCharacteristicPointToSurfaceLine overloads.
        /// </summary>
        private const int NoValue = -1;
        private const char Delimiter = ';';

        /// <summary>
        /// Holds column positions, not coordinates: each Xyz stores the header indexes of one
        /// point's X, Y and Z columns. Everything is NoValue until GetHeaderIndexes fills it in.
        /// </summary>
        private class CharacteristicPointsIndexes
        {
            public readonly Xyz InsteekBinnenberm;
            public readonly Xyz InsteekBuitenberm;
            public readonly Xyz InsteekGeul;
            public readonly Xyz InsteekSlootDijkzijde;
            public readonly Xyz InsteekSlootPolderzijde;
            public readonly Xyz KruinBinnenberm;
            public readonly Xyz KruinBinnentalud;
            public readonly Xyz KruinBuitenberm;
            public readonly Xyz KruinBuitentalud;
            public readonly Xyz MaaiveldBinnenwaarts;
            public readonly Xyz MaaiveldBuitenwaarts;
            public readonly Xyz SlootbodemDijkzijde;
            public readonly Xyz SlootbodemPolderzijde;
            public readonly Xyz TeenDijkBinnenwaarts;
            public readonly Xyz TeenDijkBuitenwaarts;
            public readonly Xyz TeenGeul;
            public readonly Xyz VerkeersbelastingKantBinnenwaarts;
            public readonly Xyz VerkeersbelastingKantBuitenwaarts;
            /// <summary>
            /// Index of the column that holds the surface line name, which is matched against
            /// SurfaceLine2.Name.
            /// </summary>
            public int SurfaceLineId;

            public CharacteristicPointsIndexes()
            {
                SurfaceLineId = NoValue;

                MaaiveldBinnenwaarts = new Xyz();
                InsteekSlootPolderzijde = new Xyz();
                SlootbodemPolderzijde = new Xyz();
                SlootbodemDijkzijde = new Xyz();
                InsteekSlootDijkzijde = new Xyz();
                TeenDijkBinnenwaarts = new Xyz();
                KruinBinnenberm = new Xyz();
                InsteekBinnenberm = new Xyz();
                KruinBinnentalud = new Xyz();
                VerkeersbelastingKantBinnenwaarts = new Xyz();
                VerkeersbelastingKantBuitenwaarts = new Xyz();
                KruinBuitentalud = new Xyz();
                InsteekBuitenberm = new Xyz();
                KruinBuitenberm = new Xyz();
                TeenDijkBuitenwaarts = new Xyz();
                MaaiveldBuitenwaarts = new Xyz();
                InsteekGeul = new Xyz();
                TeenGeul = new Xyz();
            }
        }

        /// <summary>
        /// Three column indexes for one characteristic point, each NoValue until it is looked up.
        /// </summary>
        private class Xyz
        {
            public int X;
            public int Y;
            public int Z;

            public Xyz()
            {
                X = NoValue;
                Y = NoValue;
                Z = NoValue;
            }
        }

        /// <summary>
        /// Reads the specified CSV file containing characteristic points of surface lines and adds the points to
        /// the surface lines in the provided list.
        /// </summary>
        /// <param name="fileName">The CSV file containing the characteristic points.</param>
        /// <param name="surfaceLines">The surface lines from which can be selected using the characteristic point file.</param>
        /// <exception cref="CharacteristicPointsImporterException">Thrown when the CSV file does not identified all required fields.</exception>
        public void Read(string fileName, List<SurfaceLine2> surfaceLines)
        {
            Type = typeof(SurfaceLine2);

            var oldcur = Thread.CurrentThread.CurrentCulture;

            // The whole read, including every change made to the surface lines, runs as the
            // delegate given to DataEventPublisher.InvokeWithoutPublishingEvents.
            DataEventPublisher.InvokeWithoutPublishingEvents(() =>
            {
                try
                {
                    Thread.CurrentThread.CurrentCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);
                    // The true argument tells the reader the first line holds headers. Disposing
                    // the CsvReader at the end of the using block also closes the StreamReader.
                    using (var csv = new CsvReader(new StreamReader(fileName), true, Delimiter))
                    {
                        // The headers are checked and mapped before any row is read, so a header
                        // problem throws out of Read before any surface line is touched.
                        var headers = GetCharacteristicPointsFileHeader(fileName, csv);
                        var indexes = GetHeaderIndexes(fileName, headers);
                        // Counts data rows, so that a file with headers but no rows can be
                        // reported after the loop.
                        var currentRow = 0;

                        while (csv.ReadNextRecord())
                        {
                            // Reset for each row, so that the catch block and the removal below
                            // act on this row's line only.
                            SurfaceLine2 surfaceLine = null;
                            currentRow++;
                            // Each step runs only while success is still true, and &= keeps it
                            // false after the first failure. Points added before that failure stay
                            // on the line object.
                            var success = true;
                            try
                            {
                                surfaceLine = GetSurfacelineForDataRow(surfaceLines, csv, indexes);
                                // The six required points are added without an index check,
                                // because GetRequiredXyz has already guaranteed that their columns
                                // exist.
                                success &= AddCharacteristicPointToSurfaceLine(surfaceLine, indexes.MaaiveldBinnenwaarts,
                                    csv, CharacteristicPointType.SurfaceLevelInside);

                                // An optional point is read only if its X column was found at an
                                // index above 0. A NoValue (-1) index fails this test, and so does
                                // a column at index 0.
                                if (success && indexes.InsteekSlootPolderzijde.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.InsteekSlootPolderzijde, csv,
                                        CharacteristicPointType.DitchPolderSide);
                                }

                                if (success && indexes.SlootbodemPolderzijde.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.SlootbodemPolderzijde, csv,
                                        CharacteristicPointType.BottomDitchPolderSide);
                                }

                                if (success && indexes.SlootbodemDijkzijde.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.SlootbodemDijkzijde, csv,
                                        CharacteristicPointType.BottomDitchDikeSide);
                                }

                                if (success && indexes.InsteekSlootDijkzijde.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.InsteekSlootDijkzijde, csv,
                                        CharacteristicPointType.DitchDikeSide);
                                }

                                if (success)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine,
                                        indexes.TeenDijkBinnenwaarts, csv, CharacteristicPointType.DikeToeAtPolder);
                                }

                                if (success && indexes.KruinBinnenberm.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.KruinBinnenberm, csv,
                                        CharacteristicPointType.ShoulderTopInside);
                                }

                                if (success && indexes.InsteekBinnenberm.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.InsteekBinnenberm, csv,
                                        CharacteristicPointType.ShoulderBaseInside);
                                }

                                if (success)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine,
                                        indexes.KruinBinnentalud, csv, CharacteristicPointType.DikeTopAtPolder);
                                }

                                if (success && indexes.VerkeersbelastingKantBinnenwaarts.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.VerkeersbelastingKantBinnenwaarts, csv,
                                        CharacteristicPointType.TrafficLoadInside);
                                }

                                if (success && indexes.VerkeersbelastingKantBuitenwaarts.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.VerkeersbelastingKantBuitenwaarts, csv,
                                        CharacteristicPointType.TrafficLoadOutside);
                                }

                                if (success)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine,
                                        indexes.KruinBuitentalud, csv, CharacteristicPointType.DikeTopAtRiver);
                                }

                                if (success && indexes.InsteekBuitenberm.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.InsteekBuitenberm, csv,
                                        CharacteristicPointType.ShoulderBaseOutside);
                                }

                                if (success && indexes.KruinBuitenberm.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(
                                        surfaceLine, indexes.KruinBuitenberm, csv,
                                        CharacteristicPointType.ShoulderTopOutside);
                                }

                                if (success)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine,
                                        indexes.TeenDijkBuitenwaarts, csv,
                                        CharacteristicPointType.DikeToeAtRiver);
                                }

                                if (success)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine,
                                        indexes.MaaiveldBuitenwaarts, csv,
                                        CharacteristicPointType.SurfaceLevelOutside);
                                }

                                if (success && indexes.TeenGeul.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine, indexes.TeenGeul, csv,
                                        CharacteristicPointType.DikeToeAtPolderLocationSecondaryDike);
                                }

                                if (success && indexes.InsteekGeul.X > 0)
                                {
                                    success &= AddCharacteristicPointToSurfaceLine(surfaceLine, indexes.InsteekGeul,
                                        csv,
                                        CharacteristicPointType.DikeTopAtPolderLocationSecondaryDike);
                                }
                            }
                            catch (System.Exception e)
                            {
                                // Any exception from a lookup, parse or add ends up here. The
                                // translated text is formatted with the line's name, and the
                                // exception message is appended directly to it.
                                var message = string.Format(
                                    LocalizationManager.GetTranslatedText(
                                        typeof(CharacteristicPointsImporter),
                                        "csvCharacteristicPointError"), surfaceLine.Name);
                                ErrorMessages.Add(new LogMessage(LogMessageType.Error, base.FileName,
                                    message + e.Message));
                                success = false;
                            }

                            // A failed row removes its line from the caller's list. List.Remove
                            // does nothing when the line is not in the list, as with the detached
                            // line made for an unknown name.
                            if (!success)
                            {
                                surfaceLines.Remove(surfaceLine);
                            }
                            else
                            {
                                // Only a fully successful row sorts its points. A detached line
                                // for an unknown name is still sorted, but it never enters the
                                // list.
                                surfaceLine.SortPoints();
                            }
                        }

                        // A file with no data rows produces a warning only. Read returns normally
                        // and the list is left unchanged.
                        if (currentRow == 0)
                        {
                            var message = string.Format(
                                LocalizationManager.GetTranslatedText(
                                    this, "CharacteristicPointCsvFileEmptyWarning"),
                                fileName);
                            ErrorMessages.Add(new LogMessage(LogMessageType.Warning, base.FileName, message));
                        }
                    }
                }
                finally
                {
                    // Runs even when a header exception propagates, so the thread never keeps the
                    // file's culture.
                    Thread.CurrentThread.CurrentCulture = oldcur;
                }
            });
        }

        /// <summary>
        /// Not used; use <see cref="Read"/> instead, providing the surface lines as an input argument.
        /// </summary>
        public override void Import()
        {
        }

        /// <summary>
        /// Adds a characteristic point to the provided surface line.
        /// </summary>
        /// <param name="surfaceLine">The surface line.</param>
        /// <param name="xGlobal">The global x-coordinate of the characteristic point.</param>
        /// <param name="yGlobal">The global y-coordinate of the characteristic point.</param>
        /// <param name="zGlobal">The global z-coordinate of the characteristic point.</param>
        /// <param name="type">The characteristic point type to be added.</param>
        /// <param name="isAddPointToSurfaceLineIfMissing">Indicates whether to add the characteristic point to the
        /// surface line if it is missing from the surface line geometry.</param>
        /// <returns><c>true</c>, when this constraint is met. Otherwise, <c>false</c>.</returns>
        protected bool AddCharacteristicPointToSurfaceLine(SurfaceLine2 surfaceLine,
            double xGlobal, double yGlobal, double zGlobal, CharacteristicPointType type,
            bool isAddPointToSurfaceLineIfMissing)
        {
            var success = true;
            if (Math.Abs(xGlobal - -1d) < 0.001 && Math.Abs(yGlobal - -1d) < 0.001 && Math.Abs(zGlobal - -1d) < 0.001)
            {
                return true;
            }

            // Looks for a geometry point at exactly these global coordinates. Unlike the private
            // overload, no conversion to local coordinates is done first.
            var existingPoint = surfaceLine.Geometry.GetPointAt(xGlobal, yGlobal, zGlobal);

            // When the geometry must contain the point, an existing point is reused. If there is
            // none, the point is created through EnsurePointOfType only if
            // isAddPointToSurfaceLineIfMissing is true; otherwise an error is logged and false is
            // returned.
            if (surfaceLine.CharacteristicPoints.GeometryMustContainPoint)
            {
                if (existingPoint != null)
                {
                    surfaceLine.AddCharacteristicPoint(existingPoint, type);
                }
                else
                {
                    if (isAddPointToSurfaceLineIfMissing)
                    {
                        SurfaceLine2Extensions.EnsurePointOfType(surfaceLine, xGlobal, yGlobal, zGlobal, type);
                    }
                    else
                    {
                        var surfaceLineMissingMessage = LocalizationManager.GetTranslatedText(
                            typeof(CharacteristicPointsImporter), "charPointNotFoundInSurfaceError");

                        var logMessage = String.Format("{0} : {1} {2}", surfaceLine.Name, surfaceLineMissingMessage,
                            type);

                        ErrorMessages.Add(new LogMessage(LogMessageType.Error, FileName, logMessage));
                        success = false;
                    }
                }
            }
            else
            {
                var xyzPoint = new GeometryPoint(xGlobal, yGlobal, zGlobal);

                // When the geometry does not have to contain the point, the global point is
                // converted to local coordinates. If that gives null, the global point itself is
                // added.
                var pointOnSurfaceLine = surfaceLine.Geometry.GetLocalPoint(xyzPoint);

                surfaceLine.AddCharacteristicPoint((pointOnSurfaceLine ?? xyzPoint), type);
            }

            return success;
        }

        /// <summary>
        /// Rejects a header with fewer than 19 columns. That is the name column plus three columns
        /// for each of the six required points, 1 + 6 × 3 = 19. The exception message includes the
        /// file name.
        /// </summary>
        private static string[] GetCharacteristicPointsFileHeader(string fileName, CsvReader csv)
        {
            var headers = csv.GetFieldHeaders();
            if (headers.Length < 19)
            {
                var headerMessage = LocalizationManager.GetTranslatedText(
                    typeof(CharacteristicPointsImporter), "csvHeaderError");
                throw new CharacteristicPointsImporterException(string.Format("{0} : {1}", fileName, headerMessage));
            }
            return headers;
        }

        private static CharacteristicPointsIndexes GetHeaderIndexes(string fileName, string[] headers)
        {
            // The name column is accepted under either heading, and the first one found wins. A
            // missing name column throws before any point column is looked up.
            var summary = new CharacteristicPointsIndexes
            {
                SurfaceLineId = GetRequiredIndex(fileName, headers, "Profielnaam", "LocationId")
            };

            var row = summary;

            GetRequiredXyz(
                row.MaaiveldBinnenwaarts,
                fileName, headers,
                new[] { "X_Maaiveld binnenwaarts" }, new[] { "Y_Maaiveld binnenwaarts" },
                new[] { "Z_Maaiveld binnenwaarts" });

            GetXyz(row.InsteekSlootPolderzijde, headers, new[] { "X_Insteek sloot polderzijde" },
                new[] { "Y_Insteek sloot polderzijde" }, new[] { "Z_Insteek sloot polderzijde" });

            GetXyz(row.SlootbodemPolderzijde, headers, new[] { "X_Slootbodem polderzijde" },
                new[] { "Y_Slootbodem polderzijde" }, new[] { "Z_Slootbodem polderzijde" });

            GetXyz(row.SlootbodemDijkzijde, headers, new[] { "X_Slootbodem dijkzijde" },
                new[] { "Y_Slootbodem dijkzijde" }, new[] { "Z_Slootbodem dijkzijde" });

            // The Y column of this point is also accepted under a second spelling, which is tried
            // only if the first is not found.
            GetXyz(row.InsteekSlootDijkzijde, headers, new[] { "X_Insteek sloot dijkzijde" },
                new[] { "Y_Insteek sloot dijkzijde", "Y_Insteek_sloot dijkzijde" },
                new[] { "Z_Insteek sloot dijkzijde" });

            GetRequiredXyz(row.TeenDijkBinnenwaarts, fileName, headers,
                new[] { "X_Teen dijk binnenwaarts" },
                new[] { "Y_Teen dijk binnenwaarts" },
                new[] { "Z_Teen dijk binnenwaarts" });

            GetXyz(row.KruinBinnenberm, headers, new[] { "X_Kruin binnenberm" },
                new[] { "Y_Kruin binnenberm" }, new[] { "Z_Kruin binnenberm" });

            GetXyz(row.InsteekBinnenberm, headers, new[] { "X_Insteek binnenberm" },
                new[] { "Y_Insteek binnenberm" }, new[] { "Z_Insteek binnenberm" });

            GetRequiredXyz(row.KruinBinnentalud, fileName, headers, new[] { "X_Kruin binnentalud" },
                new[] { "Y_Kruin binnentalud" }, new[] { "Z_Kruin binnentalud" });

            GetXyz(row.VerkeersbelastingKantBinnenwaarts, headers,
                new[] { "X_Verkeersbelasting kant binnenwaarts" },
                new[] { "Y_Verkeersbelasting kant binnenwaarts" },
                new[] { "Z_Verkeersbelasting kant binnenwaarts" });

            GetXyz(row.VerkeersbelastingKantBuitenwaarts, headers,
                new[] { "X_Verkeersbelasting kant buitenwaarts" },
                new[] { "Y_Verkeersbelasting kant buitenwaarts" },
                new[] { "Z_Verkeersbelasting kant buitenwaarts" });

            GetRequiredXyz(row.KruinBuitentalud, fileName, headers, new[] { "X_Kruin buitentalud" },
                new[] { "Y_Kruin buitentalud" }, new[] { "Z_Kruin buitentalud" });

            GetXyz(row.InsteekBuitenberm, headers, new[] { "X_Insteek buitenberm" },
                new[] { "Y_Insteek buitenberm" }, new[] { "Z_Insteek buitenberm" });

            GetXyz(row.KruinBuitenberm, headers, new[] { "X_Kruin buitenberm" },
                new[] { "Y_Kruin buitenberm" }, new[] { "Z_Kruin buitenberm" });

            GetRequiredXyz(row.TeenDijkBuitenwaarts, fileName, headers,
                new[] { "X_Teen dijk buitenwaarts" }, new[] { "Y_Teen dijk buitenwaarts" },
                new[] { "Z_Teen dijk buitenwaarts" });

            GetRequiredXyz(row.MaaiveldBuitenwaarts, fileName, headers,
                new[] { "X_Maaiveld buitenwaarts" }, new[] { "Y_Maaiveld buitenwaarts" },
                new[] { "Z_Maaiveld buitenwaarts" });

            GetXyz(row.InsteekGeul, headers, new[] { "X_Insteek geul" },
                new[] { "Y_Insteek geul" }, new[] { "Z_Insteek geul" });

            GetXyz(row.TeenGeul, headers, new[] { "X_Teen geul" }, new[] { "Y_Teen geul" },
                new[] { "Z_Teen geul" });

            return summary;
        }

        /// <summary>
        /// Optional point: any of its three indexes may stay NoValue. Each one is looked up on its
        /// own, so one axis can be found while another is not.
        /// </summary>
        private static void GetXyz(Xyz xyzIndexes, string[] headers, string[] xHeaderText, string[] yHeaderText,
            string[] zHeaderText)
        {
            xyzIndexes.X = GetIndex(headers, xHeaderText);
            xyzIndexes.Y = GetIndex(headers, yHeaderText);
            xyzIndexes.Z = GetIndex(headers, zHeaderText);
        }

        /// <summary>
        /// Required point: the first of the X, Y and Z columns that is missing throws, which names
        /// that column's candidate headings.
        /// </summary>
        private static void GetRequiredXyz(Xyz xyzIndexes, string fileName, string[] headers, string[] xHeaderText,
            string[] yHeaderText, string[] zHeaderText)
        {
            xyzIndexes.X = GetRequiredIndex(fileName, headers, xHeaderText);
            xyzIndexes.Y = GetRequiredIndex(fileName, headers, yHeaderText);
            xyzIndexes.Z = GetRequiredIndex(fileName, headers, zHeaderText);
        }

        /// <summary>
        /// Tries the candidate headings in order and returns the first index that is not NoValue.
        /// With no candidates, or with no match, the result is NoValue.
        /// </summary>
        private static int GetIndex(string[] headers, params string[] headerText)
        {
            var index = NoValue;

            for (var headerTextIndex = 0; headerTextIndex < headerText.Length; headerTextIndex++)
            {
                index = CsvReaderUtilities.GetHeaderIndexByString(headers, headerText[headerTextIndex]);
                if (index != NoValue)
                {
                    break;
                }
            }

            return index;
        }

        private static int GetRequiredIndex(string fileName, string[] headers, params string[] headerText)
        {
            var index = GetIndex(headers, headerText);

            // Any negative index counts as missing. The message joins all candidates, for example
            // "Profielnaam / LocationId".
            if (index < 0)
            {
                var headerMessage = LocalizationManager.GetTranslatedText(
                    typeof(CharacteristicPointsImporter), "csvHeaderFieldError");
                throw new CharacteristicPointsImporterException(string.Format("{0} : {1} {2}", fileName, headerMessage,
                    string.Join(" / ", headerText)));
            }
            return index;
        }

        private SurfaceLine2 GetSurfacelineForDataRow(IEnumerable<SurfaceLine2> surfaceLines, CsvReader csv,
            CharacteristicPointsIndexes indexes)
        {
            // Matches the row's name field against each line's Name with ==, which is an exact,
            // case-sensitive comparison, and takes the first match.
            var surfaceLine = surfaceLines.FirstOrDefault(sl => sl.Name == csv[indexes.SurfaceLineId]);
            if (surfaceLine == null)
            {
                // An unknown name produces a new line that is never added to the list. An error is
                // logged and the line is returned, so the row is still processed against it.
                surfaceLine = new SurfaceLine2 { Name = csv[indexes.SurfaceLineId] };

                ErrorMessages.Add(new LogMessage(LogMessageType.Error, base.FileName,
                    string.Format(
                        TranslateHelper.Translate(this, "SurfaceLineNotFoundError"), surfaceLine.Name)));
            }

            return surfaceLine;
        }

        private bool AddCharacteristicPointToSurfaceLine(SurfaceLine2 surfaceLine, Xyz xyzIndexes, CsvReader csv,
            CharacteristicPointType type)
        {
            // Parses each field with the current culture. An empty or malformed field throws
            // FormatException, which Read catches, so the whole row fails.
            var xGlobal = Convert.ToDouble(csv[xyzIndexes.X]);
            var yGlobal = Convert.ToDouble(csv[xyzIndexes.Y]);
            var zGlobal = Convert.ToDouble(csv[xyzIndexes.Z]);

            if (Math.Abs(xGlobal - -1d) < 0.001 && Math.Abs(yGlobal - -1d) < 0.001 && Math.Abs(zGlobal - -1d) < 0.001)
            {
                return true;
            }

            var xyzPoint = new GeometryPoint(xGlobal, yGlobal, zGlobal);
            // Converts the point to local coordinates on the line, falling back to the global
            // point when GetLocalPoint returns null.
            var pointOnSurfaceLine = surfaceLine.Geometry.GetLocalPoint(xyzPoint) ?? xyzPoint;

            // When the geometry must contain the point, the local point has to match an existing
            // geometry point exactly. A miss is logged as a warning and returns false, so the row
            // fails and its line is removed from the list.
            if (surfaceLine.CharacteristicPoints.GeometryMustContainPoint)
            {
                if (surfaceLine.Geometry.GetPointAt(pointOnSurfaceLine.X, pointOnSurfaceLine.Y,
                        pointOnSurfaceLine.Z) == null)
                {
                    var surfaceLineMissingMessage = LocalizationManager.GetTranslatedText(
                        typeof(CharacteristicPointsImporter), "charPointNotFoundInSurfaceError");

                    var logMessage = String.Format("{0} : {1} {2}", surfaceLine.Name, surfaceLineMissingMessage,
                        type);
                    ErrorMessages.Add(new LogMessage(LogMessageType.Warning, FileName, logMessage));
                    return false;
                }

                SurfaceLine2Extensions.EnsurePointOfType(surfaceLine, pointOnSurfaceLine.X,
                    pointOnSurfaceLine.Y, pointOnSurfaceLine.Z, type);
            }
            else
            {
                // Without that requirement, the point is added as is, whether or not it lies on
                // the geometry.
                surfaceLine.AddCharacteristicPoint(pointOnSurfaceLine, type);
            }

            return true;
        }
    }
}
