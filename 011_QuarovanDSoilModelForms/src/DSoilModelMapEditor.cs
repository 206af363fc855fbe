/*
 * Connects a soil model project to a map editor. It registers map layers for CPTs, borings, soil
 * segments, a highlighted segment and a split point, and it labels the CPT, boring and segment
 * layers as they are added. Splitting a segment takes two steps. The first SplitSegmentLocation
 * call on a selected segment opens an undo action and places a draggable split point halfway along
 * it. The next SplitSegmentLocation or SplitSegment call splits the project segment at that point
 * and closes the action. The two lists segmentSplitters and splittingSegments hold this pending
 * state, and handlers on the static DataEventPublisher events cancel it when the selection or the
 * soil segments change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quarovan.DSoilModel.Data;
using Quarovan.Geographic;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Forms.Maps;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Maps;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;
using DotSpatial.Controls;
using DotSpatial.Data;
using DotSpatial.Symbology;
using DotSpatial.Topology;
using DevExpress.XtraBars;

namespace Quarovan.DSoilModel.Forms
{
    public class DSoilModelMapEditor : IVisibleEnabled, IDisposable
    {
        private const int labelFontSize = 9;

        /// <summary>
        /// Menu, context-menu and toolbar items are bound through this panel, and
        /// BindSupport.Update(panel) is called after selection and splitter changes so the bound
        /// items can be refreshed from IsVisible and IsEnabled.
        /// </summary>
        private readonly Panel panel = new Panel();

        private readonly MapEditor mapEditor;
        private DSoilModelProject project;
        private readonly BarButtonItem splitSegmentButton;
        /// <summary>
        /// Holds at most one split point, because AddSegmentSplitter clears it before adding. Its
        /// non-emptiness marks a pending split. It is also the data source of the split-point map
        /// layer and the sender of list events.
        /// </summary>
        private readonly List<SoilSegmentSplitLocation> segmentSplitters = new List<SoilSegmentSplitLocation>();
        /// <summary>
        /// Holds at most one highlight copy of the segment being split; its first element is the
        /// line that GetSnapPointSplitSegment projects dragged points onto.
        /// </summary>
        private readonly List<HighlightSoilSegment> splittingSegments = new List<HighlightSoilSegment>();
        /// <summary>
        /// True from BeginAction in SplitSegmentLocation until the matching EndAction, so the undo
        /// action is ended exactly once whether the split is performed or cancelled.
        /// </summary>
        private bool splitActionOpen;

        public DSoilModelMapEditor(MapEditor mapEditor)
        {
            this.mapEditor = mapEditor;
            mapEditor.ShowSelectWebLayer = true;
            mapEditor.WebLayerType = MapEditor.WebLayerTypes.Google;

            mapEditor.RegisterLayer(typeof(ConePenetrationTestData), new MapLayerDefinition(FeatureType.Point, "CPTs", Properties.Resources.CPT));
            mapEditor.RegisterLayer(typeof(Boring), new MapLayerDefinition(FeatureType.Point, "Borings", Properties.Resources.Boring));
            mapEditor.RegisterLayer(typeof(SoilSegment), new MapLayerDefinition(FeatureType.Line, "Soil Segment", Color.DarkBlue));
            mapEditor.RegisterLayer(typeof(HighlightSoilSegment), new MapLayerDefinition(FeatureType.Line, "Split soil Segment", Color.DarkOrange, false));
            mapEditor.RegisterLayer(typeof(SoilSegmentSplitLocation), SegmentSplitLocationLayerDefinition());

            // Subscribed before any project is assigned, so the layers added by the Project setter
            // already pass through the labelling handler.
            mapEditor.MapControl.LayerAdded += MapControlOnLayerAdded;

            splitSegmentButton = CreateButton(Properties.Resources.SplitSegment);
            // The binding identifies the item by the member name of SplitSegmentLocation, which is
            // the name IsEnabled tests for.
            panel.Bind(splitSegmentButton, (DSoilModelMapEditor me) => me.SplitSegmentLocation());

            ConfigureContextMenu();

            panel.Assign(this);

            // The publisher is static, so these subscriptions keep this instance reachable until
            // Dispose removes them.
            DataEventPublisher.OnSelectionChanged += DataEventPublisher_OnSelectionChanged;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataLisModified;
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
        }

        public DSoilModelProject Project
        {
            get { return project; }
            set
            {
                // The setter reads the new value's lists immediately, so it expects a non-null
                // project. Clearing first drops the previous project's layers, including any split
                // layers, before the CPT, boring and current segment layers are added.
                project = value;
                mapEditor.Clear();
                mapEditor.AddLayer(project.CPTs, true);
                mapEditor.AddLayer(project.Borings, true);
                mapEditor.AddLayer(project.CurrentSoilSegments, true);
                mapEditor.ZoomData();
            }
        }

        public MapEditor MapEditor { get { return mapEditor; } }

        /// <summary>
        /// Adds the button to the map editor toolbar and returns it so the caller can bind it to an
        /// action.
        /// </summary>
        public BarButtonItem CreateButton(Image image)
        {
            var button = new BarButtonItem
            {
                PaintStyle = BarItemPaintStyle.Standard,
                Glyph = image
            };
            mapEditor.Toolbar.AddItem(button);
            return button;
        }

        /// <summary>
        /// Toggles between two states. With no pending split, it places a split point on the first
        /// selected segment. With a pending split, it performs that split at the point's offset. If
        /// neither is available, it shows a hint instead.
        /// </summary>
        public void SplitSegmentLocation()
        {
            // Only the first selected object counts; if it is not a SoilSegment, segment stays
            // null.
            SoilSegment segment = mapEditor.SelectedObjects?.FirstOrDefault() as SoilSegment;
            SoilSegmentSplitLocation splitLocation = segmentSplitters.FirstOrDefault();
            if (segment != null || splitLocation != null)
            {
                if (splitLocation == null)
                {
                    // A segment with fewer than two points cannot hold a split point, so the call
                    // does nothing and shows no message.
                    if (segment.Points != null && segment.Points.Count > 1)
                    {
                        // This undo action stays open while the user drags the split point, and it
                        // is closed either after the split or in CancelSegmentSplitter.
                        UndoRedoManager.Instance.BeginAction();
                        splitActionOpen = true;
                        splitLocation = AddSegmentSplitter(segment);
                        // Selecting the new point lets the user drag it. The selection handler
                        // sees that it equals the point already held and does not add it again.
                        DataEventPublisher.SelectionChanged(splitLocation);
                    }
                }
                else
                {
                    // Segment and offset are read before ClearSegmentSplitter empties the list
                    // that splitLocation came from. This path splits at the stored XCoordinate,
                    // whereas SplitSegment recomputes the offset from the point's map position.
                    segment = splitLocation.SoilSegment;
                    var X = splitLocation.XCoordinate;
                    // Cleared first, so the Clear event does not cancel the action before the split.
                    splitActionOpen = false;
                    ClearSegmentSplitter();
                    project.SplitSoilSegment(segment, X);
                    UndoRedoManager.Instance.EndAction();
                }
            }
            else
            {
                // Removes any leftover highlight before telling the user to select a segment; the
                // text comes from localization.
                ClearSegmentSplitter();
                MessageBox.Show(LocalizationManager.GetTranslatedText(this, "SplitSegmentSelection"));
            }
        }

        public void ZoomData()
        {
            mapEditor.ZoomData();
        }

        /// <summary>
        /// Snap rule for the split-point layer, which keeps a dragged point on the highlighted
        /// segment. For example, a point dragged beside the line returns as its nearest point on
        /// the line. With no project or no pending split, an unchanged copy is returned.
        /// </summary>
        public IGeographic GetSnapPointSplitSegment(IGeographicPoint point)
        {
            var newPoint = new GeographicPoint(point.X, point.Y);
            if (project != null && splittingSegments.Any())
            {
                var nearestPoint = DotSpatialGeographicAlgorithms.NearestPointOnGeographicString(splittingSegments[0], point);
                newPoint.X = nearestPoint.X;
                newPoint.Y = nearestPoint.Y;
            }
            return newPoint;
        }

        /// <summary>
        /// Configures the main menu.
        /// </summary>
        /// <param name="mainForm">The main form.</param>
        public void ConfigureMainMenu(MainForm mainForm)
        {
            // The items get no caption here. Their visibility follows IsVisible through the member
            // name of the bound method.
            BarButtonItem buttonLinkToNearestSegment = new BarButtonItem();
            mainForm.EditMenu.ItemLinks.Add(buttonLinkToNearestSegment);
            panel.Bind(buttonLinkToNearestSegment, (DSoilModelMapEditor ge) => ge.LinkToNearestSegment());

            BarButtonItem splitToolStripMenuItem = new BarButtonItem();
            mainForm.EditMenu.ItemLinks.Add(splitToolStripMenuItem);
            panel.Bind(splitToolStripMenuItem, (DSoilModelMapEditor ge) => ge.SplitSegment());
        }

        public void Dispose()
        {
            DataEventPublisher.OnSelectionChanged -= DataEventPublisher_OnSelectionChanged;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataLisModified;
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;

            mapEditor.MapControl.LayerAdded -= MapControlOnLayerAdded;
        }

        public bool IsVisible(string property)
        {
            // The property argument is the member name of a bound method. SplitSegment is shown
            // only while a split is pending, LinkToNearestSegment only when there are current soil
            // segments and the selection includes a CPT or boring, and every other item is
            // visible.
            if (property == StaticReflection.GetMemberName<DSoilModelMapEditor>(this, x => x.SplitSegment()))
            {
                if (splittingSegments.Any() && segmentSplitters.Any())
                {
                    return true;
                }
                return false;
            }
            if (property == StaticReflection.GetMemberName<DSoilModelMapEditor>(this, x => x.LinkToNearestSegment()))
            {
                if (project != null && project.CurrentSoilSegments.Count > 0)
                {
                    if (mapEditor.SelectedObjects != null && mapEditor.SelectedObjects.Count > 0)
                    {
                        if (mapEditor.SelectedObjects.Any(o => o is ConePenetrationTestData || o is Boring))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return true;
        }

        public bool IsEnabled(string property)
        {
            // Only the toolbar split button is restricted: it needs a split point or exactly one
            // selected soil segment; every other item is always enabled.
            return property != StaticReflection.GetMemberName<DSoilModelMapEditor>(this, x => x.SplitSegmentLocation()) ||
                   segmentSplitters.Count > 0 ||
                   (mapEditor.SelectedObjects != null && mapEditor.SelectedObjects.Count == 1 &&
                    mapEditor.SelectedObjects.FirstOrDefault() is SoilSegment);
        }

        private void ConfigureContextMenu()
        {
            // The context menu repeats the two main-menu commands with fixed English captions and
            // is bound to the same methods.
            ToolStripMenuItem toolStripMenuItemSplit = new ToolStripMenuItem("Split segment");
            mapEditor.ContextMenuStrip.Items.Add(toolStripMenuItemSplit);
            panel.Bind(toolStripMenuItemSplit, (DSoilModelMapEditor ge) => ge.SplitSegment());

            ToolStripMenuItem toolStripMenuItemToNearestSegment = new ToolStripMenuItem("Link to nearest segment");
            mapEditor.ContextMenuStrip.Items.Add(toolStripMenuItemToNearestSegment);
            panel.Bind(toolStripMenuItemToNearestSegment, (DSoilModelMapEditor ge) => ge.LinkToNearestSegment());
        }

        /// <summary>
        /// Finishes a pending split. Unlike SplitSegmentLocation, it derives the offset from the
        /// split point's geographic position along its segment. A local reference keeps the point
        /// usable after the list is cleared.
        /// </summary>
        private void SplitSegment()
        {
            if (splittingSegments.Any() && segmentSplitters.Any())
            {
                SoilSegmentSplitLocation splitLocation = segmentSplitters[0];
                double x = GeographicHelper.Instance.GetOffsetOnGeographicLineString(splitLocation, splitLocation.SoilSegment);
                // Reset before clearing, as in SplitSegmentLocation, so the Clear event does not
                // end the undo action before the split is made.
                splitActionOpen = false;
                ClearSegmentSplitter();
                project.SplitSoilSegment(splitLocation.SoilSegment, x);
                UndoRedoManager.Instance.EndAction();
            }
        }

        private void LinkToNearestSegment()
        {
            // Passes the selected CPTs, borings and soil segments to the project, which does the
            // linking. The menu item is only visible when a selection exists.
            var objects = mapEditor.SelectedObjects.Where(o =>
                o is ConePenetrationTestData ||
                o is Boring ||
                o is SoilSegment).ToArray();
            project.LinkCptsAndBoringsToNearestSegment(objects);
        }

        #region EventHandlers

        private void DataEventPublisher_OnSelectionChanged(object sender, PublishEventArgs e)
        {
            BindSupport.Update(panel);
            // try to restore a possible segment splitter:
            if (sender is SoilSegmentSplitLocation location && location != segmentSplitters.FirstOrDefault())
            {
                AddSegmentSplitter(location.SoilSegment, location);
            }
            if (sender is IGeographic)
            {
                // Selecting another soil segment abandons the pending split, while reselecting the
                // same segment keeps it.
                if (sender is SoilSegment segment && segmentSplitters.Any() && segmentSplitters.First().SoilSegment != segment)
                {
                    CancelSegmentSplitter();
                }
            }
            // A cleared selection also abandons a pending split.
            if (sender == null)
            {
                if (segmentSplitters.Any())
                {
                    CancelSegmentSplitter();
                }
            }
        }

        private void DataEventPublisher_OnDataLisModified(object sender, PublishEventArgs e)
        {
            if (project == null)
            {
                return;
            }
            // update soil segment splitter after all soil segments changes:
            if (sender == project.SoilSegments)
            {
                if (splittingSegments.Any() ||
                    segmentSplitters.Any())
                {
                    CancelSegmentSplitter();
                }
            }
            if (sender == segmentSplitters)
            {
                // ClearSegmentSplitter raises this Clear event itself. By then splittingSegments
                // is already empty, so the nested clear does nothing, and only the undo action is
                // ended if splitActionOpen is still set.
                if (e is DataListModifiedArgs args && args.Action == ListModifyAction.Clear)
                {
                    CancelSegmentSplitter();
                }
            }
        }

        private void DataEventPublisher_OnAfterChange(object sender, PublishEventArgs e)
        {
            if (sender is SoilSegmentSplitLocation)
            {
                // Moving the split point is republished as a change of its list. The action is not
                // Clear, so the handler above ignores it.
                if (e.Property == "X" || e.Property == "Y")
                {
                    DataEventPublisher.DataListModified(segmentSplitters);
                }
            }
        }

        private void MapControlOnLayerAdded(object sender, LayerEventArgs layerEventArgs)
        {
            // Labels are added only when a web layer type other than NoMapLayer is selected, and
            // only to layers that have no labels yet. The layer type is matched by the full type
            // name stored in its feature set.
            if (layerEventArgs.Layer is FeatureLayer featureLayer && mapEditor.WebLayerType != MapEditor.WebLayerTypes.NoMapLayer)
            {
                // Label errors are logged rather than thrown, so the layer stays on the map
                // without labels.
                try
                {
                    if (featureLayer.LabelLayer == null)
                    {
                        if (featureLayer.FeatureSet.TypeName == typeof(ConePenetrationTestData).FullName ||
                            featureLayer.FeatureSet.TypeName == typeof(Boring).FullName)
                        {
                            // Point labels sit above the symbol and appear only when zoomed in
                            // below a width of 50000. Segment labels below use 100000 and follow
                            // the line's middle part.
                            featureLayer.AddLabels("[Name]", new Font(FontFamily.GenericSansSerif, labelFontSize), Color.Black);
                            featureLayer.LabelLayer.Symbolizer.Orientation = ContentAlignment.TopCenter;
                            featureLayer.LabelLayer.Symbolizer.OffsetY = 10;
                            featureLayer.LabelLayer.DynamicVisibilityMode = DynamicVisibilityMode.ZoomedIn;
                            featureLayer.LabelLayer.DynamicVisibilityWidth = 50000;
                            featureLayer.LabelLayer.UseDynamicVisibility = true;
                            featureLayer.ShowLabels = true;
                        }
                        else if (featureLayer.FeatureSet.TypeName == typeof(SoilSegment).FullName)
                        {
                            featureLayer.AddLabels("[Name]", new Font(FontFamily.GenericSansSerif, labelFontSize), Color.Black);
                            featureLayer.LabelLayer.Symbolizer.Orientation = ContentAlignment.TopCenter;
                            featureLayer.LabelLayer.Symbolizer.UseLineOrientation = true;
                            featureLayer.LabelLayer.Symbolizer.LineOrientation = LineOrientation.Parallel;
                            featureLayer.LabelLayer.Symbolizer.LineLabelPlacementMethod = LineLabelPlacementMethod.MiddleSegment;
                            featureLayer.LabelLayer.DynamicVisibilityMode = DynamicVisibilityMode.ZoomedIn;
                            featureLayer.LabelLayer.DynamicVisibilityWidth = 100000;
                            featureLayer.LabelLayer.UseDynamicVisibility = true;
                            featureLayer.ShowLabels = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var message = string.Format(LocalizationManager.GetTranslatedText(this, "MapLabelError"), ex.Message);
                    LogManager.Add(new LogMessage(LogMessageType.Error, null, message));
                }
            }
        }

        /// <summary>
        /// Puts a highlight copy of the segment and a single split point on the map. Both lists are
        /// replaced, so only one split can be pending at a time. Layer changes run without
        /// publishing, and then one Added event follows. It returns null and leaves the state
        /// untouched when the segment has fewer than two points.
        /// </summary>
        private SoilSegmentSplitLocation AddSegmentSplitter(SoilSegment segment, SoilSegmentSplitLocation splitLocation = null)
        {
            if (segment.Points != null && segment.Points.Count > 1)
            {
                // suppress events temporarily because we are modifying the layers
                DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                {
                    var segmentHighLight = new HighlightSoilSegment { SoilSegment = segment };
                    segmentHighLight.Points.AddRange(segment.Points);
                    splittingSegments.Clear();
                    splittingSegments.Add(segmentHighLight);
                    mapEditor.AddLayer(splittingSegments, false);

                    // add the offset location (in the middle of the soil segment)
                    if (splitLocation == null)
                    {
                        // A new point defaults to half the segment length; for a segment of length
                        // 120, XCoordinate is 60.
                        splitLocation = new SoilSegmentSplitLocation
                        {
                            SoilSegment = segment,
                            XCoordinate = segment.GetSegmentLength() / 2.0
                        };
                    }
                    segmentSplitters.Clear();
                    segmentSplitters.Add(splitLocation);
                    mapEditor.AddLayer(segmentSplitters, true);
                });
                DataEventPublisher.DataListModified(segmentSplitters, ListModifyAction.Added);
                return segmentSplitters.FirstOrDefault();
            }
            return null;
        }

        private void ClearSegmentSplitter()
        {
            // Guarded by splittingSegments, so repeated calls do nothing. Both lists are emptied
            // before their layers are removed and the Clear event is published.
            if (splittingSegments.Any())
            {
                splittingSegments.Clear();
                segmentSplitters.Clear();
                mapEditor.RemoveLayer(segmentSplitters);
                mapEditor.RemoveLayer(splittingSegments);
                DataEventPublisher.DataListModified(segmentSplitters, ListModifyAction.Clear);
                BindSupport.Update(panel);
            }
        }

        /// <summary>
        /// Drops a pending split without splitting. The undo action is closed only if this editor
        /// opened it and it has not yet been closed.
        /// </summary>
        private void CancelSegmentSplitter()
        {
            ClearSegmentSplitter();
            if (splitActionOpen)
            {
                splitActionOpen = false;
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Builds the split-point layer with a single category. Its selection symbol is smaller
        /// than the normal one and has a black outline of width 2. Points can be selected, moved
        /// and deleted but not added, and the snap rule keeps them on the highlighted segment.
        /// </summary>
        private MapLayerDefinition SegmentSplitLocationLayerDefinition()
        {
            PointScheme scheme = new PointScheme();
            scheme.Categories.Clear();
            PointCategory category = new PointCategory
            {
                LegendText = "Segment Split",
                Symbolizer = new PointSymbolizer(Properties.Resources.SplitPoint, 15),
                SelectionSymbolizer = new PointSymbolizer(Properties.Resources.SplitPoint, 10)
            };
            category.SelectionSymbolizer.SetOutline(Color.Black, 2);
            scheme.AddCategory(category);

            return new MapLayerDefinition(FeatureType.Point, "Split location", scheme)
            {
                Selectable = true,
                AllowMoveFeature = true,
                AllowDeleteFeature = true,
                AllowAddNewFeature = false,
                SnapRule = GetSnapPointSplitSegment
            };
        }
        #endregion
    }
}
