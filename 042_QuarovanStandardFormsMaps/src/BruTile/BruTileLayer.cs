using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BruTile;
using DotSpatial.Controls;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using Quarovan.Standard.Forms.Maps.BruTile.Configurations;
using Extent = DotSpatial.Data.Extent;
using Point = System.Drawing.Point;

namespace Quarovan.Standard.Forms.Maps.BruTile
{
    /// <summary>
    /// Map background of web tiles. Draws the tiles it has of the level closest to the map's scale and
    /// fetches missing ones in the background, redrawing when they arrive. Tiles that cannot be fetched
    /// (no source, server unreachable) are left out, so the background stays empty.
    /// </summary>
    public class BruTileLayer : Layer, IMapLayer
    {
        private readonly ConcurrentDictionary<string, Image> tiles = new ConcurrentDictionary<string, Image>();
        private readonly ConcurrentDictionary<string, bool> requested = new ConcurrentDictionary<string, bool>();

        public BruTileLayer(IConfiguration configuration)
        {
            Configuration = configuration;
            LegendText = configuration.TileSource?.Name;
        }

        public IConfiguration Configuration { get; }

        /// <summary>
        /// A web layer has no bounds of its own, so it adds nothing to zoom-to-extents.
        /// </summary>
        public override Extent Extent => new Extent();

        public void DrawRegions(MapArgs args, List<Extent> regions)
        {
            ITileSource source = Configuration.TileSource;
            if (source == null || source.Schema.Resolutions.Count == 0)
            {
                return;
            }
            double unitsPerPixel = args.Map.MapUnitsPerPixel;
            Resolution level = source.Schema.Resolutions.Values.OrderBy(r => Math.Abs(Math.Log(r.UnitsPerPixel / unitsPerPixel))).First();
            Extent view = args.GeographicExtents;
            foreach (TileInfo tile in source.Schema.GetTileInfos(new global::BruTile.Extent(view.MinX, view.MinY, view.MaxX, view.MaxY), level.Id))
            {
                string key = tile.Index.Level + "/" + tile.Index.Col + "/" + tile.Index.Row;
                if (tiles.TryGetValue(key, out Image image))
                {
                    Point topLeft = args.Map.ProjToPixel(new Coordinate(tile.Extent.MinX, tile.Extent.MaxY));
                    Point bottomRight = args.Map.ProjToPixel(new Coordinate(tile.Extent.MaxX, tile.Extent.MinY));
                    args.Device.DrawImage(image, Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y));
                }
                else if (requested.TryAdd(key, true))
                {
                    Task.Run(() => Fetch(source, tile, key));
                }
            }
        }

        private void Fetch(ITileSource source, TileInfo tile, string key)
        {
            byte[] bytes = source.GetTile(tile);
            if (bytes == null)
            {
                return;
            }
            try
            {
                tiles[key] = Image.FromStream(new MemoryStream(bytes));
                Invalidate();
            }
            catch (ArgumentException)
            {
                // Not an image (e.g. a service error page): the tile stays empty.
            }
        }
    }
}
