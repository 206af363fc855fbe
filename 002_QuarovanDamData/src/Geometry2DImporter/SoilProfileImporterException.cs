/*
 * A serializable exception type that adds no state; each constructor forwards its arguments
 * straight to Exception.
 */
using System;

namespace Quarovan.Dam.Data.Geometry2DImporter
{
    [Serializable]
    public class SoilProfileImporterException : Exception
    {
        /// <summary>
        /// With no message given, Exception supplies its own default text.
        /// </summary>
        public SoilProfileImporterException()
        {
        }
        public SoilProfileImporterException(string message) : base(message)
        {
        }
        public SoilProfileImporterException(string message, Exception innerException) : base(message, innerException)
        {
        }


    }
}
