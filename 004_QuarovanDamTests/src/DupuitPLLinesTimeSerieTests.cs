/*
 * Checks DupuitPLLinesTimeSerie with entries built in memory. Entries that hold an empty
 * DupuitPLLines must report zero lines, and RemoveLastPLLineForAllEntries must shorten every entry
 * by exactly one line.
 */
using Quarovan.Dam.Data;
using NUnit.Framework;

namespace Quarovan.Dam.Tests
{
    [TestFixture]
    public class DupuitPLLinesTimeSerieTests
    {
        [Test]
        public void CanHandleEmptyPLLines()
        {
            var timeSerie = new DupuitPLLinesTimeSerie();
            timeSerie.Entries.Add(new DupuitTimeSerieEntry() { DupuitPlLines = new DupuitPLLines() });
            timeSerie.Entries.Add(new DupuitTimeSerieEntry() { DupuitPlLines = new DupuitPLLines() });
            foreach (DupuitTimeSerieEntry entry in timeSerie.Entries)
            {
                Assert.AreEqual(0, entry.DupuitPlLines.PLLines.Count);
            }
        }

        /// <summary>
        /// Builds an entry holding plLineCount blank PLLine objects. A count of 0 gives an entry
        /// with an empty list.
        /// </summary>
        private DupuitTimeSerieEntry CreateDupuitTimeSerieEntry(int plLineCount)
        {
            var entry = new DupuitTimeSerieEntry() { DupuitPlLines = new DupuitPLLines() };
            for (int i = 0; i < plLineCount; i++)
            {
                entry.DupuitPlLines.PLLines.Add(new PLLine());
            }
            return entry;
        }

        [Test]
        public void CanRemoveLastPLLinesFromAllEntries()
        {
            var timeSerie = new DupuitPLLinesTimeSerie();
            timeSerie.Entries.Add(CreateDupuitTimeSerieEntry(3));
            timeSerie.Entries.Add(CreateDupuitTimeSerieEntry(3));
            foreach (DupuitTimeSerieEntry entry in timeSerie.Entries)
            {
                Assert.AreEqual(3, entry.DupuitPlLines.PLLines.Count);
            }

            // With two entries of three lines each, one call should leave each entry with two
            // lines.
            timeSerie.RemoveLastPLLineForAllEntries();

            foreach (DupuitTimeSerieEntry entry in timeSerie.Entries)
            {
                Assert.AreEqual(2, entry.DupuitPlLines.PLLines.Count);
            }
        }
    }
}
