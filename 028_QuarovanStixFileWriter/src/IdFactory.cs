using System.Globalization;

namespace Quarovan.StixFileWriter
{
    /// <summary>
    /// Hands out the ids that tie the sections of a .stix file together: "1", "2", ... in the order
    /// asked, so one instance per file keeps them unique across all sections.
    /// </summary>
    internal class IdFactory
    {
        private int lastId;

        public string Create()
        {
            lastId++;
            return lastId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
