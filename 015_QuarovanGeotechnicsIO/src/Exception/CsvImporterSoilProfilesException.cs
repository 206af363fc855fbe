using System;

namespace Quarovan.Geotechnics.IO.Exception
{
    /// <summary>
    /// The exception that is thrown when a soil profiles CSV file lacks a required column or holds a value
    /// that cannot be read.
    /// </summary>
    public class CsvImporterSoilProfilesException : ApplicationException
    {
        public CsvImporterSoilProfilesException(string message) : base(message)
        {
        }
    }
}
