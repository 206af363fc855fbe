using System.Linq;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Data.General.PlLines
{
    /// <summary>
    /// Makes the waternet of the stability kernel from the PL lines, over the width of the surface
    /// line: PL1 is the phreatic line; where the profile has an aquifer, a reference line at its top
    /// raised by the penetration length carries the head PL3 (the kernel interpolates the head
    /// between the lines). The intrusion type is not used by this schematisation.
    /// </summary>
    public static class PlLinesToWaternetConverter
    {
        public static Waternet CreateWaternetBasedOnPlLines(PlLines plLines, SoilProfile1D soilProfile, SurfaceLine2 surfaceLine, double penetrationLength,
                                                            IntrusionVerticalWaterPressureType? intrusionVerticalWaterPressureType)
        {
            var points = surfaceLine.Points;
            var aquifer = soilProfile.GetUpperAquiferLayers();
            var waternet = CreatePhreaticLine(plLines);
            if (aquifer.Count > 0)
            {
                var level = aquifer[0].TopLevel + penetrationLength;
                AddAquiferLine(waternet, plLines, new Point2D(points.First().X, level), new Point2D(points.Last().X, level));
            }
            return waternet;
        }

        /// <summary>
        /// As for a 1D profile, the top of the aquifer taken at each point of the surface line.
        /// </summary>
        public static Waternet CreateWaternetBasedOnPlLines(PlLines plLines, SoilProfile2D soilProfile, SurfaceLine2 surfaceLine, double penetrationLength,
                                                            IntrusionVerticalWaterPressureType? intrusionVerticalWaterPressureType)
        {
            var points = surfaceLine.Points;
            var waternet = CreatePhreaticLine(plLines);
            var aquiferTops = points.Select((p, i) =>
            {
                // The ends are taken just inside the profile.
                var x = i == 0 ? p.X + 0.001 : i == points.Count - 1 ? p.X - 0.001 : p.X;
                var aquifer = soilProfile.GetSoilProfile1D(x).GetUpperAquiferLayers();
                return aquifer.Count > 0 ? new Point2D(p.X, aquifer[0].TopLevel + penetrationLength) : null;
            }).Where(p => p != null).ToArray();
            if (aquiferTops.Length > 1)
            {
                AddAquiferLine(waternet, plLines, aquiferTops);
            }
            return waternet;
        }

        private static Waternet CreatePhreaticLine(PlLines plLines)
        {
            return new Waternet { PhreaticLine = CreateHeadLine("PL 1", plLines.Lines[PlLineType.Pl1]) };
        }

        private static void AddAquiferLine(Waternet waternet, PlLines plLines, params Point2D[] points)
        {
            if (!plLines.Lines.ContainsKey(PlLineType.Pl3))
            {
                return;
            }
            var pl3 = CreateHeadLine("PL 3", plLines.Lines[PlLineType.Pl3]);
            waternet.HeadLineList.Add(pl3);
            var line = new WaternetLine { Name = "Top of aquifer", HeadLine = pl3 };
            line.Points.AddRange(points);
            waternet.WaternetLineList.Add(line);
        }

        private static HeadLine CreateHeadLine(string name, PlLine plLine)
        {
            var headLine = new HeadLine { Name = name };
            headLine.Points.AddRange(plLine.Points.Select(p => new Point2D(p.X, p.Z)));
            return headLine;
        }
    }
}
