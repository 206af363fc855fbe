using System.IO;
using System.Reflection;

namespace Quarovan.Standard.Extensions
{
    /// <summary>
    /// Reading the files an assembly embeds.
    /// </summary>
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The embedded file under its manifest name, as a stream; a name the assembly does not
        /// embed is a FileNotFoundException.
        /// </summary>
        public static Stream GetEmbeddedFile(this Assembly assembly, string resourceName)
        {
            var stream = assembly.GetManifestResourceStream(resourceName);
            if (stream == null)
            {
                throw new FileNotFoundException(string.Format("{0} embeds no {1}", assembly.GetName().Name, resourceName), resourceName);
            }
            return stream;
        }
    }
}
