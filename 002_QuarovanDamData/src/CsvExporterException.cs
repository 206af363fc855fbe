/*
 * Raised by CsvExporter for a missing file name, a duplicate column index, or a write error.
 */
using System;

namespace Quarovan.Dam.Data
{
    public class CsvExporterException : Exception
    {
        public CsvExporterException(string message) : base(message)
        {
        }

        public CsvExporterException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
