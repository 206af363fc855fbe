/*
 * Exercises a two-dimensional editor that maps world coordinates to screen pixels. The tests cover
 * converting points both ways and attaching registered shape types to data objects and lists, then
 * removing them. They also cover fitting shapes inside the view, inserting a line by simulated
 * mouse clicks with and without grid snapping, and the rules that decide when a shape's label
 * shows. BoxShape gives the editor screen extents to fit, and ClickableEditor drives its mouse
 * handlers. Each test builds its own editor, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Mathematics;
using Quarovan.Standard.Forms;

namespace Quarovan.Dam.Tests.StandardForms
{
    [TestFixture]
    public class SpatialEditorTests
    {
        /// <summary>
        /// Factors 10 and -10 with offsets (100, 200): world (1.5, 2) lies at screen
        /// (100 + 10 * 1.5, 200 - 10 * 2) = (115, 180), and converts back.
        /// </summary>
        [Test]
        public void ProjectionConvertsWorldToScreenAndBack()
        {
            // Only the offsets are set, so the factors keep their defaults.
            var projection = new Projection { XOffset = 100, YOffset = 200 };
            // The y factor is negative, so a larger world y gives a smaller screen y: 200 - 20 =
            // 180.
            Assert.AreEqual(new Point(115, 180), projection.ConvertToScreen(new Point2D(1.5, 2)));
            var world = projection.ConvertToWorld(new Point(115, 180));
            Assert.AreEqual(1.5, world.X, 1e-9);
            Assert.AreEqual(2.0, world.Y, 1e-9);
        }

        [Test]
        public void AddedObjectsGetTheRegisteredShapeAndCanBeRemoved()
        {
            var editor = new SpatialEditor();
            // The registration maps a data type to a shape type, and AddObject relies on it to
            // pick the shape class it creates for an object.
            editor.RegisterShapeType(typeof(Point2D), typeof(BoxShape));
            var point = new Point2D(1, 2);

            var shape = editor.AddObject(point);
            Assert.IsInstanceOf<BoxShape>(shape);
            Assert.AreSame(point, shape.DataObject);
            Assert.AreSame(shape, editor.AddObject(point), "an object already shown keeps its shape");
            // A string has no registered shape type, so AddObject returns null rather than
            // throwing.
            Assert.IsNull(editor.AddObject("no shape type"));

            var list = new List<Point2D> { new Point2D(3, 4), new Point2D(5, 6) };
            // Each element gets its own shape, so one point plus two list items gives the three
            // shapes checked below, and the list itself is handed to the PropertyManager.
            editor.AddList(list);
            Assert.AreEqual(3, editor.Shapes.Count);
            Assert.IsTrue(editor.PropertyManager.ContainsList(list));
            var second = list[1];
            // This changes the list only: the shape of the second point is still there, because
            // RemoveObject below finds it and reports it.
            editor.RemoveDataObjectFromList(second);
            Assert.AreEqual(1, list.Count);

            var removed = new List<ShapeEventArgs>();
            // The handler is attached after the list removal, so only the RemoveObject call is
            // counted.
            editor.ShapeRemoved += (s, e) => removed.Add(e);
            editor.RemoveObject(second);
            Assert.AreEqual(2, editor.Shapes.Count);
            Assert.AreSame(second, removed.Single().Shape.DataObject);
            Assert.AreEqual(ShapeAction.Deleted, removed.Single().Action);

            // Clear drops all shapes without raising ShapeRemoved, so the count of reported
            // removals stays at one.
            editor.Clear();
            Assert.AreEqual(0, editor.Shapes.Count);
            Assert.AreEqual(1, removed.Count, "clearing reports no removals");
        }

        /// <summary>
        /// A 220 x 120 view with margins of 10 leaves 200 x 100 for the world box (0,0)-(20,5).
        /// Free scales: 200 / 20 = 10 and 100 / 5 = 20, so (0,0) goes to (10, 10 + 5 * 20) = (10, 110)
        /// and (20,5) to (210, 10). Equal scales: min(10, 20) = 10, the box is 50 high and centred
        /// vertically: (0,0) goes to (10, 10 + 25 + 50) = (10, 85) and (20,5) to (210, 35).
        /// </summary>
        [Test]
        public void ZoomToExtentsFitsShapesInsideTheMargins()
        {
            // The size is set so that ZoomToExtents has a view of known pixels to fit into.
            var editor = new SpatialEditor { Size = new Size(220, 120) };
            editor.RegisterShapeType(typeof(RectangleF), typeof(BoxShape));
            // BoxShape turns this RectangleF into screen extents, and those extents are what the
            // zoom fits.
            editor.AddObject(new RectangleF(0, 0, 20, 5));

            // With false, each axis gets its own scale.
            editor.ZoomToExtents(false);
            Assert.AreEqual(new Point(10, 110), editor.CoordinateSystem.ConvertToScreen(new Point2D(0, 0)));
            Assert.AreEqual(new Point(210, 10), editor.CoordinateSystem.ConvertToScreen(new Point2D(20, 5)));

            editor.ZoomToExtents(true);
            Assert.AreEqual(new Point(10, 85), editor.CoordinateSystem.ConvertToScreen(new Point2D(0, 0)));
            Assert.AreEqual(new Point(210, 35), editor.CoordinateSystem.ConvertToScreen(new Point2D(20, 5)));
            // The aspect-ratio choice of the last zoom is kept on the editor.
            Assert.IsTrue(editor.CurrentMaintainAspectRatio);
        }

        /// <summary>
        /// With the default projection (factors 10 and -10, no offsets) screen (20, -30) is world
        /// (2, 3) and (50, -10) is world (5, 1). With the grid snap on, (21, -29) is world
        /// (2.1, 2.9), one pixel from the grid node (2, 3), so it snaps to that node.
        /// </summary>
        [Test]
        public void InsertingALineHandsOnItsTwoPoints()
        {
            // In Line mode, two clicks make one inserted shape.
            var editor = new ClickableEditor { InsertMode = ShapeInsertMode.Line };
            var inserted = new List<InsertShape>();
            // Only Insert actions are collected, and the shape is cast to InsertShape so its
            // points can be read.
            editor.ShapeModified += (s, e) => { if (e.Action == ShapeAction.Insert) inserted.Add((InsertShape) e.Shape); };

            // Waiting for an insert switches the editor into Insert mode until the shape is
            // complete.
            editor.WaitForInsert = true;
            Assert.AreEqual(EditorMode.Insert, editor.EditorMode);
            // Click takes screen pixels, and the editor converts them to world points through its
            // projection.
            editor.Click(20, -30);
            editor.Click(50, -10);
            Assert.AreEqual(new[] { new Point2D(2, 3), new Point2D(5, 1) }, inserted.Single().Points);
            Assert.AreEqual(EditorMode.Normal, editor.EditorMode, "one insert, then back to normal");

            // Snapping applies to the clicked points of the next insert.
            editor.SnapGrid = true;
            editor.WaitForInsert = true;
            editor.Click(21, -29);
            editor.Click(50, -10);
            // The second insert is at index 1, and its first point is the one that lands next to a
            // grid node.
            Assert.AreEqual(new Point2D(2, 3), inserted[1].Points[0]);
        }

        [Test]
        public void LabelShowsWhenForcedOrChosenOrElseOnlyWhenSelected()
        {
            // The label checks read settings through the owning editor, so one is assigned.
            var info = new ShapeInfo { SpatialEditor = new SpatialEditor() };
            // The argument is whether the shape is selected; with no choice made, the label
            // follows the selection.
            Assert.IsFalse(info.IsLabelVisible(false));
            Assert.IsTrue(info.IsLabelVisible(true));
            // The user's choice alone shows the label even when the shape is not selected.
            info.UserLabelVisible = true;
            Assert.IsTrue(info.IsLabelVisible(false));
            // Setting LabelVisible overrides both the selection and UserLabelVisible.
            info.LabelVisible = false;
            Assert.IsFalse(info.IsLabelVisible(true), "a forced value wins over the user's choice");
            info.LabelVisible = true;
            // Visible is checked before anything else, so a hidden shape shows no label even when
            // the label is forced on.
            info.Visible = false;
            Assert.IsFalse(info.IsLabelVisible(true), "a hidden shape shows no label");
        }

        /// <summary>
        /// Shape for a world rectangle (RectangleF) or point (Point2D), with the screen extents of it.
        /// </summary>
        public class BoxShape : Shape
        {
            public override Rectangle? GetExtents(IProjection projection)
            {
                // A Point2D becomes a zero-size box at its coordinates. Any data object that is
                // neither a RectangleF nor a Point2D makes the cast throw InvalidCastException.
                var box = DataObject is RectangleF r ? r : new RectangleF((float) ((Point2D) DataObject).X, (float) ((Point2D) DataObject).Y, 0, 0);
                // RectangleF's Bottom is Y + Height, the larger world y, and the negative y factor
                // puts it at the top of the screen. With the default projection, the box
                // (0,0)-(20,5) maps to (0,-50) here and (200,0) below, so the width is 200 and the
                // height 50.
                var topLeft = projection.ConvertToScreen(new Point2D(box.Left, box.Bottom));
                var bottomRight = projection.ConvertToScreen(new Point2D(box.Right, box.Top));
                return new Rectangle(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X, bottomRight.Y - topLeft.Y);
            }
        }

        /// <summary>
        /// Makes the protected mouse handlers reachable from the tests.
        /// </summary>
        private class ClickableEditor : SpatialEditor
        {
            public void Click(int x, int y)
            {
                // A single left-button click with no wheel movement, at the given screen pixel.
                var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                // Down is raised before up, the same order a real click produces.
                OnMouseDown(args);
                OnMouseUp(args);
            }
        }
    }
}
