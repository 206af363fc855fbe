using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Data.Geometry2DImporter
{
    /// <summary>
    /// The 2D soil geometries that segments name are files in the folder of 2D geometries
    /// (the name as it is, or with an extension); the calculation reads them.
    /// </summary>
    public static class SoilGeometry2DFileChecker
    {
        /// <summary>
        /// Reports each named 2D geometry without a file in the folder.
        /// </summary>
        public static void Check(string folder, IEnumerable<Segment> segments, List<LogMessage> messages)
        {
            var names = segments.SelectMany(s => s.SoilProfileProbabilities).Select(p => p.SoilGeometry2DName)
                                .Where(n => !string.IsNullOrEmpty(n)).Distinct().ToList();
            if (names.Count == 0)
            {
                return;
            }
            if (!Directory.Exists(folder))
            {
                messages.Add(new LogMessage(LogMessageType.Error, folder, string.Format("The folder of 2D soil geometries '{0}' does not exist", folder)));
                return;
            }
            foreach (var name in names)
            {
                if (!File.Exists(Path.Combine(folder, name)) && !Directory.GetFiles(folder, name + ".*").Any())
                {
                    messages.Add(new LogMessage(LogMessageType.Warning, folder,
                        string.Format("2D soil geometry '{0}' has no file in '{1}'", name, folder)));
                }
            }
        }
    }
}
