using System;

namespace Quarovan.Geotechnics.IO.Importers.Exception
{
    /// <summary>
    /// The exception that is thrown when a characteristic points CSV file lacks the required columns.
    /// </summary>
    public class CharacteristicPointsImporterException : ApplicationException
    {
        public CharacteristicPointsImporterException(string message) : base(message)
        {
        }
    }
}
