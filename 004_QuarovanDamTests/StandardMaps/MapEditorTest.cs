/*
 * Tests a map editor that shows lists of registered data objects as point layers, as well as
 * background shapefiles and ASCII-grid rasters with a class legend. It also covers a controller
 * that exports the ticked layers as shapefiles, and a shapefile exporter that meets an empty
 * number. Each test gets a fresh temporary directory and a 400 by 300 editor in which DikeLocation
 * is registered as a red point layer named "Locations". Teardown disposes the editor and deletes
 * that directory. The nested types stand in for data, raster holders and the export dialog, and
 * LegendItems reads the editor's legend through reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Topology;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Esri;
using NUnit.Framework;
using Quarovan.Geographic;
using Quarovan.Standard.Forms.Maps;
using Quarovan.Standard.Forms.Maps.Forms;
using Quarovan.Standard.Maps;

namespace Quarovan.Dam.Tests.StandardMaps
{
    [TestFixture]
    public class MapEditorTest
    {
        /// <summary>
        /// A unique temporary directory for each test; it is created in SetUp and deleted in
        /// TearDown.
        /// </summary>
        private string directory;
        private MapEditor editor;

        /// <summary>
        /// Implements IGeographicPoint so the editor can place each object by its X and Y.
        /// </summary>
        public class DikeLocation : IGeographicPoint
        {
            public DikeLocation(double x, double y) { X = x; Y = y; }
            public double X { get; set; }
            public double Y { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// RasterDataType "Head" is the key the raster tests register a definition under. AddRaster
        /// rewrites the Raster text, and the tests read it back to check the corners.
        /// </summary>
        private class HeadRaster : IHasRaster
        {
            public string Raster { get; set; }
            public string RasterType => "asc";
            public string RasterDataType => "Head";
            public string RasterId => "1";
        }

        /// <summary>
        /// A dialog without a user interface: the controller reads the ticked items and the
        /// destination directory from it.
        /// </summary>
        private class ExportDialog : IExportLayersDialog
        {
            public List<SelectableLayerItem> SelectableLayerItems { get; set; }
            public DirectoryInfo DestinationDirectory { get; set; }
        }

        /// <summary>
        /// Writes what the dialog's OK would: the ticked layers, as shapefiles in the chosen directory.
        /// </summary>
        private class ExportController : ExportLayersController
        {
            public ExportController(IMapLayerCollection layers, IExportLayersDialog dialog) : base(layers, dialog) { }
            /// <summary>
            /// Exposes the protected method that lists the raster and feature layers on offer for
            /// export.
            /// </summary>
            public List<SelectableLayerItem> Offer(IMapLayerCollection layers) => GetSelectLayerItemsOfRastersAndFeatures(layers);
            /// <summary>
            /// Exposes the protected export that the dialog's OK would run.
            /// </summary>
            public void Export() => ExportLayers();
        }

        [SetUp]
        public void SetUp()
        {
            // The "N" format gives a GUID without hyphens, so each test writes into its own fresh
            // directory.
            directory = Path.Combine(Path.GetTempPath(), "MapEditorTest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            editor = new MapEditor { Size = new Size(400, 300) };
            // AddLayer looks up this definition by the list's element type to choose the feature
            // type, legend text and colour.
            editor.RegisterLayer(typeof(DikeLocation), new MapLayerDefinition(FeatureType.Point, "Locations", Color.Red));
        }

        [TearDown]
        public void TearDown()
        {
            // The editor is disposed first, then the directory is deleted recursively along with
            // every shapefile written into it.
            editor.Dispose();
            Directory.Delete(directory, true);
        }

        [Test]
        public void AddLayer_Locations_PointLayerWithTheirExtent()
        {
            var locations = new List<DikeLocation> { new DikeLocation(155000, 463000), new DikeLocation(155400, 463300), new DikeLocation(154900, 463100) };

            // One feature is made per list element, in list order.
            IMapFeatureLayer layer = editor.AddLayer(locations);

            // A Point definition yields a point layer of this class.
            Assert.IsInstanceOf<MyMapPointLayer>(layer);
            Assert.AreEqual("Locations", layer.LegendText);
            Assert.AreEqual(3, layer.DataSet.Features.Count);
            // Extent of the three points: x 154900..155400, y 463000..463300.
            Assert.AreEqual(154900, layer.Extent.MinX, 1e-6);
            Assert.AreEqual(155400, layer.Extent.MaxX, 1e-6);
            Assert.AreEqual(463000, layer.Extent.MinY, 1e-6);
            Assert.AreEqual(463300, layer.Extent.MaxY, 1e-6);
            // The layer stands for the list: the second feature is found by its location object.
            Assert.AreEqual(155400, ((ISelectableLayer)layer).GetFeature(locations[1]).BasicGeometry.Coordinates[0].X, 1e-6);
        }

        [Test]
        public void AddLayer_EmptyOrNonGenericList_NoLayer()
        {
            // An empty list gives no layer.
            Assert.IsNull(editor.AddLayer(new List<DikeLocation>()));
            // An ArrayList has no generic element type, so no layer is made even though its item
            // is a DikeLocation.
            Assert.IsNull(editor.AddLayer(new System.Collections.ArrayList { new DikeLocation(1, 2) }));
            Assert.AreEqual(0, editor.MapControl.Layers.Count);
        }

        [Test]
        public void ShowBackgroundMap_ShapeFile_BackgroundLayerOfItsPolygons()
        {
            // A triangle 1000 wide and 500 high with a description, as a background shapefile.
            string fileName = Path.Combine(directory, "polder.shp");
            // The first and last coordinates are equal, as a LinearRing requires, which closes the
            // triangle.
            var ring = new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(new[]
            {
                new NetTopologySuite.Geometries.Coordinate(150000, 460000), new NetTopologySuite.Geometries.Coordinate(151000, 460000),
                new NetTopologySuite.Geometries.Coordinate(151000, 460500), new NetTopologySuite.Geometries.Coordinate(150000, 460000)
            }));
            // The attribute name stays within the ten-character limit of dBase field names used by
            // shapefiles.
            Shapefile.WriteAllFeatures(new[] { new NetTopologySuite.Features.Feature(ring, new AttributesTable { { "OMSCHRIJVI", "Land" } }) }, fileName);

            // The file is read into a BackgroundMap; ShowBackgroundMap then adds its layer, and
            // GetBackgroundLayer finds that layer again by the same object.
            BackgroundMap backgroundMap = FeatureSupport.GetBackgroundMap(fileName);
            editor.ShowBackgroundMap(backgroundMap);

            IMapFeatureLayer layer = editor.GetBackgroundLayer(backgroundMap);
            // The legend uses the file name with its extension.
            Assert.AreEqual("polder.shp", layer.LegendText);
            Assert.AreEqual(1, layer.DataSet.Features.Count);
            Assert.AreEqual(150000, layer.Extent.MinX, 1e-6);
            // 460500 comes from the third vertex, the highest y of the triangle.
            Assert.AreEqual(460500, layer.Extent.MaxY, 1e-6);
            // Background layers are shown but cannot be selected.
            Assert.IsFalse(layer.SelectionEnabled);
        }

        [Test]
        public void ShowBackgroundMap_ShapeFileWithEmptyNumber_ShownWithEmptyCell()
        {
            // Two polygons with a level; the second has none, so its cell is read back empty.
            string fileName = Path.Combine(directory, "peil.shp");
            // Both features share this ring, so only their attributes differ.
            var ring = new NetTopologySuite.Geometries.Polygon(new NetTopologySuite.Geometries.LinearRing(new[]
            {
                new NetTopologySuite.Geometries.Coordinate(0, 0), new NetTopologySuite.Geometries.Coordinate(10, 0),
                new NetTopologySuite.Geometries.Coordinate(10, 5), new NetTopologySuite.Geometries.Coordinate(0, 0)
            }));
            // The second feature's PEIL is null, so it is written without a value.
            Shapefile.WriteAllFeatures(new[]
            {
                new NetTopologySuite.Features.Feature(ring, new AttributesTable { { "PEIL", 2.0 } }),
                new NetTopologySuite.Features.Feature(ring, new AttributesTable { { "PEIL", null } })
            }, fileName);

            BackgroundMap backgroundMap = FeatureSupport.GetBackgroundMap(fileName);
            editor.ShowBackgroundMap(backgroundMap);

            var table = editor.GetBackgroundLayer(backgroundMap).DataSet.DataTable;
            Assert.AreEqual(2.0, table.Rows[0]["PEIL"]);
            // An empty cell reads back as DBNull.Value, not as 0.
            Assert.AreEqual(DBNull.Value, table.Rows[1]["PEIL"]);
        }

        [Test]
        public void ExportLayers_TickedLayer_ShapeFileNamedWithoutSpecialCharacters()
        {
            // This registration replaces the one from SetUp, so the layer is named "Zone 1.b".
            editor.RegisterLayer(typeof(DikeLocation), new MapLayerDefinition(FeatureType.Point, "Zone 1.b", Color.Red));
            editor.AddLayer(new List<DikeLocation> { new DikeLocation(10, 20), new DikeLocation(30, 40) });
            var dialog = new ExportDialog { DestinationDirectory = new DirectoryInfo(directory) };
            var controller = new ExportController(editor.MapControl.Layers, dialog);
            // The offered items come back ticked: this test exports without ticking anything,
            // while the next test has to untick them.
            dialog.SelectableLayerItems = controller.Offer(editor.MapControl.Layers);

            // Writes each ticked layer as a shapefile into the dialog's destination directory.
            controller.Export();

            // "Zone 1.b": the space and the dot become underscores.
            string written = Path.Combine(directory, "Zone_1_b.shp");
            Assert.IsTrue(File.Exists(written));
            // The file is read back with DotSpatial to check what was written.
            var read = DotSpatial.Data.FeatureSet.Open(written);
            // The features keep the order of the list.
            CollectionAssert.AreEqual(new[] { 10.0, 30.0 }, read.Features.Select(f => f.BasicGeometry.Coordinates[0].X).ToArray());
        }

        [Test]
        public void ExportLayers_UntickedLayer_NothingWritten()
        {
            editor.AddLayer(new List<DikeLocation> { new DikeLocation(10, 20) });
            var dialog = new ExportDialog { DestinationDirectory = new DirectoryInfo(directory) };
            var controller = new ExportController(editor.MapControl.Layers, dialog);
            dialog.SelectableLayerItems = controller.Offer(editor.MapControl.Layers);
            // Unticks every offered layer before exporting.
            dialog.SelectableLayerItems.ForEach(i => i.Selected = false);

            controller.Export();

            // The directory holds no files at all, neither a .shp nor any of its companion files.
            CollectionAssert.IsEmpty(Directory.GetFiles(directory));
        }

        [Test]
        public void AddRaster_ClassesWithColours_LegendOfTheVisibleClassesUntilRemoved()
        {
            // Three classes: below 0 red, 0 to 10 transparent (not in the legend), 10 and above blue.
            editor.RegisterLayer("Head", new RasterLayerDefinition(new[] { Color.Red, Color.Transparent, Color.Blue },
                double.NegativeInfinity, 0, 10, double.PositiveInfinity));
            // A 2 by 2 grid of 10-unit cells with its lower-left corner at (0,0). The cell values
            // fall into the classes as follows: -2 is red, 4 and 7 are transparent, and 12 is
            // blue.
            var raster = new HeadRaster { Raster = "ncols 2\nnrows 2\nxllcorner 0\nyllcorner 0\ncellsize 10\nNODATA_value -9999\n-2 4\n12 7\n" };

            // The definition is found by the raster's RasterDataType, "Head".
            editor.AddRaster(raster);

            var legend = LegendItems();
            // The transparent class gets no legend entry, so only two items remain, in class
            // order.
            CollectionAssert.AreEqual(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, legend.Select(i => i.Color.ToArgb()).ToArray());
            // Only the start of the text is fixed here.
            StringAssert.StartsWith("< 0", legend[0].Text);
            // The escape is the greater-than-or-equal sign.
            StringAssert.StartsWith("\u2265 10", legend[1].Text);

            // Removing the raster also takes its entries out of the legend.
            editor.RemoveRaster(raster);

            CollectionAssert.IsEmpty(LegendItems());
        }

        [Test]
        public void AddRaster_RemovedAndAddedAgain_CornersShiftedByHalfACellOnce()
        {
            // Only the corners are checked in this test, so the colours of this definition do not
            // matter.
            editor.RegisterLayer("Head", new RasterLayerDefinition(Color.Red, Color.Blue, 2));
            var raster = new HeadRaster { Raster = "ncols 2\nnrows 2\nxllcorner 0\nyllcorner 0\ncellsize 10\nNODATA_value -9999\n-2 4\n12 7\n" };

            editor.AddRaster(raster);
            editor.RemoveRaster(raster);
            // Adding the raster again must not shift the corners a second time; if it did, x would
            // read 10 and y -10.
            editor.AddRaster(raster);

            // Half of the cell size 10, once: x 0 becomes 5 and y 0 becomes -5.
            StringAssert.Contains("xllcorner 5", raster.Raster);
            StringAssert.Contains("yllcorner -5", raster.Raster);
        }

        [Test]
        [SetCulture("nl-NL")]
        public void AddRaster_DecimalCornersUnderDutchCulture_ShiftedByHalfACell()
        {
            // Under nl-NL the comma is the decimal separator and the dot is the group separator.
            editor.RegisterLayer("Head", new RasterLayerDefinition(Color.Red, Color.Blue, 2));
            var raster = new HeadRaster { Raster = "ncols 2\nnrows 2\nxllcorner 1000.5\nyllcorner 2000.5\ncellsize 10\nNODATA_value -9999\n-2 4\n12 7\n" };

            // 1000.5 + 10 / 2 = 1005.5 and 2000.5 - 10 / 2 = 1995.5. Both are written back with
            // the culture's comma and two decimals.
            editor.AddRaster(raster);

            // The dot is the decimal separator of the raster text, not a group separator.
            StringAssert.Contains("xllcorner 1005,50", raster.Raster);
            StringAssert.Contains("yllcorner 1995,50", raster.Raster);
        }

        [Test]
        public void ShapeFileExporter_EmptyNumberAfterTextColumn_ExportedWithoutValue()
        {
            // The exporter is driven in this order: Initialize, Add the objects, AddingCompleted,
            // then the columns, Update and Save.
            var exporter = new ShapeFileExporter();
            exporter.Initialize();
            exporter.Add(new DikeLocation(10, 20));
            exporter.AddingCompleted();
            // The attribute columns are added after the objects are complete.
            exporter.AddColumn("Name", typeof(string));
            exporter.AddColumn("Height", typeof(double));

            // The first array is a header line followed by one data line with nothing after the
            // last separator, so Height is empty. The second array names the columns to fill.
            exporter.Update(new[] { "Name;Height", "Dike 1;" }, new[] { "Name", "Height" });

            string fileName = Path.Combine(directory, "locations.shp");
            exporter.Save(fileName);
            var read = DotSpatial.Data.FeatureSet.Open(fileName);
            // FillAttributes loads the attribute rows, so DataRow can be read.
            read.FillAttributes();
            // The save went through despite the empty Height, and the text column before it still
            // holds its value.
            Assert.AreEqual("Dike 1", read.Features[0].DataRow["Name"]);
        }

        /// <summary>
        /// Reads the editor's private "legendItems" field through reflection, so this helper
        /// depends on that field's name and type.
        /// </summary>
        private List<Quarovan.Standard.Forms.LegendItem> LegendItems() =>
            (List<Quarovan.Standard.Forms.LegendItem>)typeof(MapEditor).GetField("legendItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(editor);
    }
}
