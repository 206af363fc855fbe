/*
 * Builds the inputs of a Dupuit calculation for tests. The surface line comes from
 * FactoryForSurfaceLineTests. Three layers of a 2D geometry and the PL lines are built from flat
 * x, z arrays, and there is a soil list with one soil per layer. The river level, polder level and
 * safety factor series share one start date, with one entry per day. The PL line series holds
 * entries at 0, 1 and 2 days, each with a phreatic line and a head line that rise with the day.
 */
using System;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.TestUtils;
using Quarovan.Standard.Units;

namespace Quarovan.Dam.TestHelper
{
    /// <summary>
    /// The input of a Dupuit calculation for the tests: the tutorial dike (toes at X 10 and 50.5,
    /// level 0) on a 2D geometry of dike material above 0, clay down to -2 and sand down to -10;
    /// three days of river levels, polder levels and safety factors; PL lines at three times.
    /// </summary>
    public static class FactoryForDupuitCalculatorTest
    {
        /// <summary>
        /// All daily series start from this date, so entry n of each series falls on the same day,
        /// start + n days.
        /// </summary>
        private static readonly DateTime start = new DateTime(2012, 1, 1);

        public static SurfaceLine2 CreateExampleSurfaceLine()
        {
            return FactoryForSurfaceLineTests.CreateSurfaceLineTutorial1();
        }

        public static Geometry2DData CreateExampleGeometry2D()
        {
            var data = new Geometry2DData();
            // Read as x, z pairs, the dike line is (0, 0), (10, 0), (34.5, 5), (40.5, 5), (50.5,
            // 0), (75, 0).
            data.AddLayer(CreateLayer("Dike", new[] { 0, 0, 10, 0, 34.5, 5, 40.5, 5, 50.5, 0, 75, 0 }));
            data.AddLayer(CreateLayer("Clay", new[] { 0, -2.0, 75, -2.0 }));
            data.AddLayer(CreateLayer("Sand", new[] { 0, -10.0, 75, -10.0 }));
            return data;
        }

        public static SoilList CreateSoilList()
        {
            var soilList = new SoilList();
            // PermeabKx differs by four orders of magnitude between clay (1e-8) and sand (1e-4).
            soilList.Add(new Soil { Name = "Dike", AbovePhreaticLevel = 17, BelowPhreaticLevel = 18, FrictionAngle = 25, Cohesion = 5, PermeabKx = 1e-7 });
            soilList.Add(new Soil { Name = "Clay", AbovePhreaticLevel = 15, BelowPhreaticLevel = 16, FrictionAngle = 22, Cohesion = 3, PermeabKx = 1e-8 });
            soilList.Add(new Soil { Name = "Sand", AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, FrictionAngle = 30, Cohesion = 0, PermeabKx = 1e-4 });
            return soilList;
        }

        public static TimeSerie CreateWaterLevelTimeSerie()
        {
            return CreateDailySerie(2.0, 3.5, 4.0, 3.0);
        }

        public static TimeSerie CreatePolderLevelTimeSerie()
        {
            return CreateDailySerie(-0.5, -0.5, -0.4, -0.5);
        }

        public static TimeSerie CreateSafetyFactorTimeSerie()
        {
            return CreateDailySerie(1.45, 1.32, 1.21, 1.28);
        }

        /// <summary>Per time (0, 1 and 2 days) a phreatic line through the dike and a head in the aquifer.</summary>
        public static DupuitPLLinesTimeSerie CreateDupuitPLLinesTimeSerie()
        {
            var timeSerie = new DupuitPLLinesTimeSerie();
            for (int day = 0; day < 3; day++)
            {
                // Over the three days the river level is 2, 3 and 4.
                var riverLevel = 2.0 + day;
                var plLines = new DupuitPLLines();
                // On day 1 the points are (0, 3), (30, 2.5), (50.5, 0), (75, -0.5): the line
                // starts at river level and ends below 0 at x = 75.
                plLines.PLLines.Add(CreatePLLine(0, riverLevel, 30, riverLevel - 0.5, 50.5, 0, 75, -0.5));
                // The head runs from river level at x = 0 to 0.5 + 0.1 * day at x = 75. On day 2
                // that is (0, 4) to (75, 0.7).
                plLines.PLLines.Add(CreatePLLine(0, riverLevel, 75, 0.5 + 0.1 * day));
                // Times are whole days in seconds: 0, 1 and 2 times SecondsPerDay.
                timeSerie.Entries.Add(new DupuitTimeSerieEntry { TimeInSeconds = day * PhysicalConstants.SecondsPerDay, DupuitPlLines = plLines });
            }
            return timeSerie;
        }

        private static Geometry2DLayer CreateLayer(string soilName, double[] xz)
        {
            var line = new Geometry2DBoundaryLine();
            // The loop steps by two and reads xz[i + 1], so the array needs an even length. With
            // an odd length the last read is out of range and throws.
            for (int i = 0; i < xz.Length; i += 2)
            {
                line.Points.Add(new Geometry2DPoint { X = xz[i], Z = xz[i + 1] });
            }
            return new Geometry2DLayer { soilName = soilName, boundaryLine = line };
        }

        private static PLLine CreatePLLine(params double[] xz)
        {
            var plLine = new PLLine();
            for (int i = 0; i < xz.Length; i += 2)
            {
                plLine.Points.Add(new PLLinePoint(xz[i], xz[i + 1]));
            }
            return plLine;
        }

        private static TimeSerie CreateDailySerie(params double[] values)
        {
            var timeSerie = new TimeSerie { StartDateTime = start };
            // The Select index is the day offset, so the four values become entries at start and
            // the three days after it.
            timeSerie.Entries.AddRange(values.Select((value, day) => new TimeSerieEntry { DateTime = start.AddDays(day), Value = value }));
            return timeSerie;
        }
    }
}
