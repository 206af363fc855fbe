// Stand-in for BruTile: tile schemas (levels of tile matrices), the tiles covering an extent, and a
// tile source that downloads a tile from its URL template. A server that cannot be reached gives no
// tile (null) instead of an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;

namespace BruTile
{
    public struct Extent
    {
        public Extent(double minX, double minY, double maxX, double maxY) { MinX = minX; MinY = minY; MaxX = maxX; MaxY = maxY; }
        public double MinX { get; }
        public double MinY { get; }
        public double MaxX { get; }
        public double MaxY { get; }
    }

    /// <summary>One zoom level: a matrix of tiles of TileWidth x TileHeight pixels, each pixel UnitsPerPixel map units.</summary>
    public class Resolution
    {
        public Resolution(string id, double unitsPerPixel, int tileWidth, int tileHeight, double left, double top, long matrixWidth, long matrixHeight)
        {
            Id = id; UnitsPerPixel = unitsPerPixel; TileWidth = tileWidth; TileHeight = tileHeight;
            Left = left; Top = top; MatrixWidth = matrixWidth; MatrixHeight = matrixHeight;
        }
        public string Id { get; }
        public double UnitsPerPixel { get; }
        public int TileWidth { get; }
        public int TileHeight { get; }
        public double Left { get; }
        public double Top { get; }
        public long MatrixWidth { get; }
        public long MatrixHeight { get; }
    }

    public class TileIndex
    {
        public TileIndex(int col, int row, string level) { Col = col; Row = row; Level = level; }
        public int Col { get; }
        public int Row { get; }
        public string Level { get; }
    }

    public class TileInfo
    {
        public TileIndex Index { get; set; }
        public Extent Extent { get; set; }
    }

    public interface ITileSchema
    {
        string Name { get; }
        string Format { get; }
        string Srs { get; }
        IDictionary<string, Resolution> Resolutions { get; }
        IEnumerable<TileInfo> GetTileInfos(Extent extent, string levelId);
    }

    public class TileSchema : ITileSchema
    {
        public string Name { get; set; }
        public string Format { get; set; }
        public string Srs { get; set; }
        public IDictionary<string, Resolution> Resolutions { get; } = new Dictionary<string, Resolution>();

        /// <summary>The tiles of a level that overlap the extent (rows counted down from the top).</summary>
        public IEnumerable<TileInfo> GetTileInfos(Extent extent, string levelId)
        {
            Resolution r = Resolutions[levelId];
            double tileW = r.TileWidth * r.UnitsPerPixel, tileH = r.TileHeight * r.UnitsPerPixel;
            int firstCol = (int)Math.Max(0, Math.Floor((extent.MinX - r.Left) / tileW));
            int lastCol = (int)Math.Min(r.MatrixWidth - 1, Math.Floor((extent.MaxX - r.Left) / tileW));
            int firstRow = (int)Math.Max(0, Math.Floor((r.Top - extent.MaxY) / tileH));
            int lastRow = (int)Math.Min(r.MatrixHeight - 1, Math.Floor((r.Top - extent.MinY) / tileH));
            for (int row = firstRow; row <= lastRow; row++)
            {
                for (int col = firstCol; col <= lastCol; col++)
                {
                    yield return new TileInfo
                    {
                        Index = new TileIndex(col, row, levelId),
                        Extent = new Extent(r.Left + col * tileW, r.Top - (row + 1) * tileH, r.Left + (col + 1) * tileW, r.Top - row * tileH)
                    };
                }
            }
        }
    }

    public interface ITileSource
    {
        string Name { get; }
        ITileSchema Schema { get; }
        /// <summary>The image bytes of the tile, or null when it cannot be fetched.</summary>
        byte[] GetTile(TileInfo tileInfo);
    }

    /// <summary>
    /// Fetches tiles from a URL template with the placeholders {TileMatrix}, {TileCol} and {TileRow}
    /// (and {TileMatrixSet}, {Style}, filled in beforehand).
    /// </summary>
    public class HttpTileSource : ITileSource
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly string urlTemplate;

        public HttpTileSource(ITileSchema schema, string urlTemplate, string name)
        {
            Schema = schema;
            this.urlTemplate = urlTemplate;
            Name = name;
        }

        public string Name { get; }
        public ITileSchema Schema { get; }

        public string GetUrl(TileInfo tileInfo) => urlTemplate
            .Replace("{TileMatrix}", tileInfo.Index.Level)
            .Replace("{TileCol}", tileInfo.Index.Col.ToString(CultureInfo.InvariantCulture))
            .Replace("{TileRow}", tileInfo.Index.Row.ToString(CultureInfo.InvariantCulture));

        public byte[] GetTile(TileInfo tileInfo)
        {
            try
            {
                HttpResponseMessage response = client.GetAsync(GetUrl(tileInfo)).Result;
                return response.IsSuccessStatusCode ? response.Content.ReadAsByteArrayAsync().Result : null;
            }
            catch (AggregateException)
            {
                return null;
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }
    }
}
