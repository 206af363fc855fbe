// Stand-in for LumenWorks' CsvReader (LumenWorks.Framework.IO.Csv): reads delimited records with an
// optional header record. Fields may be quoted with '"' (a doubled quote is a quote, a quoted field may
// hold the delimiter or line breaks); unquoted fields are trimmed. Only the members the project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly TextReader reader;
        private readonly bool hasHeaders;
        private readonly char delimiter;
        private string[] headers;
        private string[] fields;
        private long recordIndex = -1;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
            this.hasHeaders = hasHeaders;
            this.delimiter = delimiter;
        }

        /// <summary>The header fields (the first record), or an empty array without headers.</summary>
        public string[] GetFieldHeaders()
        {
            ReadHeaders();
            return headers ?? new string[0];
        }


        /// <summary>The number of fields of the first record.</summary>
        public int FieldCount
        {
            get
            {
                ReadHeaders();
                return headers != null ? headers.Length : fields?.Length ?? 0;
            }
        }

        /// <summary>Moves to the next record; false at the end of the data.</summary>
        public bool ReadNextRecord()
        {
            ReadHeaders();
            fields = ReadRecord();
            if (fields == null)
            {
                return false;
            }
            recordIndex++;
            return true;
        }

        /// <summary>The field at index of the current record.</summary>
        public string this[int field]
        {
            get
            {
                if (fields == null)
                {
                    throw new InvalidOperationException("No current record.");
                }
                if (field < 0 || field >= fields.Length)
                {
                    throw new ArgumentOutOfRangeException(nameof(field), field,
                        $"Record {recordIndex} has {fields.Length} fields.");
                }
                return fields[field];
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }

        private void ReadHeaders()
        {
            if (hasHeaders && headers == null)
            {
                headers = ReadRecord() ?? new string[0];
            }
        }

        private string[] ReadRecord()
        {
            string line;
            do
            {
                line = reader.ReadLine();
                if (line == null)
                {
                    return null;
                }
            } while (line.Trim().Length == 0);

            var result = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, wasQuoted = false;
            for (int i = 0; ; i++)
            {
                if (i == line.Length)
                {
                    if (!quoted)
                    {
                        break;
                    }
                    // a line break inside a quoted field
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    field.Append('\n');
                    i = -1;
                    continue;
                }
                char c = line[i];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == delimiter)
                {
                    result.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
                    field.Clear();
                    wasQuoted = false;
                }
                else if (c == '"' && field.ToString().Trim().Length == 0)
                {
                    field.Clear();
                    quoted = wasQuoted = true;
                }
                else
                {
                    field.Append(c);
                }
            }
            result.Add(wasQuoted ? field.ToString() : field.ToString().Trim());
            return result.ToArray();
        }
    }
}
