/*
 * Converts a sequence of trees on the slope into an array of TreeOnSlopeType. For each tree it
 * copies the position, name, root-zone width, wind force and distribution angle. No registry is
 * involved, so the trees get no key.
 */
namespace Quarovan.MacroStability.CSharpWrapper
{
    using System.Collections.Generic;
    using System.Linq;
    using Quarovan.MacroStability.CSharpWrapper.Input;
    using Quarovan.MacroStability.Io.XmlInput;

    internal static class TreeOnSlopeCreator
    {
        public static TreeOnSlopeType[] Create(IEnumerable<TreeOnSlope> treeOnSlopes)
        {
            // Null input gives null, and an empty sequence gives an empty array.
            return treeOnSlopes == null
                       ? null
                       : treeOnSlopes.Select(CreateTreeOnSlope).ToArray();
        }

        private static TreeOnSlopeType CreateTreeOnSlope(TreeOnSlope treeOnSlope)
        {
            return new TreeOnSlopeType
            {
                Z = treeOnSlope.Z,
                X = treeOnSlope.X,
                Name = treeOnSlope.Name,
                WidthOfRootZone = treeOnSlope.WidthOfRootZone,
                WindForce = treeOnSlope.WindForce,
                AngleOfDistribution = treeOnSlope.AngleOfDistribution
            };
        }
    }
}
