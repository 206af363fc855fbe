/*
 * Converts XML head lines into wrapper head lines and caches them by integer key, so each key is
 * converted only once and can later be found by key or by the XML object. Get throws
 * KeyNotFoundException for a key never added.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.MacroStability.CSharpWrapper.Water;
using Quarovan.MacroStability.Io.XmlOutput;
using HeadLine = Quarovan.MacroStability.CSharpWrapper.Water.HeadLine;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal class HeadLineRegistry
    {
        private readonly Dictionary<int, HeadLine> headLines = new Dictionary<int, HeadLine>();

        public void Add(HeadLineType headLine)
        {
            // Null is ignored and a repeated key keeps its first entry: adding two lines with key
            // 3 leaves the first one's head line stored under 3.
            if (headLine == null || IsInRegistry(headLine.Key))
            {
                return;
            }

            headLines.Add(headLine.Key, CreateHeadLine(headLine));
        }

        public HeadLine Get(int id)
        {
            return headLines[id];
        }

        public HeadLine Get(HeadLineType headLine)
        {
            return headLine != null ? headLines[headLine.Key] : null;
        }

        private static HeadLine CreateHeadLine(HeadLineType headLineType)
        {
            // Without a WaternetLine, Name and Points both stay null.
            return new HeadLine
            {
                Name = headLineType.WaternetLine?.Name,
                Points = headLineType.WaternetLine?.Points
                                     .Select(Point2DCreator.Create)
                                     .ToArray()
            };
        }

        private bool IsInRegistry(int id)
        {
            return headLines.ContainsKey(id);
        }
    }
}
