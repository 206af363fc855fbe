using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.Forms;

namespace Quarovan.Dam.Tests.GeometryForms
{
    /// <summary>
    /// The view of the geometry plug-in: its shapes for points, curves and point strings in a
    /// spatial editor. Projection: factors 10 and -10, offsets (100, 200), so world (x, z) shows at
    /// screen (100 + 10 x, 200 - 10 z).
    /// </summary>
    [TestFixture]
    public class GeometryEditorTests
    {
        private GeometryPoint head;
        private GeometryPoint end;
        private GeometryCurve curve;
        private GeometryPointString pointString;
        private TestEditor editor;

        /// <summary>
        /// Curve (0,0)-(10,0) at screen (100,200)-(200,200), its two points shown as well, and a
        /// point string (0,5)-(10,10) at screen (100,150)-(200,100).
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            head = new GeometryPoint(0, 0, 0);
            end = new GeometryPoint(10, 0, 0);
            curve = new GeometryCurve(head, end);
            pointString = new GeometryPointString();
            pointString.Points.Add(new GeometryPoint(0, 0, 5));
            pointString.Points.Add(new GeometryPoint(10, 0, 10));

            editor = new TestEditor { Size = new Size(300, 300) };
            editor.RegisterShapeType(typeof(GeometryPoint), typeof(DrawingPoint));
            editor.RegisterShapeType(typeof(GeometryCurve), typeof(DrawingLine));
            editor.RegisterShapeType(typeof(GeometryPointString), typeof(DrawingPointString));
            editor.CoordinateSystem.XOffset = 100;
            editor.CoordinateSystem.YOffset = 200;
            editor.CoordinateSystem.Apply();
            foreach (var data in new object[] { curve, head, end, pointString })
            {
                editor.AddObject(data);
            }
            // Points and curves find themselves at the screen positions of their last drawing.
            editor.PaintOnce();
        }

        [TearDown]
        public void TearDown()
        {
            editor.Dispose();
        }

        /// <summary>
        /// At (100,200) the head point (within 3 pixels) and the curve (within 5) are both hit; the
        /// point lies on top (layer -20 against -10) and is selected.
        /// </summary>
        [Test]
        public void ClickSelectsTheTopmostShapeAtThePoint()
        {
            Assert.AreSame(head, editor.ClickAt(100, 200).Single());
            Assert.AreSame(curve, editor.ClickAt(150, 201).Single(), "1 pixel off the middle of the curve");
        }

        /// <summary>
        /// (150,125) is world (5, 7.5), on the string's segment where z = 5 + 5 * 5 / 10 = 7.5.
        /// (150,170) is world (5, 3): 30 pixels from the curve, 4.5 below the string.
        /// </summary>
        [Test]
        public void ClickSelectsAPointStringOnItsSegmentsAndNothingElsewhere()
        {
            Assert.AreSame(pointString, editor.ClickAt(150, 125).Single());
            Assert.AreSame(pointString, editor.ClickAt(101, 149).Single(), "near its first point");
            Assert.IsEmpty(editor.ClickAt(150, 170));
        }

        /// <summary>
        /// A shape type registered as not selectable is passed by: the curve under the point is taken.
        /// </summary>
        [Test]
        public void ClickPassesShapesThatCannotBeSelected()
        {
            editor.GetShapeInfo(typeof(DrawingPoint)).AllowSelect = false;
            Assert.AreSame(curve, editor.ClickAt(100, 200).Single());
        }

        /// <summary>
        /// Dragging the end point from screen (200,200) over (210,200) to (220,200) moves it
        /// 20 pixels = 2 world units to the right, once: (12, 0), and the curve's end with it.
        /// </summary>
        [Test]
        public void DraggingAPointMovesItByTheMouseOffsetOnce()
        {
            editor.Drag(new Point(200, 200), new Point(210, 200), new Point(220, 200));
            Assert.AreEqual(12.0, end.X, 1e-9);
            Assert.AreEqual(0.0, end.Z, 1e-9);
            Assert.AreSame(end, curve.EndPoint);
        }

        private class TestEditor : SpatialEditor
        {
            public void Drag(Point from, params Point[] to)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
                foreach (var point in to)
                {
                    OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0));
                }
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.Last().X, to.Last().Y, 0));
            }

            public void PaintOnce()
            {
                using (var image = new Bitmap(Width, Height))
                using (var graphics = Graphics.FromImage(image))
                {
                    OnPaint(new PaintEventArgs(graphics, ClientRectangle));
                }
            }

            /// <summary>
            /// Left click; gives the data objects selected after it.
            /// </summary>
            public object[] ClickAt(int x, int y)
            {
                var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(args);
                OnMouseUp(args);
                return GetSelectedShapes().Select(s => s.DataObject).ToArray();
            }
        }
    }
}
