using System.Linq;
using System.Xml;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Brings the XML of a project file of an older version to the current model before it is
    /// read. Older versions kept the PL-line offsets and heads on the location only; the
    /// current model keeps them per scenario, so a scenario that lacks them takes those of its
    /// location.
    /// </summary>
    public static class DamProjectUpgrader
    {
        /// <summary>
        /// The scenario attributes and the location attributes they are taken from.
        /// </summary>
        private static readonly string[,] ScenarioAttributesFromLocation =
        {
            { "PlLineOffsetBelowDikeTopAtRiver", "PlLineOffsetBelowDikeTopAtRiver" },
            { "PlLineOffsetBelowDikeTopAtPolder", "PlLineOffsetBelowDikeTopAtPolder" },
            { "PlLineOffsetBelowShoulderBaseInside", "PlLineOffsetBelowShoulderBaseInside" },
            { "PlLineOffsetBelowDikeToeAtPolder", "PlLineOffsetBelowDikeToeAtPolder" },
            { "UsePlLineOffsetBelowDikeCrestMiddle", "UsePlLineOffsetBelowDikeCrestMiddle" },
            { "PlLineOffsetBelowDikeCrestMiddle", "PlLineOffsetBelowDikeCrestMiddle" },
            { "UsePlLineOffsetFactorBelowShoulderCrest", "UsePlLineOffsetFactorBelowShoulderCrest" },
            { "PlLineOffsetFactorBelowShoulderCrest", "PlLineOffsetFactorBelowShoulderCrest" },
            { "HeadPl2", "HeadPL2" },
            { "HeadPl3", "HeadPl3" },
            { "HeadPl4", "HeadPl4" },
            { "PolderLevel", "PolderLevel" }
        };

        public static void Upgrade(XmlDocument document)
        {
            foreach (var scenarios in document.GetElementsByTagName("Scenarios").OfType<XmlElement>().ToList())
            {
                var location = scenarios.ParentNode as XmlElement;
                if (location == null)
                {
                    continue;
                }
                foreach (var scenario in scenarios.ChildNodes.OfType<XmlElement>().Where(e => !e.HasAttribute("ref")))
                {
                    if (Enumerable.Range(0, ScenarioAttributesFromLocation.GetLength(0)).Any(i => scenario.HasAttribute(ScenarioAttributesFromLocation[i, 0])))
                    {
                        // Written by a version that keeps the values per scenario.
                        continue;
                    }
                    for (int i = 0; i < ScenarioAttributesFromLocation.GetLength(0); i++)
                    {
                        var source = ScenarioAttributesFromLocation[i, 1];
                        if (location.HasAttribute(source))
                        {
                            scenario.SetAttribute(ScenarioAttributesFromLocation[i, 0], location.GetAttribute(source));
                        }
                    }
                }
            }
        }
    }
}
