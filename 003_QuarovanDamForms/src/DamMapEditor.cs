/*
 * Ties a MapEditor to a DamProjectData. The constructor registers a point layer for LocationJob
 * items, using a symbol scheme keyed on job result, and a light gray polygon layer for background
 * repository features. AddLayer in the Project setter relies on these definitions for the matching
 * item types. Assigning a different project clears the map, applies the project's ESRI projection
 * if it has one, adds the background and location layers, zooms to the data and turns on the web
 * layers.
 */
using System.Drawing;
using DotSpatial.Topology;
using Quarovan.Dam.Data;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.Maps;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Class to manage the <see cref="MapEditor"/> in relation to the <see cref="DamProjectData"/>
    /// </summary>
    public class DamMapEditor
    {
        /// <summary>
        /// Size passed to every point category and selection symbolizer, so normal and selected
        /// symbols match.
        /// </summary>
        private const double ImageSize = 16;

        private readonly MapEditor mapEditor;
        private readonly LocationJobSymbol symbol;
        /// <summary>
        /// Holds the last assigned project; the setter compares it by reference.
        /// </summary>
        private DamProjectData project;

        public DamMapEditor(MapEditor mapEditor, LocationJobSymbol symbol)
        {
            this.mapEditor = mapEditor;
            this.symbol = symbol;

            mapEditor.RegisterLayer(typeof(LocationJob),
                new MapLayerDefinition(FeatureType.Point,
                    "Locations", GetLocationScheme()));

            mapEditor.RegisterLayer(typeof(BackgroundRepositoryFeature),
                new MapLayerDefinition(FeatureType.Polygon,
                    "Background", Color.LightGray, false));
        }

        /// <summary>
        /// Gets or sets the project.
        /// </summary>
        /// <value>The project.</value>
        public DamProjectData Project
        {
            get => project;
            set
            {
                // Re-assigning the same project does nothing; a different one rebuilds the whole
                // map.
                if (project != value)
                {
                    project = value;

                    mapEditor.Clear();

                    if (project.DataSourceEsriProjection != null)
                    {
                        var projectionInfo =
                            DotSpatial.Projections.ProjectionInfo.FromEsriString(
                                project.DataSourceEsriProjection);
                        // Meters is the unit's length in metres: a metre gives 0, within 0.001,
                        // while a foot gives 0.6952 and logs the message. The projection is
                        // applied either way.
                        if (System.Math.Abs(projectionInfo.Unit.Meters - 1) > 0.001)
                        {
                            LogManager.Add(new LogMessage(LogMessageType.Information,
                                project,"The imported geographic data is using a Non-Metric coordinate system, this may lead to incorrect calculations in DAM !"));
                        }
                        // The projection is set both as the active projection for map handling and
                        // on the map control, and the status bar shows coordinates in that
                        // original projection.
                        MapProjectionManager.Instance.SetActiveMapProjectionAsDotSpatial(projectionInfo);
                        mapEditor.MapControl.Projection = projectionInfo;
                        mapEditor.StatusBarProjection = MapProjection.Original;
                    }

                    mapEditor.AddLayer(project.Dike.BackgroundRepositoryFeatures, true);
                    mapEditor.AddLayer(project.LocationJobs, true);

                    // Zooming follows the AddLayer calls so the extent can take in the newly added
                    // features.
                    mapEditor.ZoomData();

                    mapEditor.MapControl.Refresh();

                    mapEditor.ShowWebLayer = true;
                    mapEditor.ShowSelectWebLayer = true;
                }
            }
        }

        /// <summary>
        /// Builds five point categories, one for each of NotCalculated, Failed, Good, Bad and
        /// Mixed. Each category's filter is the text "[Result] = " followed by the enum's integer
        /// value, so a feature is drawn with the category whose number matches its Result
        /// attribute. The first four use a single-colour image from the symbol for that result's
        /// colour, with a second image for selection.
        /// </summary>
        private DotSpatial.Symbology.IFeatureScheme GetLocationScheme()
        {
            var scheme = new DotSpatial.Symbology.PointScheme();

            var category = new DotSpatial.Symbology.PointCategory(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.NotCalculated), false), ImageSize)
            {
                FilterExpression = string.Format("[Result] = {0}", (int) JobResult.NotCalculated),
                LegendText = "Not calculated"
            };
            // Each category is registered for localization under this type's key as soon as it is
            // built.
            LocalizationSupport.Register(GetType(), new[] {category});
            // Passing true to GetImage gives the image used while the point is selected.
            category.SelectionSymbolizer = new DotSpatial.Symbology.PointSymbolizer(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.NotCalculated), true), ImageSize);
            scheme.AddCategory(category);

            category = new DotSpatial.Symbology.PointCategory(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Failed), false), ImageSize)
            {
                FilterExpression = string.Format("[Result] = {0}", (int) JobResult.Failed),
                LegendText = "Failed"
            };
            LocalizationSupport.Register(GetType(), new[] {category});
            category.SelectionSymbolizer = new DotSpatial.Symbology.PointSymbolizer(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Failed), true), ImageSize);
            scheme.AddCategory(category);

            category = new DotSpatial.Symbology.PointCategory(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Good), false), ImageSize)
            {
                FilterExpression = string.Format("[Result] = {0}", (int) JobResult.Good),
                LegendText = "Good"
            };
            LocalizationSupport.Register(GetType(), new[] {category});
            category.SelectionSymbolizer = new DotSpatial.Symbology.PointSymbolizer(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Good), true), ImageSize);
            scheme.AddCategory(category);

            category = new DotSpatial.Symbology.PointCategory(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Bad), false), ImageSize)
            {
                FilterExpression = string.Format("[Result] = {0}", (int) JobResult.Bad),
                LegendText = "Bad"
            };
            LocalizationSupport.Register(GetType(), new[] {category});
            category.SelectionSymbolizer = new DotSpatial.Symbology.PointSymbolizer(symbol.GetImage(JobResultInterpreter.GetJobResultColor(JobResult.Bad), true), ImageSize);
            scheme.AddCategory(category);

            // The Mixed category is drawn as a pie image from these fixed values and weights
            // instead of one result colour.
            var pieValues = new[]
                {
                    33.0,
                    34.0,
                    33.0
                };
            var pieWeights = new[]
                {
                    0.5,
                    1,
                    3
                };

            category = new DotSpatial.Symbology.PointCategory(symbol.GetPieImage(pieValues, pieWeights, false), ImageSize)
            {
                FilterExpression = string.Format("[Result] = {0}", (int) JobResult.Mixed),
                LegendText = "Mixed"
            };
            LocalizationSupport.Register(GetType(), new[] {category});
            category.SelectionSymbolizer = new DotSpatial.Symbology.PointSymbolizer(symbol.GetPieImage(pieValues, pieWeights, true), ImageSize);
            scheme.AddCategory(category);

            // Categories stay in the order they were added.
            return scheme;
        }
    }
}
