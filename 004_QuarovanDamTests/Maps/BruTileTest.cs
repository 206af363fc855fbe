/*
 * Checks how BruTile reads a WMTS capabilities document held in a string and what the resulting
 * tile source does with it. Each test parses the text afresh through Parse, then checks the
 * schema's naming, format and resolution, asks it which tiles cover an extent, or builds a tile
 * URL and fetches from a server that does not answer.
 */
using System.IO;
using System.Linq;
using System.Text;
using BruTile;
using BruTile.Wmts;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Maps
{
    [TestFixture]
    public class BruTileTest
    {
        /// <summary>
        /// One layer in one tile matrix set with two levels; tiles come from port 9 of this machine,
        /// where nothing listens.
        /// </summary>
        private const string Capabilities =
            "<Capabilities xmlns='http://www.opengis.net/wmts/1.0' xmlns:ows='http://www.opengis.net/ows/1.1'><Contents>" +
            "<Layer><ows:Title>Achtergrond</ows:Title><ows:Identifier>standaard</ows:Identifier>" +
            "<Style isDefault='true'><ows:Identifier>default</ows:Identifier></Style><Format>image/png</Format>" +
            "<TileMatrixSetLink><TileMatrixSet>EPSG:28992</TileMatrixSet></TileMatrixSetLink>" +
            "<ResourceURL format='image/png' resourceType='tile' template='http://127.0.0.1:9/{TileMatrixSet}/{TileMatrix}/{TileCol}/{TileRow}.png'/></Layer>" +
            "<TileMatrixSet><ows:Identifier>EPSG:28992</ows:Identifier><ows:SupportedCRS>urn:ogc:def:crs:EPSG::28992</ows:SupportedCRS>" +
            "<TileMatrix><ows:Identifier>00</ows:Identifier><ScaleDenominator>12288000</ScaleDenominator><TopLeftCorner>-285401.92 903401.92</TopLeftCorner>" +
            "<TileWidth>256</TileWidth><TileHeight>256</TileHeight><MatrixWidth>1</MatrixWidth><MatrixHeight>1</MatrixHeight></TileMatrix>" +
            "<TileMatrix><ows:Identifier>01</ows:Identifier><ScaleDenominator>6144000</ScaleDenominator><TopLeftCorner>-285401.92 903401.92</TopLeftCorner>" +
            "<TileWidth>256</TileWidth><TileHeight>256</TileHeight><MatrixWidth>2</MatrixWidth><MatrixHeight>2</MatrixHeight></TileMatrix>" +
            "</TileMatrixSet></Contents></Capabilities>";

        /// <summary>
        /// Wraps the text in a UTF-8 stream for WmtsParser; Single() throws unless exactly one tile
        /// source comes back, and every test relies on that.
        /// </summary>
        private static ITileSource Parse() =>
            WmtsParser.Parse(new MemoryStream(Encoding.UTF8.GetBytes(Capabilities)), BoundingBoxAxisOrderInterpretation.Natural).Single();

        [Test]
        public void Parse_Capabilities_SourceNamedByLayerAndMatrixSet()
        {
            var schema = (WmtsTileSchema)Parse().Schema;

            // The identifier is the layer identifier followed by the tile matrix set in
            // parentheses.
            Assert.AreEqual("standaard(EPSG:28992)", schema.Identifier);
            Assert.AreEqual("image/png", schema.Format);
            // 12288000 * 0.28 mm = 3440.64 m a pixel; 256 pixels = 880803.84 m a tile.
            Assert.AreEqual(3440.64, schema.Resolutions["00"].UnitsPerPixel, 1e-6);
        }

        [Test]
        public void GetTileInfos_ExtentInLowerRightQuarter_OneTileOfLevel01()
        {
            // Level 01 tiles are 440401.92 m: column 1 from x = 155000, row 1 from y = 463000 down.
            var tiles = Parse().Schema.GetTileInfos(new Extent(160000, 400000, 170000, 410000), "01").ToList();

            // The extent 160000..170000 by 400000..410000 lies east of x = 155000 and below y =
            // 463000, yet inside the next boundaries 155000 + 440401.92 = 595401.92 and 463000 -
            // 440401.92 = 22598.08, so only column 1, row 1 touches it.
            Assert.AreEqual(1, tiles.Count);
            Assert.AreEqual(1, tiles[0].Index.Col);
            Assert.AreEqual(1, tiles[0].Index.Row);
            Assert.AreEqual(155000.0, tiles[0].Extent.MinX, 1e-6);
            Assert.AreEqual(463000.0, tiles[0].Extent.MaxY, 1e-6);
        }

        [Test]
        public void GetTile_ServerUnreachable_NoTileAndNoError()
        {
            ITileSource source = Parse();
            // Level 00 is one 880803.84 m tile from x = -285401.92 and from y = 903401.92 down to
            // 22598.08, so this one-metre extent lies in column 0, row 0 and Single() holds.
            TileInfo tile = source.Schema.GetTileInfos(new Extent(100000, 100000, 100001, 100001), "00").Single();

            // The URL is the ResourceURL template with matrix set, level, column and row filled
            // in; the cast requires the parser to have produced an HttpTileSource.
            Assert.AreEqual("http://127.0.0.1:9/EPSG:28992/00/0/0.png", ((HttpTileSource)source).GetUrl(tile));
            // Port 9 does not answer, so the request fails, and this pins that GetTile reports the
            // failure as null instead of throwing.
            Assert.IsNull(source.GetTile(tile));
        }
    }
}
