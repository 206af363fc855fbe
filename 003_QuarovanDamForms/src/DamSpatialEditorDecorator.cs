using System.Collections.Generic;
using System.Linq;
using Quarovan.Dam.Data;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;

namespace Quarovan.Dam.Forms
{
    /// <summary>
    /// Shows the selected location in the geometry view: its surface line (local coordinates)
    /// and, beside it, the layers of one soil profile of its segment. The profiles are those of
    /// the chosen failure mechanism; Previous and Next step through them.
    /// </summary>
    public class DamSpatialEditorDecorator
    {
        private readonly SpatialEditor spatialEditor;
        private Location location;
        private FailureMechanismSystemType failureMechanismType = FailureMechanismSystemType.StabilityInside;
        private int profileIndex;

        public DamSpatialEditorDecorator(SpatialEditor spatialEditor)
        {
            this.spatialEditor = spatialEditor;
            // The line is shown as a surface line, so selecting it selects the SurfaceLine2 (and
            // its panel), not its geometry.
            spatialEditor.RegisterShapeType(typeof(SurfaceLine2), typeof(DrawingSurfaceLine2));
            DataEventPublisher.OnSelectionChanged += (sender, e) =>
            {
                var selected = sender is LocationJob job ? job.Location : sender as Location;
                if (sender is CsvExportData result)
                {
                    selected = location;
                    SelectProfile(result.ProfileName);
                }
                if (selected != null && selected != location)
                {
                    location = selected;
                    profileIndex = 0;
                    Update();
                }
            };
        }

        /// <summary>
        /// The mechanism whose soil profiles are shown (a segment may give each mechanism its own).
        /// </summary>
        public FailureMechanismSystemType FailureMechanismType
        {
            get => failureMechanismType;
            set
            {
                failureMechanismType = value;
                profileIndex = 0;
                Update();
            }
        }

        /// <summary>
        /// Whether the geometry may be edited (else it is only shown).
        /// </summary>
        public bool EditMode
        {
            get => spatialEditor.AllowEditing;
            set => spatialEditor.AllowEditing = value;
        }

        public string ProfileName => CurrentProbability?.SoilGeometryName ?? "";

        /// <summary>
        /// The probability of the shown profile, e.g. "60 %".
        /// </summary>
        public string ProbabilityString => CurrentProbability == null ? "" : $"{CurrentProbability.Probability:0.##} %";

        public void Previous()
        {
            var count = Probabilities.Count;
            if (count > 0)
            {
                profileIndex = (profileIndex + count - 1) % count;
                Update();
            }
        }

        public void Next()
        {
            var count = Probabilities.Count;
            if (count > 0)
            {
                profileIndex = (profileIndex + 1) % count;
                Update();
            }
        }

        private List<SoilGeometryProbability> Probabilities =>
            location?.Segment?.GetSoilProfileProbabilities(failureMechanismType) ?? new List<SoilGeometryProbability>();

        private SoilGeometryProbability CurrentProbability => Probabilities.ElementAtOrDefault(profileIndex);

        private void SelectProfile(string profileName)
        {
            var index = Probabilities.FindIndex(p => p.SoilGeometryName == profileName);
            if (index >= 0 && index != profileIndex)
            {
                profileIndex = index;
                Update();
            }
        }

        /// <summary>
        /// The profile's layers stand as a column of a tenth of the line's length at its inner end.
        /// </summary>
        private void Update()
        {
            spatialEditor.Clear();
            var surfaceLine = location?.LocalXZSurfaceLine2;
            if (surfaceLine != null && surfaceLine.Geometry.Points.Count > 0)
            {
                spatialEditor.AddObject(surfaceLine);
                var profile = CurrentProbability?.SoilProfile;
                if (profile != null)
                {
                    var points = surfaceLine.Geometry.Points;
                    var width = System.Math.Max(1.0, (points.Last().X - points.First().X) / 10);
                    foreach (var layer in profile.Layers)
                    {
                        if (spatialEditor.AddObject(layer) is DrawingLayer drawingLayer)
                        {
                            drawingLayer.Width = width;
                            drawingLayer.InsertionPoint = new Geometry.GeometryPoint(points.Last().X + width, 0, 0);
                        }
                    }
                }
            }
            DataEventPublisher.AfterChange(this);
            // The view is fitted to the location's line and profile.
            spatialEditor.ZoomToExtents();
            spatialEditor.Invalidate();
        }
    }
}
