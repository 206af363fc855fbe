/*
 * Converts XML head lines into Water.HeadLine objects once per key and hands out the stored
 * instance on each lookup. Every reference to the same key therefore gets the same object.
 */
using System.Collections.Generic;
using System.Linq;
using XmlWaternetCreatorOutput = Quarovan.MacroStability.Io.XmlWaternetCreatorOutput;

namespace Quarovan.MacroStability.CSharpWrapper.Output.WaternetCreator
{
    internal class HeadLineRegistry
    {
        private readonly Dictionary<int,Water.HeadLine> headLines = new Dictionary<int, Water.HeadLine>();

        public void Add(XmlWaternetCreatorOutput.HeadLineType headLine)
        {
            // Null input is ignored, and so is a key that is already present, so the first head
            // line added for a key wins.
            if (headLine == null || IsInRegistry(headLine.Key))
            {
                return;
            }

            headLines.Add(headLine.Key, CreateHeadLine(headLine));
        }

        public Water.HeadLine Get(int id)
        {
            // Throws KeyNotFoundException when the key was never added.
            return headLines[id];
        }

        public Water.HeadLine Get(XmlWaternetCreatorOutput.HeadLineType headLine)
        {
            // Looks up only by Key, so a different object carrying a registered key still returns
            // the stored instance.
            return headLine == null ? null : headLines[headLine.Key];
        }

        private static Water.HeadLine CreateHeadLine(XmlWaternetCreatorOutput.HeadLineType headLineType)
        {
            return new Water.HeadLine()
            {
                Name = headLineType.WaternetLine?.Name,
                Points = headLineType.WaternetLine?.Points.Select(Point2DCreator.Create).ToArray()
            };
        }

        private bool IsInRegistry(int id)
        {
            return headLines.ContainsKey(id);
        }
    }
}
