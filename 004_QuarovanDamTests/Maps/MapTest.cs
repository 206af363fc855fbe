/*
 * Exercises the DotSpatial map control without showing it: layers from point feature sets,
 * conversion between pixels and map coordinates, aspect-ratio correction of the view, selection by
 * a pixel box, zooming about a point, drawing to a bitmap and category choice from filter
 * expressions. Four tests give a 200 x 100 control the view 0..1000 by 0..500, so one pixel is 5
 * map units, and the later ones reuse the pixel positions worked out in the conversion test.
 */
using System.Drawing;
using System.Linq;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Topology;
using NUnit.Framework;

namespace Quarovan.Dam.Tests.Maps
{
    [TestFixture]
    public class MapTest
    {
        /// <summary>
        /// Reads the values as x, y pairs; an odd count makes xy[i + 1] run past the array and
        /// throw.
        /// </summary>
        private static FeatureSet CreatePoints(params double[] xy)
        {
            var featureSet = new FeatureSet();
            for (int i = 0; i < xy.Length; i += 2)
            {
                featureSet.AddFeature(new DotSpatial.Topology.Point(xy[i], xy[i + 1]));
            }
            return featureSet;
        }

        [Test]
        public void Layer_Extent_IsBoundsOfItsFeatures()
        {
            using (var map = new Map())
            {
                // Adding a feature set returns the layer the map built for it, which for points is
                // a MapPointLayer.
                IMapFeatureLayer layer = map.Layers.Add(CreatePoints(10, 20, 30, -5, 25, 40));

                Assert.IsInstanceOf<MapPointLayer>(layer);
                Extent extent = layer.Extent;
                // Bounds of (10, 20), (30, -5) and (25, 40): x from 10 to 30, y from -5 to 40.
                Assert.AreEqual(new[] { 10.0, -5.0, 30.0, 40.0 }, new[] { extent.MinX, extent.MinY, extent.MaxX, extent.MaxY });
            }
        }

        [Test]
        public void PixelToProj_ProjToPixel_ConvertBetweenScreenAndMap()
        {
            using (var map = new Map { Size = new Size(200, 100) })
            {
                // 1000 x 500 map units on 200 x 100 pixels: 5 units a pixel, y upwards on the map and
                // downwards on screen. Pixel (0, 0) is the top left (0, 500); pixel (40, 20) is
                // (40 * 5, 500 - 20 * 5) = (200, 400).
                map.ViewExtents = new Extent(0, 0, 1000, 500);

                Coordinate topLeft = map.PixelToProj(new System.Drawing.Point(0, 0));
                Assert.AreEqual(0, topLeft.X, 1e-9);
                Assert.AreEqual(500, topLeft.Y, 1e-9);
                Coordinate c = map.PixelToProj(new System.Drawing.Point(40, 20));
                Assert.AreEqual(200, c.X, 1e-9);
                Assert.AreEqual(400, c.Y, 1e-9);
                Assert.AreEqual(new System.Drawing.Point(40, 20), map.ProjToPixel(new Coordinate(200, 400)));

                // The rectangle covers pixels x 40..50 and y 20..30; screen y runs down, so its
                // top edge gives MaxY 400 and its bottom edge MinY 500 - 30 * 5 = 350.
                Extent box = map.PixelToProj(new Rectangle(40, 20, 10, 10));
                Assert.AreEqual(new[] { 200.0, 350.0, 250.0, 400.0 }, new[] { box.MinX, box.MinY, box.MaxX, box.MaxY });
            }
        }

        [Test]
        public void ViewExtents_OtherAspectRatio_WidenedAroundCentre()
        {
            using (var map = new Map { Size = new Size(200, 100) })
            {
                // A 100 x 100 square on a 2:1 control: height sets the scale (1 unit a pixel), the
                // width becomes 200 around centre x = 50, so -50 .. 150.
                map.ViewExtents = new Extent(0, 0, 100, 100);

                Extent shown = map.ViewExtents;
                Assert.AreEqual(new[] { -50.0, 0.0, 150.0, 100.0 }, new[] { shown.MinX, shown.MinY, shown.MaxX, shown.MaxY });
            }
        }

        [Test]
        public void Select_ExtentAroundPixel_FindsOnlyFeatureUnderIt()
        {
            using (var map = new Map { Size = new Size(200, 100) })
            {
                map.ViewExtents = new Extent(0, 0, 1000, 500);
                FeatureSet points = CreatePoints(200, 400, 600, 100);
                map.Layers.Add(points);

                // Point (200, 400) is at pixel (40, 20) (see above); a 6-pixel box around it is 30 units wide.
                var hits = points.Select(map.PixelToProj(new Rectangle(37, 17, 6, 6)));

                // The box 37..43 by 17..23 pixels is x 185..215 and y 385..415 in map units, which
                // holds (200, 400) but not (600, 100).
                Assert.AreEqual(1, hits.Count);
                Assert.AreEqual(200, hits[0].Coordinates[0].X);
            }
        }

        [Test]
        public void ZoomAround_PointUnderMouse_StaysInPlace()
        {
            using (var map = new Map { Size = new Size(200, 100) })
            {
                map.ViewExtents = new Extent(0, 0, 1000, 500);
                var location = new Coordinate(200, 400);

                // With factor 0.5 the view shrinks about the location, so at 2.5 units a pixel
                // MinX = 200 - 40 * 2.5 = 100 and MaxY = 400 + 20 * 2.5 = 450.
                map.ZoomAround(location, 0.5);

                // Half the width: 500 x 250, with (200, 400) still at pixel (40, 20).
                Assert.AreEqual(500, map.ViewExtents.Width, 1e-9);
                Assert.AreEqual(new System.Drawing.Point(40, 20), map.ProjToPixel(location));
            }
        }

        [Test]
        public void Draw_PointLayer_PaintsSymbolAtFeaturePixel()
        {
            using (var map = new Map { Size = new Size(200, 100), BackColor = Color.White })
            using (var bitmap = new Bitmap(200, 100))
            {
                map.ViewExtents = new Extent(0, 0, 1000, 500);
                IMapFeatureLayer layer = map.Layers.Add(CreatePoints(200, 400));
                layer.Symbolizer = new DotSpatial.Symbology.PointSymbolizer(Color.Red, 8);

                // Renders the whole control, background included, so pixels no symbol reaches keep
                // BackColor.
                map.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));

                Assert.AreEqual(Color.Red.ToArgb(), bitmap.GetPixel(40, 20).ToArgb());
                // Pixel (100, 50) is map point (500, 250), where no feature lies, so it stays
                // white.
                Assert.AreEqual(Color.White.ToArgb(), bitmap.GetPixel(100, 50).ToArgb());
            }
        }

        [Test]
        public void GetCategory_SchemeWithFilters_FirstMatchingCategoryPerFeature()
        {
            // As the DAM map colours locations by job result: "[Result] = 1" and "[Result] >= 1"
            // both select the feature with Result 1, the first category wins; Result 0 matches none.
            FeatureSet points = CreatePoints(0, 0, 1, 1, 2, 2);
            // The column is added after the features exist; each feature's DataRow then gets its
            // own index, 0, 1 or 2, as Result.
            points.DataTable.Columns.Add("Result", typeof(int));
            for (int i = 0; i < 3; i++)
            {
                points.Features[i].DataRow["Result"] = i;
            }
            var good = new DotSpatial.Symbology.PointCategory(new Bitmap(4, 4), 4) { FilterExpression = "[Result] = 1" };
            var atLeastOne = new DotSpatial.Symbology.PointCategory(new Bitmap(4, 4), 4) { FilterExpression = "[Result] >= 1" };
            var scheme = new DotSpatial.Symbology.PointScheme();
            scheme.AddCategory(good);
            scheme.AddCategory(atLeastOne);
            var layer = new MapPointLayer(points);

            // Feature 2 has Result 2: it fails "[Result] = 1", so only the second category takes
            // it.
            layer.ApplyScheme(scheme);

            Assert.IsNull(layer.GetCategory(points.Features[0]));
            Assert.AreSame(good, layer.GetCategory(points.Features[1]));
            Assert.AreSame(atLeastOne, layer.GetCategory(points.Features[2]));
        }
    }
}
