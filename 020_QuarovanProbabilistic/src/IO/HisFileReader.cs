using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Quarovan.Probabilistic.IO
{
    /// <summary>
    /// Reads a Delft3D HIS file (binary time series): a title of 4 x 40 characters, the number of
    /// components and of locations (int32), the component names (20 characters each), per location
    /// its number (int32) and name (20 characters), and then per time step the time (int32)
    /// followed by a float32 value per location and component (components varying fastest).
    /// </summary>
    public class HisFileReader : IDisposable
    {
        private const int titleLength = 160;
        private const int nameLength = 20;

        private readonly BinaryReader reader;
        private readonly long dataStart;

        public HisFileReader(string fileName)
        {
            reader = new BinaryReader(File.OpenRead(fileName), Encoding.ASCII);
            var header = new HisFileHeader { Title = ReadString(titleLength) };
            int componentCount = reader.ReadInt32();
            int locationCount = reader.ReadInt32();
            for (int i = 0; i < componentCount; i++)
            {
                header.Components.Add(ReadString(nameLength));
            }

            for (int i = 0; i < locationCount; i++)
            {
                reader.ReadInt32();
                header.Locations.Add(ReadString(nameLength));
            }

            GetHisFileHeader = header;
            dataStart = reader.BaseStream.Position;
        }

        /// <summary>
        /// The header: title, components and locations.
        /// </summary>
        public HisFileHeader GetHisFileHeader { get; }

        /// <summary>
        /// Reads the values of a component at a location, one row per time step. An unknown location or component gives no rows.
        /// </summary>
        public List<HisDataRow> ReadLocation(string location, string component)
        {
            var rows = new List<HisDataRow>();
            int locationIndex = GetHisFileHeader.Locations.FindIndex(l => string.Equals(l, location?.Trim(), StringComparison.OrdinalIgnoreCase));
            int componentIndex = GetHisFileHeader.Components.FindIndex(c => string.Equals(c, component?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (locationIndex < 0 || componentIndex < 0)
            {
                return rows;
            }

            int valueCount = GetHisFileHeader.Locations.Count * GetHisFileHeader.Components.Count;
            long recordLength = 4 + 4L * valueCount;
            long offset = 4 + 4L * (locationIndex * GetHisFileHeader.Components.Count + componentIndex);
            var stream = reader.BaseStream;
            for (long record = dataStart; record + recordLength <= stream.Length; record += recordLength)
            {
                stream.Position = record;
                int time = reader.ReadInt32();
                stream.Position = record + offset;
                rows.Add(new HisDataRow { Time = time, Value = reader.ReadSingle() });
            }

            return rows;
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        private string ReadString(int length)
        {
            return new string(reader.ReadChars(length)).Trim();
        }

        /// <summary>
        /// Title, component names and location names of a HIS file.
        /// </summary>
        public class HisFileHeader
        {
            public string Title { get; set; }
            public List<string> Components { get; } = new List<string>();
            public List<string> Locations { get; } = new List<string>();
        }

        /// <summary>
        /// The value of a component at a location at one time step (in the file's time unit).
        /// </summary>
        public class HisDataRow
        {
            public int Time { get; set; }
            public double Value { get; set; }
        }
    }
}
