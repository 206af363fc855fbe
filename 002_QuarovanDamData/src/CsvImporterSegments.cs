/*
 * Builds segments from a CSV by grouping rows on segment_id, in the order in which each segment
 * first appears. Each row adds one probability entry to its segment: either a named 2D geometry,
 * or a 1D profile looked up by name in soilProfiles. Whether the file is 2D is decided once, from
 * the header, and that choice holds for every row. Missing required columns give an error and an
 * empty list. A bad row gives a warning and is skipped, while the segments built from other rows
 * are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Reads segments.csv: per row a segment ("segment_id"), a 1D soil profile ("soilprofile_id")
    /// or a 2D soil geometry ("soilgeometry2D_name"), its probability (percent) and the failure
    /// mechanism it is for ("calculation_type", e.g. Stability or Piping; empty for all).
    /// </summary>
    public static class CsvImporterSegments
    {
        public static List<Segment> Read(string fileName, IList<SoilProfile1D> soilProfiles, List<LogMessage> messages)
        {
            var table = new CsvImportTable(fileName);
            var segments = new List<Segment>();
            // When the soilgeometry2D_name column exists it wins, even if soilprofile_id is also
            // present.
            var is2D = table.HasColumn("soilgeometry2D_name");
            if (!table.HasColumn("segment_id") || (!is2D && !table.HasColumn("soilprofile_id")))
            {
                messages.Add(new LogMessage(LogMessageType.Error, fileName,
                    fileName + ": the columns segment_id and soilprofile_id (or soilgeometry2D_name) are required"));
                return segments;
            }
            foreach (var row in table.Rows)
            {
                var segmentId = table.Text(row, "segment_id");
                var profileName = table.Text(row, is2D ? "soilgeometry2D_name" : "soilprofile_id");
                try
                {
                    // An empty probability counts as 100 percent, so a segment with one profile
                    // needs no probability column.
                    var probability = table.Number(row, "probability") ?? 100.0;
                    var typeText = table.Text(row, "calculation_type");
                    // Parsed case-insensitively, so "piping" also works; an empty value means the
                    // profile counts for all mechanisms, and an unknown name throws
                    // ArgumentException, which is caught below.
                    FailureMechanismSystemType? type = string.IsNullOrEmpty(typeText)
                        ? (FailureMechanismSystemType?) null
                        : (FailureMechanismSystemType) Enum.Parse(typeof(FailureMechanismSystemType), typeText, true);
                    // The segment is created and listed before its profile is looked up, so a
                    // segment whose profiles are all unknown still appears in the result, without
                    // profiles.
                    var segment = segments.FirstOrDefault(s => s.Name == segmentId);
                    if (segment == null)
                    {
                        segment = new Segment { Name = segmentId };
                        segments.Add(segment);
                    }
                    if (is2D)
                    {
                        segment.AddSoilGeometry2DProbability(profileName, probability, type);
                    }
                    else
                    {
                        var profile = soilProfiles.FirstOrDefault(p => p.Name == profileName);
                        if (profile == null)
                        {
                            messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                                string.Format("{0}: segment '{1}' names an unknown soil profile '{2}'", fileName, segmentId, profileName)));
                            // Skips only this row; the segment and its other profiles stay.
                            continue;
                        }
                        segment.AddSoilProfileProbability(profile, probability, type);
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                    // Covers a bad probability, an unknown calculation_type and exceptions from
                    // the Add methods; the loop goes on with the next row.
                    messages.Add(new LogMessage(LogMessageType.Warning, fileName,
                        string.Format("{0}: segment '{1}', profile '{2}' is skipped: {3}", fileName, segmentId, profileName, e.Message)));
                }
            }
            return segments;
        }
    }
}
