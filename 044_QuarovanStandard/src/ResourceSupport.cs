using System;
using System.IO;
using System.Reflection;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class for Resource Support
    /// </summary>
    public static class ResourceSupport
    {
        /// <summary>
        /// Get the resource string
        /// </summary>
        /// <param name="type"></param>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static string GetResourceString(Type type, string resourceName)
        {
            return GetResourceString(type.Assembly, resourceName);
        }

        /// <summary>
        /// Get the resource string
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        public static string GetResourceString(Assembly assembly, string resourceName)
        {
            Stream stream = null;
            try
            {
                stream = assembly.GetManifestResourceStream(resourceName);
                // A missing resource returns an empty string rather than null.
                if (stream == null)
                    return string.Empty;
                using (TextReader reader = new StreamReader(stream))
                {
                    // Ownership of the stream passes to the reader, which disposes it; clearing
                    // the variable prevents a second disposal in finally.
                    stream = null;
                    return reader.ReadToEnd();
                }
            }
            finally
            {
                if (stream != null) // Only when an exception occurs
                    stream.Dispose();
            }
        }
    }
}
