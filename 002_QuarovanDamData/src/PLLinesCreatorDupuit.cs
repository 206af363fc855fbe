using System;
using System.IO;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;

namespace Quarovan.Dam.Data
{
    /// <summary>
    /// Creates the PL-lines of a dike in time with the Dupuit program: its input files are written
    /// from the 2D geometry, the surface line, the water levels in time and a constant polder
    /// level (<see cref="DupuitCalculatorFileIO"/>), the program runs (<see cref="DupuitCalculator"/>)
    /// and the PL-lines it wrote are read back into DupuitPlLinesTimeSerie.
    /// </summary>
    public class PLLinesCreatorDupuit
    {
        public Geometry2DData Geometry2DData { get; set; }
        public SurfaceLine2 SurfaceLine { get; set; }
        public TimeSerie WaterLevelTimeserie { get; set; }
        public SoilList SoilList { get; set; }
        public double PolderLevel { get; set; }
        public bool IsReverseLayerOrder { get; set; }

        /// <summary>The Dupuit program (DikeFlow) beside the program's own files.</summary>
        public string DupuitProgramPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Dupuit", "DikeFlow.exe");

        /// <summary>The base name (folder and name, no extension) of the files of the calculation.</summary>
        public string ProjectFileNameBase { get; set; } = Path.Combine(Path.GetTempPath(), "PLLinesCreatorDupuit");

        /// <summary>The PL-lines in time that the last CreateAllPlLines read back.</summary>
        public DupuitPLLinesTimeSerie DupuitPlLinesTimeSerie { get; private set; }

        public void CreateAllPlLines()
        {
            var polderLevelTimeserie = WaterLevelTimeserie.Map(entry => new TimeSerieEntry(entry.DateTime, PolderLevel));
            var fileIO = new DupuitCalculatorFileIO
            {
                Geometry2DData = Geometry2DData,
                SurfaceLine = SurfaceLine,
                WaterLevelTimeserie = WaterLevelTimeserie,
                PolderLevelTimeserie = polderLevelTimeserie,
                SoilList = SoilList,
                IsReverseLayerOrder = IsReverseLayerOrder
            };
            var directory = Path.GetDirectoryName(ProjectFileNameBase);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            fileIO.WriteInputFiles(ProjectFileNameBase);
            new DupuitCalculator(DupuitProgramPath).Calculate(ProjectFileNameBase);
            fileIO.ReadOutputFiles(ProjectFileNameBase);
            DupuitPlLinesTimeSerie = fileIO.DupuitPlLinesTimeSerie;
        }
    }
}
