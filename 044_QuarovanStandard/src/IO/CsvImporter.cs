/*
 * Reads a delimited text file into objects. The header line picks the separator and maps each
 * column name to its index. Every later line then becomes one item, created from its first column
 * and filled field by field. The whole read runs inside
 * DataEventPublisher.InvokeWithoutPublishingEvents, so setting fields publishes no data events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard.IO
{
    public class CsvImporter : Importer
    {
        /// <summary>
        /// Maps each column name to its zero-based index and is rebuilt by each Import from the
        /// header; empty header cells get no entry but still advance the index.
        /// </summary>
        private Dictionary<string, int> headers;
        private char splitter = ';';

        public CsvImporter()
        {
        }

        public CsvImporter(string filename, Type type, IDataFactory factory, FieldPropertyMap propertyMaps)
            : base(filename, type, factory, propertyMaps)
        {
        }

        public override void Import()
        {
            var action = new Action(delegate
            {
                var separators = new[] {',', ';', '\t'};

                var sr = new StreamReader(FileName);
                try
                {

                var line = sr.ReadLine();
                if (line == null)
                    throw new Exception("Can't read header from file " + FileName);

                var count = 0;
                // test for needed splitter
                foreach (var separator in separators)
                {
                    var lineParts = line.Split(separator);
                    // The separator that gives the most parts wins, and a tie keeps the earlier
                    // one. For "Id;Name;Size" the comma gives 1 part, the semicolon 3 and the tab
                    // 1, so ';' is chosen. The comma always gives at least one part, so splitter
                    // and headers are always set here.
                    if (lineParts.Length > count)
                    {
                        headers = new Dictionary<string, int>();
                        var i = 0;
                        foreach (var part in lineParts)
                        {
                            if (part.Length > 0)
                            {
                                // A repeated header name makes Add throw.
                                headers.Add(part, i);
                            }
                            i++;
                        }
                        splitter = separator;
                        count = lineParts.Length;
                    }
                }

                while ((line = sr.ReadLine()) != null)
                {
                    var parts = line.Split(splitter);

                    // The first column is the id, whatever the headers say.
                    var id = parts[0];

                    var item = Create(id);

                    foreach (var field in GetFieldDefinitions())
                    {
                        // A field name missing from the header throws KeyNotFoundException, and a
                        // line with too few parts throws IndexOutOfRangeException; either one ends
                        // the import.
                        var value = parts[headers[field.Name]];
                            
                        SetField(field, item, value);
                    }
                }
                }
                finally
                {
                    // Runs on success and on any exception, so the file is released either way.
                    sr.Close();
                }
            });
            DataEventPublisher.InvokeWithoutPublishingEvents(action);
        }
    }
}
