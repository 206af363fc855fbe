// Stand-in for BruTile.Wmts: reads the layers of a WMTS 1.0 capabilities document into tile sources,
// one per layer, tile matrix set and format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BruTile.Wmts
{
    /// <summary>How the bounding boxes in the document give their axes; this stand-in reads the
    /// tile matrices' top-left corners as (x, y) for every value.</summary>
    public enum BoundingBoxAxisOrderInterpretation { Natural, Geographic, CRS }

    public class WmtsTileSchema : TileSchema
    {
        /// <summary>"layer(tile matrix set)", e.g. "standaard(EPSG:28992)".</summary>
        public string Identifier { get; set; }
        public string Layer { get; set; }
        public string TileMatrixSet { get; set; }
        public string Title { get; set; }
    }

    public static class WmtsParser
    {
        private static readonly XNamespace wmts = "http://www.opengis.net/wmts/1.0";
        private static readonly XNamespace ows = "http://www.opengis.net/ows/1.1";
        private static readonly XNamespace xlink = "http://www.w3.org/1999/xlink";

        /// <summary>Pixel size of the WMTS standard rendering, in metres, to turn scale denominators into resolutions.</summary>
        private const double StandardPixelSize = 0.00028;

        /// <summary>
        /// The axis order argument is never read here. BruTile uses it to decide whether a top-left
        /// corner is read as x y or as y x.
        /// </summary>
        public static IEnumerable<ITileSource> Parse(Stream source, BoundingBoxAxisOrderInterpretation axisOrder = BoundingBoxAxisOrderInterpretation.Natural)
        {
            XDocument document = XDocument.Load(source);
            XElement contents = document.Root.Element(wmts + "Contents");
            var matrixSets = contents.Elements(wmts + "TileMatrixSet").ToDictionary(e => (string)e.Element(ows + "Identifier"));
            string getTileUrl = document.Descendants(ows + "Operation").Where(o => (string)o.Attribute("name") == "GetTile")
                .Descendants(ows + "Get").Select(g => (string)g.Attribute(xlink + "href")).FirstOrDefault();
            var sources = new List<ITileSource>();
            foreach (XElement layer in contents.Elements(wmts + "Layer"))
            {
                string layerId = (string)layer.Element(ows + "Identifier");
                string title = (string)layer.Element(ows + "Title") ?? layerId;
                string style = (string)layer.Elements(wmts + "Style").FirstOrDefault(s => (string)s.Attribute("isDefault") == "true")?.Element(ows + "Identifier")
                               ?? (string)layer.Element(wmts + "Style")?.Element(ows + "Identifier") ?? "default";
                var templates = layer.Elements(wmts + "ResourceURL").Where(r => (string)r.Attribute("resourceType") == "tile")
                    .ToDictionary(r => (string)r.Attribute("format"), r => (string)r.Attribute("template"));
                var formats = layer.Elements(wmts + "Format").Select(f => f.Value).Union(templates.Keys).Distinct();
                foreach (string matrixSetId in layer.Elements(wmts + "TileMatrixSetLink").Select(l => (string)l.Element(wmts + "TileMatrixSet")))
                {
                    if (!matrixSets.TryGetValue(matrixSetId, out XElement matrixSet)) continue;
                    foreach (string format in formats)
                    {
                        string template = templates.TryGetValue(format, out string t) ? t
                            : getTileUrl == null ? null
                            : getTileUrl.TrimEnd('?', '&') + (getTileUrl.Contains("?") ? "&" : "?") +
                              "SERVICE=WMTS&REQUEST=GetTile&VERSION=1.0.0&LAYER=" + layerId + "&STYLE={Style}&TILEMATRIXSET={TileMatrixSet}" +
                              "&TILEMATRIX={TileMatrix}&TILEROW={TileRow}&TILECOL={TileCol}&FORMAT=" + Uri.EscapeDataString(format);
                        if (template == null) continue;
                        WmtsTileSchema schema = CreateSchema(matrixSet, layerId, matrixSetId, format, title);
                        sources.Add(new HttpTileSource(schema, template.Replace("{Style}", style).Replace("{TileMatrixSet}", matrixSetId), title));
                    }
                }
            }
            return sources;
        }

        private static WmtsTileSchema CreateSchema(XElement matrixSet, string layerId, string matrixSetId, string format, string title)
        {
            var schema = new WmtsTileSchema
            {
                Identifier = layerId + "(" + matrixSetId + ")",
                Name = layerId,
                Layer = layerId,
                TileMatrixSet = matrixSetId,
                Title = title,
                Format = format,
                Srs = (string)matrixSet.Element(ows + "SupportedCRS")
            };
            foreach (XElement matrix in matrixSet.Elements(wmts + "TileMatrix"))
            {
                string id = (string)matrix.Element(ows + "Identifier");
                string[] corner = ((string)matrix.Element(wmts + "TopLeftCorner")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                schema.Resolutions[id] = new Resolution(id,
                    Double(matrix, "ScaleDenominator") * StandardPixelSize,
                    (int)Double(matrix, "TileWidth"), (int)Double(matrix, "TileHeight"),
                    double.Parse(corner[0], CultureInfo.InvariantCulture), double.Parse(corner[1], CultureInfo.InvariantCulture),
                    (long)Double(matrix, "MatrixWidth"), (long)Double(matrix, "MatrixHeight"));
            }
            return schema;
        }

        private static double Double(XElement e, string name) => double.Parse((string)e.Element(wmts + name), CultureInfo.InvariantCulture);
    }
}
