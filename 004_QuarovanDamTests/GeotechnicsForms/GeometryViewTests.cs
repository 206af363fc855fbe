using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using NUnit.Framework;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;

namespace Quarovan.Dam.Tests.GeotechnicsForms
{
    using MainForm = Quarovan.Standard.Forms.DExpress.MainForm;

    /// <summary>
    /// The geometry view with the shapes the geotechnics plug-in registers, showing a 2D soil
    /// profile: a dike of peat (x 15 to 42, crest 25 to 30 at level 5) on clay (0 to -5) on sand
    /// (-5 to -20), from x 0 to 60. Projection: factors 10 and -10, offsets (100, 250), so world
    /// (x, z) shows at screen (100 + 10 x, 250 - 10 z).
    /// </summary>
    [TestFixture]
    public class GeometryViewTests
    {
        private GeotechnicsPlugin plugin;
        private GeometryEditor geometryEditor;
        private SpatialEditor editor;
        private SoilProfile2D profile;
        private readonly Soil peat = new Soil { Name = "Peat" };
        private readonly Soil clay = new Soil { Name = "Clay" };
        private readonly Soil sand = new Soil { Name = "Sand" };
        private bool publishStopped;

        /// <summary>
        /// The main window cannot be built outside the program, so the plug-in gets one holding
        /// the geometry editor, the property panel and the reload manager it configures.
        /// </summary>
        [OneTimeSetUp]
        public void ConfigurePlugin()
        {
            geometryEditor = new GeometryEditor { Size = new Size(800, 500) };
            editor = geometryEditor.SpatialEditor;
            var mainForm = (MainForm) FormatterServices.GetUninitializedObject(typeof(MainForm));
            SetField(mainForm, "geometryEditor", geometryEditor);
            SetField(mainForm, "dynamicPropertyControl", new DynamicPropertyControl());
            SetField(mainForm, "<ReloadManager>k__BackingField", new ReloadManager());
            plugin = new GeotechnicsPlugin();
            plugin.Configure(mainForm);
        }

        [OneTimeTearDown]
        public void DisposeEditor()
        {
            geometryEditor.Dispose();
        }

        [SetUp]
        public void SetUp()
        {
            publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            geometryEditor.Clear();

            var profile1D = new SoilProfile1D { Name = "ClayOnSand" };
            profile1D.Layers.Add(new SoilLayer1D(clay, 0));
            profile1D.Layers.Add(new SoilLayer1D(sand, -5));
            profile1D.BottomLevel = -20;
            var line = new SurfaceLine2 { Name = "Dike" };
            line.AddCharacteristicPoint(new GeometryPoint(0, 0, 0), CharacteristicPointType.SurfaceLevelOutside);
            line.AddCharacteristicPoint(new GeometryPoint(15, 0, 0), CharacteristicPointType.DikeToeAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(25, 0, 5), CharacteristicPointType.DikeTopAtRiver);
            line.AddCharacteristicPoint(new GeometryPoint(30, 0, 5), CharacteristicPointType.DikeTopAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(42, 0, 0), CharacteristicPointType.DikeToeAtPolder);
            line.AddCharacteristicPoint(new GeometryPoint(60, 0, 0), CharacteristicPointType.SurfaceLevelInside);
            var surfaceProfile = new SoilSurfaceProfile { SoilProfile = profile1D, SurfaceLine2 = line, DikeEmbankmentMaterial = peat, Name = "P2D" };
            profile = surfaceProfile.ConvertToSoilProfile2D();
            surfaceProfile.Dispose();

            foreach (var surface in profile.Surfaces)
            {
                editor.AddObject(surface);
            }
            editor.AddObject(profile.Geometry);
            editor.CoordinateSystem.XFactor = 10;
            editor.CoordinateSystem.YFactor = -10;
            editor.CoordinateSystem.XOffset = 100;
            editor.CoordinateSystem.YOffset = 250;
            editor.CoordinateSystem.Apply();
            Paint();
        }

        [TearDown]
        public void TearDown()
        {
            DataEventPublisher.IsDataEventPublishStopped = publishStopped;
        }

        /// <summary>
        /// Each layer of the profile is drawn as a soil surface, the profile's geometry by its own
        /// shape, which cannot be deleted.
        /// </summary>
        [Test]
        public void ProfileIsShownAsItsLayersAndGeometry()
        {
            Assert.AreEqual(3, profile.Surfaces.Count);
            foreach (var surface in profile.Surfaces)
            {
                Assert.IsInstanceOf<DrawingSoilSurface>(editor.GetShape(surface));
            }
            Assert.IsInstanceOf<DrawingGeometry>(editor.GetShape(profile.Geometry));
            Assert.IsFalse(editor.GetShapeInfo(typeof(DrawingGeometry)).AllowDelete);
        }

        /// <summary>
        /// A click selects the layer under it: world (30, 2) in the dike, (5, -2) in the clay,
        /// (5, -10) in the sand; (5, 2) lies above the ground outside the dike: nothing.
        /// </summary>
        [Test]
        public void ClickSelectsTheLayerUnderThePoint()
        {
            Assert.AreEqual("Peat", SoilAt(30, 2));
            Assert.AreEqual("Clay", SoilAt(5, -2));
            Assert.AreEqual("Sand", SoilAt(5, -10));
            Assert.AreEqual("Clay", SoilAt(50, -4.5), "inside the polder, just above the sand");
            Assert.IsNull(SoilAt(5, 2));
        }

        /// <summary>
        /// A soil dropped on the drawing of a 1D layer becomes the layer's soil; anything else is
        /// refused.
        /// </summary>
        [Test]
        public void SoilDroppedOnALayerBecomesItsSoil()
        {
            var profile1D = new SoilProfile1D();
            var layer = new SoilLayer1D(clay, 0);
            profile1D.Layers.Add(layer);
            profile1D.BottomLevel = -10;
            var shape = (DrawingLayer) editor.AddObject(layer);

            Assert.IsFalse(shape.AllowDrop("Sand"));
            Assert.IsTrue(shape.AllowDrop(sand));
            shape.Drop(sand);
            Assert.AreSame(sand, layer.Soil);
        }

        /// <summary>
        /// A phreatic line and a head line from (x 0, z 2) to (x 60, z -1) extend, on the screen,
        /// over their points: x 100 to 700, y 230 to 260.
        /// </summary>
        [Test]
        public void WaterLinesExtendOverTheirPointsOnTheScreen()
        {
            var waternet = new Waternet();
            foreach (var line in new GeometryPointString[] { new PhreaticLine { Waternet = waternet }, new HeadLine { Waternet = waternet } })
            {
                line.Points.Add(new GeometryPoint(0, 0, 2));
                line.Points.Add(new GeometryPoint(60, 0, -1));
                Assert.AreEqual(new Rectangle(100, 230, 600, 30), editor.AddObject(line).GetExtents(editor.CoordinateSystem), line.GetType().Name);
            }
        }

        /// <summary>
        /// Left click at world (x, z); the soil name of the selected layer, or null without one.
        /// </summary>
        private string SoilAt(double x, double z)
        {
            var args = new MouseEventArgs(MouseButtons.Left, 1, (int) (100 + 10 * x), (int) (250 - 10 * z), 0);
            Call("OnMouseDown", args);
            Call("OnMouseUp", args);
            var selected = geometryEditor.SelectedObjects.Select(s => s.DataObject).OfType<SoilLayer2D>().ToArray();
            return selected.Length == 0 ? null : selected.Single().Soil.Name;
        }

        /// <summary>
        /// Shapes find themselves at the screen positions of their last drawing.
        /// </summary>
        private void Paint()
        {
            using (var image = new Bitmap(800, 500))
            using (var graphics = Graphics.FromImage(image))
            {
                Call("OnPaint", new PaintEventArgs(graphics, new Rectangle(0, 0, 800, 500)));
            }
        }

        private void Call(string handler, object args)
        {
            typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new[] { args });
        }

        private static void SetField(object target, string name, object value)
        {
            typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
