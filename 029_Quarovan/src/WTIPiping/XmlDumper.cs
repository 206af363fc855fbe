using System;
using Quarovan.Standard.IO.Xml;

namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Debugger class which can write files containing the serialized objects
    /// </summary>
    public class XmlDumper
    {
        private readonly string id;
        private int index;
        private readonly string extension = "dbg";

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlDumper"/> class.
        /// </summary>
        /// <param name="uniqueId">An unique id, which can be used to identify the multiple files belonging to the same execution</param>
        public XmlDumper(string uniqueId = null)
        {
            // Without an id a new GUID is used, so each dumper writes its own file set and
            // separate runs do not overwrite each other.
            if (String.IsNullOrEmpty(uniqueId))
            {
                this.id = Guid.NewGuid().ToString("N");
            }
            else
            {
                this.id = uniqueId;
            }
        }

        private string IndexToString(int indx)
        {
            // Example: index 7 gives "007". Beyond 999 the width grows, so names no longer sort by
            // text.
            return string.Format("{0:D3}", indx);
        }

        private string GenerateNewFileName()
        {
            return String.Format("{0}_{1}.{2}", id, IndexToString(index), extension);
        }

        /// <summary>
        /// Dumps an object to a xml file
        /// </summary>
        public void DumpObject(object obj)
        {
            var serializer = new XmlSerializer();
            var filename = GenerateNewFileName();
            serializer.Serialize(obj, filename);
            // The index only advances after a successful write, so a failed write reuses the same
            // file name the next time.
            index++;
        }
    }
}
