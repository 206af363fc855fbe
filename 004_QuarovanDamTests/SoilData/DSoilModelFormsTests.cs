using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using NUnit.Framework;
using Quarovan.DSoilModel.Data;
using Quarovan.DSoilModel.Forms;
using Quarovan.Geographic;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Xsd;
using Quarovan.Geotechnics.Soils;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.Maps;

namespace Quarovan.Dam.Tests.SoilData
{
    [TestFixture]
    public class DSoilModelFormsTests
    {
        /// <summary>
        /// The parameter view decides what of a soil may be edited: in the deterministic view the values
        /// (Cohesion) and not their stochasts (CohesionStochast), in the probabilistic view the other way
        /// round, in both views the name; in the view of all, both.
        /// </summary>
        [Test]
        public void ParameterViewDecidesWhetherValuesOrStochastsOfASoilAreEdited()
        {
            var soil = new Soil { Name = "Clay" };
            var context = new DSoilModelContext();
            var cases = new[]
            {
                // view, Cohesion, CohesionStochast, Name
                new object[] { ParameterViewSettings.Deterministic, true, false, true },
                new object[] { ParameterViewSettings.Probabilistic, false, true, true },
                new object[] { ParameterViewSettings.All, true, true, true },
            };
            foreach (var c in cases)
            {
                context.ParameterView = (ParameterViewSettings) c[0];
                Assert.AreEqual(c[1], context.IsEnabled(soil, nameof(Soil.Cohesion)), c[0] + " Cohesion");
                Assert.AreEqual(c[2], context.IsEnabled(soil, nameof(Soil.CohesionStochast)), c[0] + " CohesionStochast");
                Assert.AreEqual(c[3], context.IsEnabled(soil, nameof(Soil.Name)), c[0] + " Name");
            }
        }

        /// <summary>
        /// The 1D profile control shows the profile of a selected layer (its provider), and empties for a
        /// stochastic profile whose profile is 2D.
        /// </summary>
        [Test]
        public void ProfileControlShowsTheProfileOfALayerAndEmptiesForA2DProfile()
        {
            var profile = new SoilProfile1D { Name = "P1", BottomLevel = -10 };
            var layer = new SosSoilLayer1D(new Soil { Name = "Clay" }, 0.0);
            profile.Layers.Add(layer);
            using (var control = new SosSoilProfile1DControl())
            {
                control.SelectedObject = layer;
                Assert.AreSame(profile, control.SelectedObject);
                Assert.IsTrue(control.IsVisible);

                control.SelectedObject = new StochasticSoilProfile { Profile = new SoilProfile2D { Name = "G" } };
                Assert.IsNull(control.SelectedObject);
                Assert.IsFalse(control.IsVisible);
            }
        }

        /// <summary>
        /// A lookup panel whose selection is cleared before it ever showed a lookup stays empty,
        /// as does the panel of the boring or CPT inside it.
        /// </summary>
        [Test]
        public void LookupControlsClearedBeforeAnyLookupStayEmpty()
        {
            foreach (var control in new IPropertyControl[] { new BoringLookup1DControl(), new BoringLookup2DControl(), new CPTLookup1DControl(), new CPTLookup2DControl() })
            {
                using (control)
                {
                    control.SelectedObject = null;
                    Assert.IsNull(control.SelectedObject, control.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Clearing the selection of the split location panel lets go of the location shown, so no
        /// edit reaches it any more.
        /// </summary>
        [Test]
        public void SplitLocationControlLetsGoOfTheLocationWhenTheSelectionIsCleared()
        {
            using (var control = new SoilSegmentSplitLocationControl())
            {
                control.SelectedObject = new SoilSegmentSplitLocation { XCoordinate = 10 };
                control.SelectedObject = null;
                Assert.IsNull(control.SelectedObject);
            }
        }

        /// <summary>
        /// A split location placed in the length profile of a segment and dropped unsplit, by showing
        /// another segment, leaves no undo action open: two later edits undo one at a time.
        /// </summary>
        [Test]
        public void EditsAfterAnUnsplitSplitLocationAreUndoneOneByOne()
        {
            var segment = new SoilSegment { Name = "S1", StochasticSoilModel = new StochasticSoilModel() };
            segment.StochasticSoilModel.StochasticSoilProfiles.Add(new StochasticSoilProfile());
            segment.Points.Add(new GeographicPoint(155000, 463000));
            segment.Points.Add(new GeographicPoint(155400, 463000));
            var publishStopped = DataEventPublisher.IsDataEventPublishStopped;
            DataEventPublisher.IsDataEventPublishStopped = false;
            UndoRedoManager.Instance.Clear();
            try
            {
                using (var geometryEditor = new GeometryEditor { Size = new Size(400, 300) })
                {
                    var editor = new DSoilModelSegmentGeometryEditor(geometryEditor) { Project = new DSoilModelProject() };
                    DataEventPublisher.SelectionChanged(segment);
                    typeof(DSoilModelSegmentGeometryEditor).GetMethod("SplitSegmentLocation", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, null);
                    Assert.IsTrue(editor.IsEnabled("SplitSegment"), "split location placed");
                    DataEventPublisher.SelectionChanged(new SoilSegment { Name = "S2" });
                    editor.Dispose();
                }

                foreach (var name in new[] { "A", "B" })
                {
                    UndoRedoManager.Instance.BeginAction();
                    segment.Name = name;
                    UndoRedoManager.Instance.EndAction();
                }
                UndoRedoManager.Instance.Undo();

                Assert.AreEqual("A", segment.Name);
            }
            finally
            {
                UndoRedoManager.Instance.Clear();
                DataEventPublisher.IsDataEventPublishStopped = publishStopped;
            }
        }

        /// <summary>
        /// A cone penetration test with measured water pressures (50 and 60 kPa) is drawn with its water
        /// pressure curve, up to 0.06 MPa, whether its cone is a piezo cone or an electric one.
        /// </summary>
        [Test]
        public void CptDrawingShowsTheMeasuredWaterPressures()
        {
            foreach (var coneType in new[] { ConeType.PiezoCone, ConeType.Electric })
            {
                var cpt = new ConePenetrationTestData { ConeType = coneType };
                cpt.CPTDatarows.Add(new CPTDatarow { Level = -1, qc = 2000, friction = 20, WaterPressure = 50, WaterPressureSpecified = true });
                cpt.CPTDatarows.Add(new CPTDatarow { Level = -2, qc = 3000, friction = 30, WaterPressure = 60, WaterPressureSpecified = true });
                var drawing = new DrawingCPT();

                drawing.SetDataObject(cpt);

                Assert.AreEqual(0.06, drawing.WaterPressureMax, 1e-9, coneType.ToString());
            }
        }

        /// <summary>
        /// The split button of the map is a toggle: the first click places a split point on the selected
        /// segment, the second splits the segment there, so the button stays enabled in between.
        /// </summary>
        [Test]
        public void SplitButtonPlacesASplitPointAndThenSplitsTheSegment()
        {
            var segment = new SoilSegment { Name = "S1" };
            segment.Points.Add(new GeographicPoint(155000, 463000));
            segment.Points.Add(new GeographicPoint(155400, 463000));
            var project = new DSoilModelProject();
            project.SoilSegments.Add(segment);
            // Without undo history: the split's undo action is not what is looked at here.
            var useUndo = Quarovan.Standard.UndoRedoManager.UseManager;
            Quarovan.Standard.UndoRedoManager.UseManager = false;
            try
            {
                using (var mapEditor = new MapEditor { Size = new Size(400, 300) })
                {
                    var editor = new DSoilModelMapEditor(mapEditor) { Project = project };
                    mapEditor.SelectedObjects = new List<object> { segment };
                    var split = nameof(DSoilModelMapEditor.SplitSegmentLocation);

                    editor.SplitSegmentLocation();
                    Assert.IsTrue(editor.IsEnabled(split));

                    editor.SplitSegmentLocation();
                    Assert.AreEqual(2, project.SoilSegments.Count);
                    editor.Dispose();
                }
            }
            finally
            {
                Quarovan.Standard.UndoRedoManager.UseManager = useUndo;
            }
        }
    }
}
