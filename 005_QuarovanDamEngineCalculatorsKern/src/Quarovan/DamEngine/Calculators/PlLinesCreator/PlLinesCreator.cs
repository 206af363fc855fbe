using System;
using System.Linq;
using Quarovan.DamEngine.Data.General;
using Quarovan.DamEngine.Data.General.PlLines;
using Quarovan.DamEngine.Data.Geometry;
using Quarovan.DamEngine.Data.Geotechnics;

namespace Quarovan.DamEngine.Calculators.PlLinesCreator
{
    /// <summary>
    /// Makes the PL lines of a location for a river level.
    /// PL1 (phreatic line): the river level up to where it meets the outer slope, 0.5 m below the
    /// river level under the outer crest point, 1.5 m below it under the inner crest point, the
    /// polder level from the inner dike toe on; never above the surface, never rising landwards and
    /// never below the polder level.
    /// PL3 (head in the aquifer): the river level up to the outer dike toe, from there linear to
    /// the head at the inner dike toe (the given head, else the damped head: river level minus
    /// DampingFactorPl3 times the head difference), and that head further landwards.
    /// </summary>
    public class PlLinesCreator
    {
        public const double OffsetBelowDikeTopAtRiver = 0.5;
        public const double OffsetBelowDikeTopAtPolder = 1.5;

        public static PlLines CreatePlLines(Location location, double riverLevel, double? headPl3 = null)
        {
            var surfaceLine = location.SurfaceLine;
            var toeRiver = GetRequiredPoint(surfaceLine, CharacteristicPointType.DikeToeAtRiver);
            var topRiver = GetRequiredPoint(surfaceLine, CharacteristicPointType.DikeTopAtRiver);
            var topPolder = GetRequiredPoint(surfaceLine, CharacteristicPointType.DikeTopAtPolder);
            var toePolder = GetRequiredPoint(surfaceLine, CharacteristicPointType.DikeToeAtPolder);
            var polderLevel = location.PolderLevel;
            if (riverLevel < polderLevel)
            {
                throw new PLLinesCreatorException($"River level {riverLevel} is below polder level {polderLevel}.");
            }
            var points = surfaceLine.Points;
            var xLeft = points.First().X;
            var xRight = points.Last().X;

            // Where the river level meets the outer slope (between the outer toe and the crest).
            var xEntry = toeRiver.X;
            if (riverLevel > toeRiver.Z)
            {
                xEntry = topRiver.X;
                for (var x = toeRiver.X; x <= topRiver.X; x += 0.01)
                {
                    if (surfaceLine.GetZatX(x) >= riverLevel)
                    {
                        xEntry = x;
                        break;
                    }
                }
            }

            var pl1 = new PlLine();
            pl1.Points.Add(new Point2D(xLeft, riverLevel));
            if (xEntry > xLeft)
            {
                pl1.Points.Add(new Point2D(xEntry, riverLevel));
            }
            AddPl1Point(pl1, surfaceLine, topRiver.X, riverLevel - OffsetBelowDikeTopAtRiver, polderLevel);
            AddPl1Point(pl1, surfaceLine, topPolder.X, riverLevel - OffsetBelowDikeTopAtPolder, polderLevel);
            AddPl1Point(pl1, surfaceLine, toePolder.X, polderLevel, polderLevel);
            if (xRight > toePolder.X)
            {
                pl1.Points.Add(new Point2D(xRight, polderLevel));
            }

            var headInnerToe = headPl3 ?? riverLevel - location.DampingFactorPl3 * (riverLevel - polderLevel);
            var pl3 = new PlLine();
            pl3.Points.Add(new Point2D(xLeft, riverLevel));
            if (toeRiver.X > xLeft)
            {
                pl3.Points.Add(new Point2D(toeRiver.X, riverLevel));
            }
            pl3.Points.Add(new Point2D(toePolder.X, headInnerToe));
            if (xRight > toePolder.X)
            {
                pl3.Points.Add(new Point2D(xRight, headInnerToe));
            }

            var plLines = new PlLines();
            plLines.Lines[PlLineType.Pl1] = pl1;
            plLines.Lines[PlLineType.Pl3] = pl3;
            return plLines;
        }

        private static void AddPl1Point(PlLine pl1, SurfaceLine2 surfaceLine, double x, double z, double polderLevel)
        {
            var previous = pl1.Points.Last();
            if (x <= previous.X)
            {
                return;
            }
            z = Math.Min(z, surfaceLine.GetZatX(x));
            z = Math.Min(z, previous.Z);
            pl1.Points.Add(new Point2D(x, Math.Max(z, polderLevel)));
        }

        private static Point2D GetRequiredPoint(SurfaceLine2 surfaceLine, CharacteristicPointType type)
        {
            var point = surfaceLine.CharacteristicPoints.GetPoint2D(type);
            if (point == null)
            {
                throw new PLLinesCreatorException($"Surface line '{surfaceLine.Name}' has no characteristic point {type}.");
            }
            return point;
        }
    }
}
