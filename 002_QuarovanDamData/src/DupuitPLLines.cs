using System.Collections.Generic;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// The PL lines (piezometric lines) of one time step of a Dupuit calculation.
    /// </summary>
    public class DupuitPLLines
    {
        public List<PLLine> PLLines { get; set; } = new List<PLLine>();
    }

    /// <summary>
    /// The PL lines of a Dupuit calculation at a time (seconds from the start of the series).
    /// </summary>
    public class DupuitTimeSerieEntry
    {
        public double TimeInSeconds { get; set; }

        public DupuitPLLines DupuitPlLines { get; set; }
    }

    /// <summary>
    /// The PL lines of a Dupuit calculation through time.
    /// </summary>
    public class DupuitPLLinesTimeSerie
    {
        public List<DupuitTimeSerieEntry> Entries { get; } = new List<DupuitTimeSerieEntry>();

        /// <summary>Removes the last PL line of each time step (a step without lines stays as it is).</summary>
        public void RemoveLastPLLineForAllEntries()
        {
            foreach (var entry in Entries)
            {
                var plLines = entry.DupuitPlLines.PLLines;
                if (plLines.Count > 0)
                {
                    plLines.RemoveAt(plLines.Count - 1);
                }
            }
        }
    }
}
