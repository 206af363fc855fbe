/*
 * Converts forbidden lines into kernel XML elements, turning each start and end point through
 * Point2DCreator. No registry is involved, so lines carry no ids.
 */
using Quarovan.MacroStability.CSharpWrapper.Input;
using Quarovan.MacroStability.Io.XmlInput;
using System.Collections.Generic;
using System.Linq;

namespace Quarovan.MacroStability.CSharpWrapper
{
    internal static class ForbiddenLineCreator
    {
        public static ForbiddenLinesTypeForbiddenLine[] Create(IEnumerable<ForbiddenLine> forbiddenLines)
        {
            if (forbiddenLines == null)
            {
                // A null collection gives null, not an empty array.
                return null;
            }

            return forbiddenLines.Select(CreateForbiddenLine).ToArray();
        }

        private static ForbiddenLinesTypeForbiddenLine CreateForbiddenLine(ForbiddenLine forbiddenLine)
        {
            // Each element must be non-null because its points are read directly.
            return new ForbiddenLinesTypeForbiddenLine
            {
                EndPoint = Point2DCreator.Create(forbiddenLine.EndPoint),
                StartPoint = Point2DCreator.Create(forbiddenLine.StartPoint),
            };
        }
    }
}
