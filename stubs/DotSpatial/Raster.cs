// Stand-in for DotSpatial.Data rasters: ESRI ASCII grids (the format the program writes), read into
// memory, with statistics; the data manager and GDAL provider registration the program makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DotSpatial.Projections;

namespace DotSpatial.Data
{
    public interface IRaster : IDataSet
    {
        int NumRows { get; }
        int NumColumns { get; }
        double CellWidth { get; }
        double NoDataValue { get; }
        double Minimum { get; }
        double Maximum { get; }
        double GetValue(int row, int column);
        void GetStatistics();
        void SaveAs(string fileName);
    }

    public class Raster : IRaster
    {
        private double[,] values;
        private double xllCorner, yllCorner;

        public string Name { get; set; }
        public string Filename { get; set; }
        public ProjectionInfo Projection { get; set; }
        public bool CanReproject => false;
        public int NumRows { get; private set; }
        public int NumColumns { get; private set; }
        public double CellWidth { get; private set; }
        public double NoDataValue { get; private set; } = -9999;
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public Extent Extent => new Extent(xllCorner, yllCorner, xllCorner + NumColumns * CellWidth, yllCorner + NumRows * CellWidth);

        /// <summary>Row 0 is the northern row, as in the file.</summary>
        public double GetValue(int row, int column) => values[row, column];

        public void Reproject(ProjectionInfo targetProjection) => throw new NotSupportedException("Rasters are not reprojected.");

        /// <summary>Reads an ESRI ASCII grid (header keys ncols, nrows, xllcorner, yllcorner, cellsize, nodata_value).</summary>
        public static IRaster Open(string fileName)
        {
            // Only ESRI ASCII grids are read here, and the registered data providers are never
            // consulted; DotSpatial's Raster.Open goes through the data manager and its providers,
            // such as GDAL, to read many formats.
            var raster = new Raster { Filename = fileName, Name = Path.GetFileNameWithoutExtension(fileName) };
            var header = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            var data = new List<double>();
            foreach (string line in File.ReadLines(fileName))
            {
                string[] parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) continue;
                if (char.IsLetter(parts[0][0]))
                {
                    header[parts[0]] = double.Parse(parts[1].Replace(',', '.'), CultureInfo.InvariantCulture);
                }
                else
                {
                    data.AddRange(parts.Select(p => double.Parse(p.Replace(',', '.'), CultureInfo.InvariantCulture)));
                }
            }
            raster.NumColumns = (int)header["ncols"];
            raster.NumRows = (int)header["nrows"];
            raster.CellWidth = header["cellsize"];
            raster.xllCorner = header.ContainsKey("xllcorner") ? header["xllcorner"] : header["xllcenter"] - raster.CellWidth / 2;
            raster.yllCorner = header.ContainsKey("yllcorner") ? header["yllcorner"] : header["yllcenter"] - raster.CellWidth / 2;
            if (header.ContainsKey("nodata_value")) raster.NoDataValue = header["nodata_value"];
            raster.values = new double[raster.NumRows, raster.NumColumns];
            for (int i = 0; i < raster.NumRows * raster.NumColumns && i < data.Count; i++)
            {
                raster.values[i / raster.NumColumns, i % raster.NumColumns] = data[i];
            }
            raster.GetStatistics();
            return raster;
        }

        /// <summary>Minimum and maximum over the cells that hold data.</summary>
        public void GetStatistics()
        {
            // Only the minimum and maximum are set here; DotSpatial's GetStatistics also computes
            // the mean and standard deviation.
            var valid = values.Cast<double>().Where(v => v != NoDataValue).ToList();
            Minimum = valid.Count > 0 ? valid.Min() : 0;
            Maximum = valid.Count > 0 ? valid.Max() : 0;
        }

        public void SaveAs(string fileName)
        {
            // Always writes an ESRI ASCII grid, whatever the extension; DotSpatial picks the
            // output format from the file name.
            using (var writer = new StreamWriter(fileName))
            {
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "ncols {0}\nnrows {1}\nxllcorner {2}\nyllcorner {3}\ncellsize {4}\nNODATA_value {5}",
                    NumColumns, NumRows, xllCorner, yllCorner, CellWidth, NoDataValue));
                for (int r = 0; r < NumRows; r++)
                {
                    writer.WriteLine(string.Join(" ", Enumerable.Range(0, NumColumns).Select(c => values[r, c].ToString(CultureInfo.InvariantCulture))));
                }
            }
            Filename = fileName;
        }
    }

    public interface IDataProvider { }

    /// <summary>The list of providers that open data files.</summary>
    public class DataManager
    {
        public static DataManager DefaultDataManager { get; } = new DataManager();
        public IEnumerable<IDataProvider> DataProviders { get; set; } = new List<IDataProvider>();
    }
}

namespace DotSpatial.Data.Rasters.GdalExtension
{
    /// <summary>Registered by the program before it opens rasters; the ASCII grids it writes are read by <see cref="Raster.Open"/>.</summary>
    public class GdalRasterProvider : IDataProvider { }
}
