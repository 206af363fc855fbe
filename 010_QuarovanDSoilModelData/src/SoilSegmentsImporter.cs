/*
 * Turns a semicolon-separated CSV file with a header into soil segments, one per distinct pair of
 * segment id and calculation type, each holding a stochastic soil model built from its rows.
 * ReadSoilSegments finds the columns by header name, then reads record by record, grouping rows
 * into segments and matching profile names against the given list. A bad record is logged in
 * ErrorMessages and skipped, while a missing required column ends the read with a FormatException;
 * in both cases the thread's culture is put back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LumenWorks.Framework.IO.Csv;
using Quarovan.Geotechnics.Mechanisms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.IO;
using Quarovan.Standard.Logging;

namespace Quarovan.DSoilModel.Data
{
    /// <summary>
    /// Reads soil segments from a segments CSV file (';'-separated, with a header): segment_id, the name of
    /// a 1D profile (soilprofile_id) or 2D profile (soilgeometry2D_name), its probability in percent and
    /// the calculation type (a mechanism). Rows of one segment id and calculation type form one segment,
    /// whose stochastic soil model holds the profiles with their probabilities as fractions. A profile
    /// name not among the known profiles gives a plain SoilProfile of that name (an unresolved reference).
    /// </summary>
    public class SoilSegmentsImporter : Importer
    {
        public IEnumerable<SoilSegment> ReadSoilSegments(string fileName, List<SoilProfile> profiles)
        {
            var segments = new List<SoilSegment>();
            // The culture is switched to the file's for number parsing, so the caller's culture is
            // saved here and restored in the finally block, even when a required column is
            // missing.
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            ErrorMessages.Clear();
            FileName = fileName;
            try
            {
                Thread.CurrentThread.CurrentCulture = CsvReaderUtilities.DetermineCultureForFile(fileName);
                using (var csv = new CsvReader(new StreamReader(fileName), true, ';'))
                {
                    var headers = csv.GetFieldHeaders();
                    int segmentColumn = RequiredColumn(headers, "segment_id");
                    // A file without a soilprofile_id column must have soilgeometry2D_name
                    // instead; with neither, RequiredColumn throws.
                    int profileColumn = CsvReaderUtilities.GetHeaderIndexByString(headers, "soilprofile_id");
                    if (profileColumn < 0)
                    {
                        profileColumn = RequiredColumn(headers, "soilgeometry2D_name");
                    }
                    int probabilityColumn = RequiredColumn(headers, "probability");
                    // calculation_type is optional: without the column, or with an empty field, a
                    // row gets Mechanism.None.
                    int typeColumn = CsvReaderUtilities.GetHeaderIndexByString(headers, "calculation_type");

                    int record = 0;
                    while (csv.ReadNextRecord())
                    {
                        record++;
                        try
                        {
                            var mechanism = Mechanism.None;
                            if (typeColumn >= 0 && csv[typeColumn].Length > 0)
                            {
                                // Parsing ignores case; a name that is not a Mechanism throws, and
                                // the catch below reports and skips the record.
                                mechanism = (Mechanism) Enum.Parse(typeof(Mechanism), csv[typeColumn], true);
                            }
                            var name = csv[segmentColumn];
                            // Rows are grouped by segment id and mechanism together, so one id
                            // under two calculation types gives two segments; the id also becomes
                            // the segment's name.
                            var segment = segments.FirstOrDefault(s => s.SegmentId == name && s.Mechanism == mechanism);
                            if (segment == null)
                            {
                                segment = new SoilSegment { Name = name, SegmentId = name, Mechanism = mechanism };
                                segments.Add(segment);
                            }
                            var profileName = csv[profileColumn];
                            // A profile name absent from profiles gets a new SoilProfile holding
                            // only that name. The probability is read as a percentage, so 25
                            // becomes 0.25.
                            segment.StochasticSoilModel.StochasticSoilProfiles.Add(new StochasticSoilProfile
                            {
                                Profile = profiles.FirstOrDefault(p => p.Name == profileName) ?? new SoilProfile { Name = profileName },
                                Probability = Convert.ToDouble(csv[probabilityColumn]) / 100.0
                            });
                        }
                        catch (System.Exception e)
                        {
                            // record counts data rows from 1, not counting the header.
                            ErrorMessages.Add(new LogMessage(LogMessageType.Error, fileName, $"Record {record} : {e.Message}"));
                        }
                    }
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = oldCulture;
            }
            return segments;
        }

        public override void Import()
        {
            throw new NotSupportedException();
        }

        private static int RequiredColumn(string[] headers, string name)
        {
            int index = CsvReaderUtilities.GetHeaderIndexByString(headers, name);
            if (index < 0)
            {
                throw new FormatException("Column " + name + " is missing.");
            }
            return index;
        }
    }
}
