using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Tests.GeometryForms
{
    /// <summary>
    /// The geometry view: the main window's geometry editor as the geometry plug-in configures it.
    /// Projection: factors 10 and -10, offsets (100, 200), so world (x, z) shows at screen
    /// (100 + 10 x, 200 - 10 z).
    /// </summary>
    [TestFixture]
    public class GeometryEditorTests
    {
        private GeometryPlugin plugin;
        private GeometryEditor geometryEditor;
        private SpatialEditor editor;
        private GeometryPoint head;
        private GeometryPoint end;
        private GeometryCurve curve;
        private GeometryPointString pointString;
        private bool publishStopped;

        /// <summary>
        /// The main window cannot be built outside the program (it reads the program's own
        /// assembly), so the plug-in gets one holding just the geometry editor.
        /// </summary>
        [OneTimeSetUp]
        public void ConfigurePlugin()
        {
            geometryEditor = new GeometryEditor();
            editor = geometryEditor.SpatialEditor;
            var mainFormType = typeof(Quarovan.Standard.Forms.DExpress.MainForm);
            var mainForm = (Quarovan.Standard.Forms.DExpress.MainForm) FormatterServices.GetUninitializedObject(mainFormType);
            mainFormType.GetField("geometryEditor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mainForm, geometryEditor);
            // Held, as the main window holds its plug-ins: the publisher keeps its listeners weakly.
            plugin = new GeometryPlugin();
            plugin.Configure(mainForm);
        }

        [OneTimeTearDown]
        public void DisposeEditor()
        {
            geometryEditor.Dispose();
        }

        /// <summary>
        /// Curve (0,0)-(10,0) at screen (100,200)-(200,200), its two points, and a point string
        /// (0,5)-(10,10) at screen (100,150)-(200,100), all announced as created.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            // Other tests' calculations may have left publishing stopped.
            publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            geometryEditor.Clear();
            head = new GeometryPoint(0, 0, 0);
            end = new GeometryPoint(10, 0, 0);
            curve = new GeometryCurve(head, end);
            pointString = new GeometryPointString();
            pointString.Points.Add(new GeometryPoint(0, 0, 5));
            pointString.Points.Add(new GeometryPoint(10, 0, 10));
            foreach (var data in new object[] { curve, head, end, pointString })
            {
                DataEventPublisher.Create(data);
            }
            editor.CoordinateSystem.XFactor = 10;
            editor.CoordinateSystem.YFactor = -10;
            editor.CoordinateSystem.XOffset = 100;
            editor.CoordinateSystem.YOffset = 200;
            editor.CoordinateSystem.Apply();
            // Points and curves find themselves at the screen positions of their last drawing.
            using (var image = new Bitmap(300, 300))
            using (var graphics = Graphics.FromImage(image))
            {
                Call("OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 300, 300)));
            }
        }

        [TearDown]
        public void TearDown()
        {
            DataEventPublisher.IsDataEventPublishStopped = publishStopped;
        }

        [Test]
        public void PluginShowsCreatedGeometryObjectsInTheirShapes()
        {
            Assert.IsInstanceOf<DrawingLine>(editor.GetShape(curve));
            Assert.IsInstanceOf<DrawingPoint>(editor.GetShape(head));
            Assert.IsInstanceOf<DrawingPointString>(editor.GetShape(pointString));

            DataEventPublisher.Create("no geometry");
            DataEventPublisher.Create(new GeometryData());
            Assert.AreEqual(4, editor.Shapes.Count, "other objects, and geometry without a shape type of the plug-in, stay out");
        }

        /// <summary>
        /// At (100,200) the head point (within 3 pixels) and the curve (within 5) are both hit; the
        /// point lies on top (layer -20 against -10) and is selected. (150,201) is 1 pixel off the
        /// middle of the curve. A point not selectable lets the curve under it be taken.
        /// </summary>
        [Test]
        public void ClickSelectsTheTopmostSelectableShapeAtThePoint()
        {
            Assert.AreSame(head, ClickAt(100, 200).Single());
            Assert.AreSame(curve, ClickAt(150, 201).Single());

            var pointInfo = editor.GetShapeInfo(typeof(DrawingPoint));
            pointInfo.AllowSelect = false;
            try
            {
                Assert.AreSame(curve, ClickAt(100, 200).Single());
            }
            finally
            {
                pointInfo.AllowSelect = true;
            }
        }

        /// <summary>
        /// (150,125) is world (5, 7.5), on the string's segment where z = 5 + 5 * 5 / 10 = 7.5;
        /// (101,149) is 1 pixel from its first point. (150,170) is world (5, 3): 30 pixels from the
        /// curve and 4.5 units below the string, so the selection is cleared.
        /// </summary>
        [Test]
        public void ClickSelectsAPointStringOnItsSegmentsAndNothingElsewhere()
        {
            Assert.AreSame(pointString, ClickAt(150, 125).Single());
            Assert.AreSame(pointString, ClickAt(101, 149).Single());
            Assert.IsEmpty(ClickAt(150, 170));
            Assert.AreEqual(0, geometryEditor.SelectedObjectCount);
        }

        /// <summary>
        /// Delete takes the selected shapes out of the view, and their objects out of the list they
        /// were shown from; the curve's points stay. Deleting the data of a shape removes it too.
        /// </summary>
        [Test]
        public void DeleteRemovesTheSelectedShapesOnly()
        {
            var curves = new List<GeometryCurve> { curve };
            editor.AddList(curves);
            ClickAt(150, 201);
            geometryEditor.DeleteSelectedObjects();

            Assert.IsNull(editor.GetShape(curve));
            Assert.IsEmpty(curves);
            Assert.IsEmpty(geometryEditor.SelectedObjects);
            Assert.IsNotNull(editor.GetShape(head));
            Assert.IsNotNull(editor.GetShape(end));
            Assert.AreSame(head, curve.HeadPoint);

            editor.Select(new[] { editor.GetShape(head), editor.GetShape(pointString) });
            geometryEditor.DeleteSelectedObjects();
            Assert.AreSame(end, editor.Shapes.Single().DataObject);

            geometryEditor.DeleteSelectedObjects();
            Assert.AreEqual(1, editor.Shapes.Count, "nothing selected, nothing deleted");
            DataEventPublisher.Delete(end);
            Assert.IsEmpty(editor.Shapes);
        }

        /// <summary>
        /// Dragging the end point from screen (200,200) over (210,200) to (220,200) moves it
        /// 20 pixels = 2 world units to the right, once: (12, 0), and the curve's end with it.
        /// </summary>
        [Test]
        public void DraggingAPointMovesItByTheMouseOffsetOnce()
        {
            Call("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 200, 200, 0));
            Call("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 210, 200, 0));
            Call("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 220, 200, 0));
            Call("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 220, 200, 0));
            Assert.AreEqual(12.0, end.X, 1e-9);
            Assert.AreEqual(0.0, end.Z, 1e-9);
            Assert.AreSame(end, curve.EndPoint);
        }

        /// <summary>
        /// Left click; gives the data objects the geometry editor has selected after it.
        /// </summary>
        private object[] ClickAt(int x, int y)
        {
            var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Call("OnMouseDown", args);
            Call("OnMouseUp", args);
            return geometryEditor.SelectedObjects.Select(s => s.DataObject).ToArray();
        }

        /// <summary>
        /// Mouse and paint events of the spatial editor, as Windows Forms raises them.
        /// </summary>
        private void Call(string handler, object args)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new[] { args });
        }
    }
}
