/*
 * Shows a soil segment in a 2D geometry editor and lets the user place a split marker on it and
 * then split the segment at that x coordinate. The constructor registers the shapes that can be
 * drawn and subscribes to the static DataEventPublisher events. Selection, change and list events
 * then call ShowSoilSegment and AddSoilSegmentSplitLocation, which update the shared fields
 * selectedSegment, selectedProfile2D and splitLocation. A button calls SplitSegmentLocation to
 * place a marker. A context menu item calls SplitSegment, which needs both a selected segment and
 * a placed marker. Dispose must be called to detach the static event handlers.
 */
namespace Quarovan.DSoilModel.Forms
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Quarovan.DSoilModel;
    using Quarovan.DSoilModel.Data;
    using Quarovan.DSoilModel.Forms.Properties;
    using Quarovan.Geometry;
    using Quarovan.Geometry.Forms;
    using Quarovan.Geotechnics;
    using Quarovan.Geotechnics.ConePenetrationTest;
    using Quarovan.Geotechnics.Forms;
    using Quarovan.Geotechnics.GeotechnicalGeometry;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Standard;
    using Quarovan.Standard.EventPublisher;
    using Quarovan.Standard.Extensions;
    using Quarovan.Standard.Forms;
    using Quarovan.Standard.Forms.DExpress;
    using Quarovan.Standard.Language;
    using Quarovan.Standard.Reflection;
    using DrawingGeometry = Quarovan.Geotechnics.Forms.DrawingGeometry;
    public partial class DSoilModelSegmentGeometryEditor : IVisibleEnabled, IDisposable
    {
        /// <summary>
        /// Rebuilt on each call of AddCptAndBoringLookUpsFromSegment and handed to the spatial
        /// editor as a list, so the same instance is cleared and refilled rather than replaced.
        /// </summary>
        private readonly List<BoringLookup2D> boringLookup2Ds = new List<BoringLookup2D>();
        private readonly List<ConePenetrationTestLookup2D> cptLookup2Ds = new List<ConePenetrationTestLookup2D>();
        private readonly GeometryEditor geometryEditor;
        private readonly Panel panel = new Panel();
        private readonly SpatialEditor spatialEditor;
        private DSoilModelProject project;
        /// <summary>
        /// Set by AddSoilProfile2D and reset to null on every selection change; non-null means a
        /// profile is shown, which decides whether later changes force a redraw.
        /// </summary>
        private SoilProfile2D selectedProfile2D;
        private SoilSegment selectedSegment;
        /// <summary>
        /// The split marker currently placed, or null; IsEnabled and SplitSegment use it to decide
        /// whether a split can be performed.
        /// </summary>
        private SoilSegmentSplitLocation splitLocation;
        public DSoilModelSegmentGeometryEditor(GeometryEditor geometryEditor)
        {
            this.geometryEditor = geometryEditor;
            // Keeps the geometry editor from driving selection itself, because this class
            // publishes and handles selection through DataEventPublisher.
            this.geometryEditor.SurpressSpatialSelection = true;
            this.spatialEditor = geometryEditor.SpatialEditor;
            this.spatialEditor.RegisterShapeType(typeof(GeometryData), typeof(DrawingGeometry), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(GeometryPoint), typeof(DrawingPoint), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(GeometryCurve), typeof(DrawingLine), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(GeometryPointString), typeof(DrawingPointString), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(LocalizedGeometryPointString), typeof(DrawingLocalisedGeometryPointString), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(ConePenetrationTestLookup2D), typeof(DrawingCPT), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(BoringLookup2D), typeof(DrawingBoring), null, null, null, false);
            this.spatialEditor.RegisterShapeType(typeof(BoringLayer), typeof(DrawingBoringLayer), null, null, null, false);
            // Unlike the other registrations, the optional arguments are left at their defaults
            // here.
            this.spatialEditor.RegisterShapeType(typeof(SoilSegmentSplitLocation), typeof(DrawingSoilSegmentSplitLocation));
            this.spatialEditor.MarginBottom = 55;
            // Makes only editable shape types selectable, so read-only drawings such as CPTs and
            // borings do not take part in selection.
            foreach (var info in this.spatialEditor.ShapeInfos)
            {
                info.AllowSelect = info.AllowEdit;
            }

            this.spatialEditor.ShapeRemoved += this.spatialEditor_ShapeRemoved;
            // These are static events, so the publisher keeps this instance reachable until
            // Dispose detaches the handlers.
            DataEventPublisher.OnSelectionChanged += this.DataEventPublisherOnSelectionChanged;
            DataEventPublisher.OnAfterChange += this.DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnDataListModified += this.DataEventPublisherOnOnDataListModified;
            this.AddUiItems();
        }

        public SpatialEditor SpatialEditor
        {
            get
            {
                return this.spatialEditor;
            }
        }

        public DSoilModelProject Project
        {
            get
            {
                return this.project;
            }

            set
            {
                // The spatial editor is cleared only when a different project is assigned;
                // assigning the same project again keeps the shown shapes.
                if (value != this.project)
                {
                    this.spatialEditor.Clear();
                }

                this.project = value;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Func<ConePenetrationTestData, bool> AddCPTCallback { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public Func<string, bool> IsVisibleCallback { get; set; }

        /// <summary>
        /// Detaches the same four handlers attached in the constructor; without this the static
        /// publisher would keep calling into a discarded editor.
        /// </summary>
        public void Dispose()
        {
            this.spatialEditor.ShapeRemoved -= this.spatialEditor_ShapeRemoved;
            DataEventPublisher.OnAfterChange -= this.DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnSelectionChanged -= this.DataEventPublisherOnSelectionChanged;
            DataEventPublisher.OnDataListModified -= this.DataEventPublisherOnOnDataListModified;
        }

        public bool IsVisible(string property)
        {
            return true;
        }

        /// <summary>
        /// The property strings match the method names bound in AddUiItems, so this decides when
        /// the button and the menu item are enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "SplitSegment":
                    return this.splitLocation != null;
                case "SplitSegmentLocation":
                    // Placing a marker is allowed only while none exists and a segment is
                    // selected; with a marker present, control falls through to return false.
                    if (this.splitLocation == null)
                    {
                        return this.selectedSegment != null;
                    }

                    break;
                default:
                    return true;
            }

            return false;
        }

        private void SplitSegmentLocation()
        {
            this.AddSoilSegmentSplitLocation();
        }

        /// <summary>
        /// Needs the empty selection of the spatial editor to be a SoilProfile2D; otherwise it does
        /// nothing and no marker is placed.
        /// </summary>
        private void AddSoilSegmentSplitLocation(SoilSegmentSplitLocation splitter = null)
        {
            if (this.spatialEditor.EmptySelection != null
                && this.spatialEditor.EmptySelection.DataObject is SoilProfile2D)
            {
                // The setup runs with publishing suppressed so that ShowSoilSegment's AfterChange
                // does not fire midway; the change and the new selection are published explicitly
                // afterwards.
                DataEventPublisher.InvokeWithoutPublishingEvents(
                    () =>
                        {
                            var profile2D = this.spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                            if (splitter == null)
                            {
                                this.splitLocation = new SoilSegmentSplitLocation
                                                         {
                                                             SoilSegment = this.selectedSegment,
                                                             SoilProfile2D = profile2D,
                                                             XCoordinate = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5
                                                         };
                            }
                            else
                            {
                                this.splitLocation = splitter;
                                // A marker that comes from a selection event is reattached to the
                                // profile now on screen.
                                this.splitLocation.SoilProfile2D = profile2D;
                            }

                            if (this.splitLocation.SoilSegment != this.selectedSegment)
                            {
                                this.ShowSoilSegment(this.splitLocation.SoilSegment, false);
                            }
                        });
                this.spatialEditor.AddObject(this.splitLocation);
                this.spatialEditor.Refresh();
                DataEventPublisher.AfterChange(this);
                // Publishing the marker as selection reaches DataEventPublisherOnSelectionChanged,
                // which ignores it because it equals splitLocation, so no loop occurs.
                DataEventPublisher.SelectionChanged(this.splitLocation);
            }
        }

        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs publishEventArgs)
        {
            // CPT or boring assignments per segment change what is drawn on the shown segment, so
            // it is redrawn with a forced update.
            if (this.selectedSegment != null && this.selectedProfile2D != null)
            {
                if (sender is ConePenetrationTestPerSegment || sender is BoringPerSegment)
                {
                    this.ShowSoilSegment(this.selectedSegment, true);
                }
            }

            var segment = sender as SoilSegment;
            if (segment != null)
            {
                // Any change to a segment redraws it, forcing an update only while a profile is
                // shown.
                this.ShowSoilSegment(segment, this.selectedProfile2D != null);
            }

            if (sender == this.spatialEditor)
            {
                // A change of the insert type in the spatial editor is republished as a change of
                // this editor so the enabled state of the bound controls is reevaluated.
                if (publishEventArgs.Property == StaticReflection.GetMemberName(this.spatialEditor, x => x.InsertType))
                {
                    DataEventPublisher.AfterChange(this);
                }
            }
        }

        private void DataEventPublisherOnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Cleared first, so until a profile is shown again the change handlers do not force
            // redraws.
            this.selectedProfile2D = null;
            if (sender is SoilSegment)
            {
                if ((SoilSegment)sender != this.selectedSegment)
                {
                    this.ShowSoilSegment(sender, false);
                }
            }
            else if (sender is SoilSegmentSplitLocation)
            {
                // The identity check skips the marker this class publishes itself in
                // AddSoilSegmentSplitLocation.
                if (sender != this.splitLocation)
                {
                    if (this.splitLocation != null)
                    {
                        // Only one marker is shown at a time, so the old one is removed before the
                        // selected one is added.
                        this.spatialEditor.RemoveObject(this.splitLocation);
                    }
                    var splitter = sender as SoilSegmentSplitLocation;
                    if (splitter.SoilSegment != this.selectedSegment)
                    {
                        this.ShowSoilSegment(splitter.SoilSegment, false);
                    }
                    this.AddSoilSegmentSplitLocation(splitter);
                }
            }
        }

        private void DataEventPublisherOnOnDataListModified(object sender, PublishEventArgs publishEventArgs)
        {
            if (this.selectedSegment != null && this.selectedProfile2D != null)
            {
                if (sender is List<ConePenetrationTestPerSegment> || sender is List<BoringPerSegment>)
                {
                    this.ShowSoilSegment(this.selectedSegment, true);
                }
            }
            else if (sender is List<SoilSegmentSplitLocation>)
            {
                if (this.splitLocation != null)
                {
                    var listModifiedArgs = publishEventArgs as DataListModifiedArgs;
                    if (listModifiedArgs != null && listModifiedArgs.Action == ListModifyAction.Remove)
                    {
                        this.spatialEditor.RemoveObject(this.splitLocation);
                        this.splitLocation = null;
                        DataEventPublisher.AfterChange(this);
                    }
                }
            }
        }

        /// <summary>
        /// The caller must pass a SoilSegment; the cast throws for any other object.
        /// </summary>
        private void ShowSoilSegment(object sender, bool forceUpdate)
        {
            var segment = (SoilSegment)sender;
            // The profile is drawn only when the segment's stochastic soil model has at least one
            // profile; the title and the selected segment are updated either way.
            if (segment.StochasticSoilModel != null 
                && segment.StochasticSoilModel.StochasticSoilProfiles != null
                && segment.StochasticSoilModel.StochasticSoilProfiles.Count>0)
            {
                this.ShowSoilProfile2D(sender, forceUpdate);
            }

            this.geometryEditor.Title = string.Format(
                LocalizationManager.GetTranslatedText(this, "ShowSegmentLengthProfile"),
                segment.Name);
            this.selectedSegment = segment;
            // Showing a segment discards the marker reference, so a split always needs a marker
            // placed on the segment currently shown.
            this.splitLocation = null;
            DataEventPublisher.AfterChange(this);
        }

        private void ShowSoilProfile2D(object sender, bool forceUpdate)
        {
            var segment = (SoilSegment)sender;
            // Runs with publishing suppressed so that the shapes added during drawing do not raise
            // change events of their own.
            DataEventPublisher.InvokeWithoutPublishingEvents(
                () => { this.ShowSoilProfile2DInternal(segment, forceUpdate); });
        }

        /// <summary>
        /// Builds a flat geometry from x = 0 to the segment length at z = 0 with a fixed bottom of
        /// -10; e.g. a segment of length 250 gives points (0,0) and (250,0) joined by one curve.
        /// </summary>
        private GeometryData CreateGeometryForSegment(SoilSegment segment)
        {
            var geometryData = new GeometryData();
            var leftpoint = new GeometryPoint(0, 0, 0);
            var rightpoint = new GeometryPoint(segment.GetSegmentLength(), 0, 0);
            geometryData.Left = leftpoint.X;
            geometryData.Right = rightpoint.X;
            geometryData.Bottom = -10;
            var curve = new GeometryCurve(leftpoint, rightpoint);
            geometryData.Points.AddRange(new[] { leftpoint, rightpoint });
            geometryData.Curves.Add(curve);
            geometryData.Name = segment.Name;
            return geometryData;
        }

        /// <summary>
        /// The profile itself is added before its geometry, surfaces, curves and points.
        /// </summary>
        private void AddSoilProfile2D(SoilProfile2D soilProfile)
        {
            this.spatialEditor.AddObject(soilProfile);
            this.spatialEditor.AddObject(soilProfile.Geometry);
            this.spatialEditor.AddList(soilProfile.Surfaces);
            this.spatialEditor.AddList(soilProfile.Geometry.Curves);
            this.spatialEditor.AddList(soilProfile.Geometry.Points);
            // The marker is added again so it stays visible after the profile's shapes are added.
            if (this.splitLocation != null)
            {
                this.spatialEditor.AddObject(this.splitLocation);
            }
            this.selectedProfile2D = soilProfile;
        }

        /// <summary>
        /// Returns the lowest bottom of all CPTs and borings that have data, or double.MaxValue
        /// when there are none; e.g. a CPT bottom of -12 and a boring bottom of -15 give -15.
        /// </summary>
        private double AddCptAndBoringLookUpsFromSegment(SoilSegment segment, SoilProfile2D soilProfile2D)
        {
            var bottom = double.MaxValue;
            DataEventPublisher.InvokeWithoutPublishingEvents(
                () =>
                    {
                        this.cptLookup2Ds.Clear();
                        // Computes the local x of each CPT along the segment before Xlocal is
                        // copied into the lookup objects.
                        segment.SetXlocalForCpts();
                        foreach (var cpt in segment.Cpts)
                        {
                            // Entries without test data are skipped and do not affect the returned
                            // bottom.
                            if (cpt.ConePenetrationTestData != null)
                            {
                                var cptLookup2D = new ConePenetrationTestLookup2D
                                                      {
                                                          ConePenetrationTestData =
                                                              cpt.ConePenetrationTestData,
                                                          Xlocal = cpt.Xlocal,
                                                          SoilProfile2D = soilProfile2D
                                                      };
                                this.cptLookup2Ds.Add(cptLookup2D);
                                bottom = Math.Min(
                                    bottom, cptLookup2D.ConePenetrationTestData.Bottom);
                            }
                        }

                        this.spatialEditor.AddList(this.cptLookup2Ds);

                        this.boringLookup2Ds.Clear();
                        // Same order as for CPTs: local x positions are computed before the boring
                        // lookups read them.
                        segment.SetXlocalForBorings();
                        foreach (var boring in segment.Borings)
                        {
                            if (boring.Boring != null)
                            {
                                var boringLookup2D = new BoringLookup2D
                                                         {
                                                             Boring = boring.Boring,
                                                             Xlocal = boring.Xlocal,
                                                             SoilProfile2D = soilProfile2D
                                                         };
                                this.boringLookup2Ds.Add(boringLookup2D);
                                bottom = Math.Min(bottom, boringLookup2D.Boring.Bottom);
                            }
                        }

                        this.spatialEditor.AddList(this.boringLookup2Ds);
                    });
            return bottom;
        }

        private void Clear()
        {
            // Empties the geometry editor and the lookup lists and forgets the marker, but leaves
            // selectedSegment and selectedProfile2D as they are.
            this.geometryEditor.Clear();
            this.cptLookup2Ds.Clear();
            this.boringLookup2Ds.Clear();
            this.splitLocation = null;
        }

        private void AddUiItems()
        {
            var button = this.geometryEditor.CreateButton(Resources.SplitSegment);
            // The button places a marker; the context menu item below performs the split.
            BindSupport.Bind<DSoilModelSegmentGeometryEditor>(
                this.panel, button, ge => ge.SplitSegmentLocation());

            var toolstripMenuItem = new ToolStripMenuItem("Split Segment");
            this.spatialEditor.ContextMenuStrip.Items.Add(toolstripMenuItem);
            BindSupport.Bind<DSoilModelSegmentGeometryEditor>(this.panel, toolstripMenuItem, ge => ge.SplitSegment());
            // Connects the panel to this instance so the bound actions call its methods and read
            // its IsEnabled and IsVisible answers.
            BindSupport.Assign(this.panel, this);
        }

        /// <summary>
        /// Performs the split at the placed x coordinate as one undo action.
        /// </summary>
        private void SplitSegment()
        {
            // Does nothing unless a segment is shown and a marker has been placed on it.
            if (this.selectedSegment != null && this.splitLocation != null)
            {
                UndoRedoManager.Instance.BeginAction();
                this.project.SplitSoilSegment(this.selectedSegment, this.splitLocation.XCoordinate);
                // Clearing the marker disables the split again until a new marker is placed.
                this.splitLocation = null;
                UndoRedoManager.Instance.EndAction();
            }
        }

        /// <summary>
        /// Handles the marker shape being removed in the spatial editor by forgetting it and
        /// announcing the removal.
        /// </summary>
        private void spatialEditor_ShapeRemoved(object sender, ShapeEventArgs e)
        {
            if (e.Shape.DataObject is SoilSegmentSplitLocation)
            {
                this.splitLocation = null;
                // The list is empty and serves only to carry the type that listeners check for a
                // removed split location.
                DataEventPublisher.DataListModified(new List<SoilSegmentSplitLocation>(), ListModifyAction.Remove);
                DataEventPublisher.AfterChange(this);
            }
        }
    }
}
