/*
 * Hooks the geotechnics editors into the main form. Configure keeps the form and its spatial
 * editor, registers a popup control for Stochast values, then sets up property-control tabs,
 * drawing types for the spatial editor and property reports. The three private helpers read the
 * fields Configure sets, so they only work after those two assignments at the start of Configure.
 * Assign ignores its argument.
 */
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.GeotechnicalGeometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Probabilistic;
using Quarovan.Standard;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Reflection;

namespace Quarovan.Geotechnics.Forms
{
    public class GeotechnicsPlugin : IMainFormPlugin
    {
        private MainForm mainForm;
        private SpatialEditor spatialEditor;

        public void Configure(MainForm form)
        {
            mainForm = form;
            // Cached here because RegisterShapeTypes reads this field rather than going through
            // the form again.
            spatialEditor = mainForm.GeometryEditor.SpatialEditor;

            BindSupport.RegisterPopupControl(typeof(Stochast), new StochastControl());

            RegisterCustomPropertyControls();
            RegisterShapeTypes();
            RegisterReports();
        }

        /// <summary>
        /// Does nothing; all setup happens in Configure.
        /// </summary>
        public void Assign(object source) {}

        private void RegisterReports()
        {
            var geometryPointstringPropertyReport = new Report();
            // Lists the phreatic line, head lines and waternet lines as the reported properties of
            // a Waternet; nameof keeps these names in step with the properties if they are
            // renamed.
            geometryPointstringPropertyReport.AddProperties(typeof(Waternet), nameof(Waternet.PhreaticLine), nameof(Waternet.HeadLineList),
                nameof(Waternet.WaternetLineList));
            ReportManager.Register(typeof(Waternet), geometryPointstringPropertyReport);
            
            var waternetLocationProperties = new Report();
            waternetLocationProperties.AddProperties(typeof(GeotechnicsModel), nameof(GeotechnicsModel.CurrentWaternet));
            ReportManager.Register(typeof(GeotechnicsModel), waternetLocationProperties);

            var geometryDataProperties = new Report();
            // Builds an updateable table report of Left, Right and Bottom; the member names come
            // from lambda expressions, so a rename of those members is caught at compile time.
            geometryDataProperties.Add(ReportItemType.TableUpdateable, typeof(GeometryData),
                StaticReflection.GetMemberName<GeometryData>(gd => gd.Left), StaticReflection.GetMemberName<GeometryData>(gd => gd.Right),
                StaticReflection.GetMemberName<GeometryData>(gd => gd.Bottom));
            ReportManager.Register(typeof(GeometryData), geometryDataProperties);
        }

        private void RegisterCustomPropertyControls()
        {
            // Geometry
            
            var geometryPropertyControl = new GeometryPropertyControl();
            // The three geometry and waternet controls are created now and registered with the
            // reload manager, while the soil and curve controls below are passed as factories and
            // only come into being when a factory is invoked.
            geometryPropertyControl.RegisterUIComponent(mainForm.ReloadManager);

            mainForm.DynamicPropertyControl.BuildPropertyControlTabForTypes(geometryPropertyControl, typeof(GeometryPoint), typeof(GeometryCurve), typeof(GeometryData));

            var waterLinePropertyControl = new WaterLineControl();
            waterLinePropertyControl.RegisterUIComponent(mainForm.ReloadManager);
            
            mainForm.DynamicPropertyControl.BuildPropertyControlTabForTypes(waterLinePropertyControl, typeof(WaternetLine), typeof(PhreaticLine), typeof(HeadLine));
            
            var waternetPropertyControl = new WaternetControl();
            waternetPropertyControl.RegisterUIComponent(mainForm.ReloadManager);

            // WaternetLine, PhreaticLine and HeadLine are passed to this tab as well as to the
            // water-line tab above, so these three types are given to two controls.
            mainForm.DynamicPropertyControl.BuildPropertyControlTabForTypes(waternetPropertyControl, typeof(Waternet), typeof(WaternetLine), typeof(PhreaticLine), typeof(HeadLine));

            // Soil
            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlsForType(typeof(Soil), () => new MaterialEditorDialog());
            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => new SoilLayerControl(), typeof(SoilLayer1D),
                typeof(SoilLayerSurface));

            // SurfaceLine2
            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => new SurfaceLine2Control(), typeof(SurfaceLine2), typeof(CharacteristicPoint));

            // SoilLayer1D is also passed to the SoilLayerControl factory above, so it is
            // registered with two delayed controls.
            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => new SoilProfile1DControl(), typeof(SoilProfile1D), typeof(SoilLayer1D));

            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => new StressCurveControl(), typeof(StressCurve));
            mainForm.DynamicPropertyControl.BuildDelayedPropertyControlForTypes(() => new BondStressCurveControl(), typeof(BondStressCurve));
        }

        private void RegisterShapeTypes()
        {
            spatialEditor.RegisterShapeType(typeof(LocalizedGeometryPointString), typeof(DrawingLocalisedGeometryPointString));
            spatialEditor.RegisterShapeType(typeof(GeometryData), typeof(DrawingGeometry));
            // Targets the last entry in ShapeInfos, which is taken to be the GeometryData entry
            // just registered; putting another registration between these two lines would move the
            // flag to a different shape type.
            spatialEditor.ShapeInfos.Last().AllowDelete = false;

            spatialEditor.RegisterShapeType(typeof(HeadLine), typeof(DrawingHeadLine));
            spatialEditor.RegisterShapeType(typeof(PhreaticLine), typeof(DrawingPhreaticLine));
            spatialEditor.RegisterShapeType(typeof(WaternetLine), typeof(DrawingWaternetLine));
            spatialEditor.RegisterShapeType(typeof(WaterBasin), typeof(DrawingWaterBasin));
            spatialEditor.RegisterShapeType(typeof(WaterPolderBasin), typeof(DrawingWaterPolderBasin));

            spatialEditor.RegisterShapeType(typeof(SoilLayer2D), typeof(DrawingSoilSurface));
            spatialEditor.RegisterShapeType(typeof(SoilLayerSurface), typeof(DrawingSoilLayerSurface));

            spatialEditor.RegisterShapeType(typeof(SoilLayer1D), typeof(DrawingLayer));

            spatialEditor.RegisterShapeType(typeof(CharacteristicPoint), typeof(DrawingCharacteristicPoint));

            spatialEditor.RegisterShapeType(typeof(PiezometricHeads), typeof(DrawingPiezometricHead));

            spatialEditor.RegisterShapeType(typeof(WaterLevel), typeof(DrawingWaterLevel));
            spatialEditor.RegisterShapeType(typeof(PreConsolidationStress), typeof(DrawingPreConsolidationStress));
        }
    }
}
