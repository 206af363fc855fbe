/*
 * Drives the shared geometry view of the main form. It listens to the DataEventPublisher
 * selection, change and list-modified events, picks which object to draw, and fills the
 * SpatialEditor with that object and the items tied to it: CPT and boring lookups, 1D profiles
 * placed on 2D profiles, mechanism locations and the center of crest. Private lists hold the
 * subset of each project lookup list that belongs to the shown profile. Add and remove operations
 * update the private list and the project list together, and Clear empties only the private ones.
 * Context-menu items are bound in AddUiItems and shown or hidden by IsVisible. Dispose removes the
 * handlers that the constructor adds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Quarovan.DSoilModel.Data;
using Quarovan.DSoilModel.Forms.Properties;
using Quarovan.Geometry;
using Quarovan.Geotechnics;
using Quarovan.Geotechnics.ConePenetrationTest;
using Quarovan.Geotechnics.Forms;
using Quarovan.Geotechnics.IO;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Forms.DExpress;
using Quarovan.Standard.Language;
using Quarovan.Standard.Reflection;

namespace Quarovan.DSoilModel.Forms
{
    public partial class DSoilModelGeometryEditor: IVisibleEnabled, IDisposable
    {
        /// <summary>
        /// Holds the project's BoringLookup1Ds entries whose SoilProfile1D is the shown 1D profile.
        /// This list, not the project list, is what gets passed to spatialEditor.AddList, so the
        /// editor draws only the shown profile's borings.
        /// </summary>
        private readonly List<BoringLookup1D> boringLookup1Ds = new List<BoringLookup1D>();
        /// <summary>
        /// Holds the project's BoringLookup2Ds entries for the shown 2D profile. It is filled by
        /// AddSoilProfile2D and AddBoring, trimmed by ClearGeometryForSoilProfile2D and emptied by
        /// Clear.
        /// </summary>
        private readonly List<BoringLookup2D> boringLookup2Ds = new List<BoringLookup2D>();
        /// <summary>
        /// Holds the project's CptLookup1Ds entries for the shown 1D profile. It is filled in
        /// AddSoilProfile1D and AddCPT.
        /// </summary>
        private readonly List<ConePenetrationTestLookup1D> cptLookup1Ds = new List<ConePenetrationTestLookup1D>();
        /// <summary>
        /// Holds the project's CptLookup2Ds entries for the shown 2D profile. It is drawn by the
        /// editor through AddList in AddSoilProfile2D.
        /// </summary>
        private readonly List<ConePenetrationTestLookup2D> cptLookup2Ds = new List<ConePenetrationTestLookup2D>();
        /// <summary>
        /// The main form's geometry editor. Its SpatialEditor is the drawing surface used
        /// everywhere below, and its Clear is called by this class's Clear.
        /// </summary>
        private readonly GeometryEditor geometryEditor;
        private readonly MainForm mainForm;
        /// <summary>
        /// Serves as the binding host for every BindSupport.Bind call in AddUiItems, and is tied to
        /// this instance by BindSupport.Assign.
        /// </summary>
        private readonly Panel panel = new Panel();
        /// <summary>
        /// Holds the 1D profiles placed on the shown 2D profile, kept in step with
        /// project.Soilprofile1DLookup2Ds.
        /// </summary>
        private readonly List<SoilProfile1DLookup2D> soilprofile1DLookup2Ds = new List<SoilProfile1DLookup2D>();
        /// <summary>
        /// Holds the mechanism locations of the shown 2D profile, kept in step with
        /// project.SpecificMechanismPointLocations.
        /// </summary>
        private readonly List<SpecificMechanismPointLocation> specificMechanismPointLocations = new List<SpecificMechanismPointLocation>();
        private readonly SpatialEditor spatialEditor;
        /// <summary>
        /// Only gates IsVisible for the polyline and point-in-line buttons. It starts true.
        /// </summary>
        private bool allowEdit = true;
        /// <summary>
        /// The one shape object that stands for a 2D profile's numeric CenterCrestLocation. It is
        /// null while no crest location is drawn, and Clear, ClearGeometryForSoilProfile2D and
        /// shape removal reset it to null.
        /// </summary>
        private CenterCrestLocation localCenterCrestLocation;
        private DSoilModelProject project;
        /// <summary>
        /// The geometry of the shown 2D profile. It is set at the end of AddSoilProfile2D and reset
        /// to null at the start of every handled selection change, so it is non-null only while a
        /// 2D profile is drawn.
        /// </summary>
        private GeometryData selectedGeom;
        /// <summary>
        /// Set to true before a selection change that follows a center-of-crest change, or one that
        /// selects a newly created 2D profile.
        /// </summary>
        private bool updateForCenterCrestLocation;

        /// <summary>
        /// Registers a drawing class for each data type so that AddObject and AddList can turn data
        /// objects into shapes. It then hooks the shape-removed handler and the three publisher
        /// handlers, which Dispose removes again, and finally builds the buttons and context menu.
        /// </summary>
        public DSoilModelGeometryEditor(MainForm theMainForm)
        {
            mainForm = theMainForm;
            geometryEditor = theMainForm.GeometryEditor;
            spatialEditor = geometryEditor.SpatialEditor;

            spatialEditor.RegisterShapeType(typeof(ConePenetrationTestData), typeof(DrawingCPT));
            spatialEditor.RegisterShapeType(typeof(ConePenetrationTestLookup1D), typeof(DrawingCPT));
            spatialEditor.RegisterShapeType(typeof(ConePenetrationTestLookup2D), typeof(DrawingCPT));
            spatialEditor.RegisterShapeType(typeof(BoringLookup1D), typeof(DrawingBoring));
            spatialEditor.RegisterShapeType(typeof(BoringLookup2D), typeof(DrawingBoring));
            spatialEditor.RegisterShapeType(typeof(SoilProfile1DLookup2D), typeof(DrawingSoilProfile1D));
            spatialEditor.RegisterShapeType(typeof (SpecificMechanismPointLocation), typeof (DrawingSpecificMechanismPointLocation));
            spatialEditor.RegisterShapeType(typeof(CenterCrestLocation), typeof(DrawingCenterCrestLocation));
            // Characteristic points are registered as sub-items that cannot be selected, so they
            // are drawn on a surface line but a click does not pick them.
            spatialEditor.RegisterShapeType(typeof(CharacteristicPoint), typeof(DrawingCharacteristicPoint), isSubItem:true, allowSelect:false);
            spatialEditor.RegisterShapeType(typeof(SurfaceLine2), typeof(DrawingSurfaceLine2));
            spatialEditor.RegisterShapeType(typeof(SosSoilLayer1D), typeof(DrawingSosSoilLayer1D));
            // DrawingLayer gets no registration here, but its existing shape info is changed so
            // that layer shapes cannot be selected.
            spatialEditor.GetShapeInfo(typeof (DrawingLayer)).AllowSelect = false;
            spatialEditor.RegisterShapeType(typeof(BoringLayer), typeof(DrawingBoringLayer));

            spatialEditor.MarginBottom = 55;
            // Keeps the project lists in step when the user deletes a shape in the editor; see
            // spatialEditor_ShapeRemoved.
            spatialEditor.ShapeRemoved += spatialEditor_ShapeRemoved;

            DataEventPublisher.OnSelectionChanged += DataEventPublisherOnSelectionChanged;
            DataEventPublisher.OnAfterChange += DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnDataListModified += DataEventPublisher_OnDataListModified;

            AddUiItems();
        }

        public SpatialEditor SpatialEditor
        {
            get
            {
                return spatialEditor;
            }
        }

        /// <summary>
        /// Assigning a different project empties the editor's shapes. Assigning the same instance
        /// again leaves the drawing as it is.
        /// </summary>
        public DSoilModelProject Project
        {
            get
            {
                return project;
            }
            set
            {
                if (value != project)
                {
                    spatialEditor.Clear();
                }
                project = value;
            }
        }

        /// <summary>
        /// When set, AddCPT calls this for every CPT added while something is already shown,
        /// instead of creating a lookup itself. The returned bool is ignored.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Func<ConePenetrationTestData, bool> AddCPTCallback { get; set; }

        /// <summary>
        /// True while the editor's insert mode is BasicGeometryType.Curve. Its name matches an
        /// IsVisible case and the toolbar button bound in AddUiItems.
        /// </summary>
        [Label("Create polyline")]
        public bool CreatePolyline
        {
            get
            {
                return (geometryEditor.SpatialEditor.InsertType != null && geometryEditor.SpatialEditor.InsertType.Equals(BasicGeometryType.Curve));
            }
        }

        /// <summary>
        /// True while the editor's insert mode is BasicGeometryType.Point, meaning points are being
        /// added to curves.
        /// </summary>
        [Label("Create point in line")]
        public bool CreatePointInLine
        {
            get
            {
                return (geometryEditor.SpatialEditor.InsertType != null && geometryEditor.SpatialEditor.InsertType.Equals(BasicGeometryType.Point));
            }
        }

        /// <summary>
        /// When set, IsVisible returns this callback's answer for every property and skips its own
        /// rules.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Func<string, bool> IsVisibleCallback { get; set; }

        /// <summary>
        /// Read by IsVisible only, for the CreatePolyline and CreatePointInLine buttons.
        /// </summary>
        public bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; }
        }

        /// <summary>
        /// A null segment leaves the view untouched. A segment without a chosen profile clears the
        /// view and puts the segment name in the caption. A 1D or 2D profile is drawn, with a
        /// caption built from the StochasticSoilProfile. A profile of any other type changes
        /// nothing.
        /// </summary>
        public void ShowSoilSegment(SoilSegment selectedSegment, StochasticSoilProfile selectedSoilProfile)
        {
            if (selectedSegment == null)
            {
                return;
            }
            if (selectedSoilProfile == null)
            {
                Clear();
                SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSegment"), selectedSegment.Name));
                return;
            }
            var soilProfile1D = selectedSoilProfile.Profile as SoilProfile1D;
            if (soilProfile1D != null)
            {
                // Passing null as the previous selection makes ShowSoilProfile1D zoom to the full
                // extents if it redraws.
                ShowSoilProfile1D(soilProfile1D, null);
                SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSoilProfile1D"), selectedSoilProfile));
            }
            else
            {
                var soilProfile2D = selectedSoilProfile.Profile as SoilProfile2D;
                if (soilProfile2D != null)
                {
                    ShowSoilProfile2D(soilProfile2D);
                    SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSoilProfile2D"), selectedSoilProfile));
                }
            }
        }

        [Label("Insert mechanism location")]
        public void InsertSpecificMechanismPointLocation()
        {
            // AddSpecificMechanismPointLocation does something only when a SoilProfile2D is the
            // shown object.
            if (project != null)
            {
                AddSpecificMechanismPointLocation();
            }
        }

        public void AddCenterCrestLocationTo2DProfile()
        {
            if (project != null)
            {
                // Set before AddCenterCrestLocation, whose SelectionChanged call on the crest
                // shape leads to the owning 2D profile being shown again.
                updateForCenterCrestLocation = true;
                AddCenterCrestLocation();
            }
        }

        /// <summary>
        /// Builds a new 2D profile from the shown 2D profile and a surface line with a dike, placed
        /// by the profile's center of crest. IsVisible offers this item only when the shown 2D
        /// profile has surfaces and a center of crest and the project has a surface line with a
        /// dike.
        /// </summary>
        public void AddSurfaceLineToCreateNew2DProfile()
        {
            var profile = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
            
            if (project != null)
            {
                // Offers only surface lines with a dike, sorted by name, because
                // CreateNew2DProfileFromSoilProfile2DAndSurfaceLine2 reads both dike toes. A
                // cancelled dialog returns null and nothing happens.
                string result = HandleModalListSelection(project.SurfaceLines.Where(p => p.HasDike()).OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectSurfaceLine");
                if (result != null)
                {
                    // The match is by name, so if two surface lines share a name, First takes the
                    // earlier one in the project list.
                    var surfaceLine2D = project.SurfaceLines.First(p => p.Name == result);
                    CreateNew2DProfileFromSoilProfile2DAndSurfaceLine2(profile, surfaceLine2D);
                }
            }
        }

        /// <summary>
        /// Unhooks the four handlers added in the constructor. It does not clear the editor or the
        /// private lists.
        /// </summary>
        public void Dispose()
        {
            spatialEditor.ShapeRemoved -= spatialEditor_ShapeRemoved;
            DataEventPublisher.OnDataListModified -= DataEventPublisher_OnDataListModified;

            DataEventPublisher.OnAfterChange -= DataEventPublisherOnOnAfterChange;
            DataEventPublisher.OnSelectionChanged -= DataEventPublisherOnSelectionChanged;
        }

        /// <summary>
        /// Answers, per bound property or method name, whether its button or menu item is shown.
        /// All flags are computed first from the shown object (EmptySelection.DataObject). Names
        /// not listed in the switch are always visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            if (IsVisibleCallback != null)
            {
                return IsVisibleCallback(property);
            }

            // Tests for the base type SoilProfile, so this holds for any shown object of that type
            // or a derived one, not only SoilProfile1D.
            var emptyShapeIsSoilProfile1D = spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SoilProfile;
            var emptyShapeIsSoilProfile2D = spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SoilProfile2D;
            var emptyShapeIsSoilProfile2DAndHasCurves = emptyShapeIsSoilProfile2D && ((SoilProfile2D) spatialEditor.EmptySelection.DataObject).Surfaces.Count > 0;
            var emptyShapeIsSoilProfile1DAndHasLayers = spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SoilProfile1D && ((SoilProfile1D) spatialEditor.EmptySelection.DataObject).LayerCount > 0;
            // A surface line counts only when it has at least two characteristic points.
            var emptyShapeIsSurfaceLine2 = spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SurfaceLine2 && ((SurfaceLine2) spatialEditor.EmptySelection.DataObject).CharacteristicPoints.Count > 1;
            // Requires at least one surface line for which HasDike() is true.
            var projectHasSurfaceLine2WithDikes = project != null && project.SurfaceLines != null && project.SurfaceLines.Count > 0 && project.SurfaceLines.Count(p=>p.HasDike()) > 0;
            // NaN in CenterCrestLocation means the profile has no center of crest, so any other
            // value counts as present.
            var emptyShapeIsSoilProfile2DAndHasCenterCrestLocation = emptyShapeIsSoilProfile2D && !(double.IsNaN(((SoilProfile2D)spatialEditor.EmptySelection.DataObject).CenterCrestLocation));
            switch (property)
            {
                case "CreatePointInLine":
                    // Point-in-line insertion needs an editable shown 2D geometry that already has
                    // at least one curve to put the point on.
                    return allowEdit && (selectedGeom != null) && selectedGeom.Curves.Count > 0;
                case "CreatePolyline":
                    return allowEdit && (selectedGeom != null);
                case "DeleteLooseLines":
                    // Shown only for a 2D profile whose geometry reports at least one loose curve.
                    return emptyShapeIsSoilProfile2D && (selectedGeom != null) && (selectedGeom.GetLooseCurves().Count > 0);
                case "InsertCpt":
                    return emptyShapeIsSoilProfile1D && project.CPTs.Count > 0;
                case "InsertBoring":
                    return emptyShapeIsSoilProfile1D && project.Borings.Count > 0;
                case "InsertSoilProfile1D":
                    return emptyShapeIsSoilProfile2D && project.SoilProfiles1D.Count > 0;
                case "InsertSpecificMechanismPointLocation":
                    return emptyShapeIsSoilProfile2D;
                case "AddCenterCrestLocationTo2DProfile":
                    // A profile that already has a center of crest does not offer a second one.
                    // Removing the crest shape sets the value back to NaN, which makes this item
                    // appear again.
                    return emptyShapeIsSoilProfile2D && !emptyShapeIsSoilProfile2DAndHasCenterCrestLocation;
                case "AddSurfaceLineToCreateNew2DProfile":
                    // All four conditions must hold. For example, a 2D profile with surfaces but
                    // with CenterCrestLocation still NaN hides this item until a crest is added.
                    return emptyShapeIsSoilProfile2D && projectHasSurfaceLine2WithDikes && emptyShapeIsSoilProfile2DAndHasCenterCrestLocation && emptyShapeIsSoilProfile2DAndHasCurves;
                case "AddSurfaceLineToCreate2DProfile":
                    return emptyShapeIsSoilProfile1DAndHasLayers && project.SurfaceLines.Count > 0;
                case "Add1DProfileToCreate2DProfile":
                    return emptyShapeIsSurfaceLine2 && project.SoilProfiles1D.Count > 0;
                case "ExecuteClearSoilProfile1DCommand":
                    return spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SoilProfile1D;
                case "ExecuteClearSoilProfile2DCommand":
                    return spatialEditor.EmptySelection != null && spatialEditor.EmptySelection.DataObject is SoilProfile2D;
            }
            return true;
        }

        /// <summary>
        /// Every bound item is always enabled, so visibility is the only gate.
        /// </summary>
        public bool IsEnabled(string property)
        {
            return true;
        }

        /// <summary>
        /// Removes the loose curves and then the loose points from the shown 2D geometry. With no
        /// 2D profile shown, selectedGeom is null and nothing happens.
        /// </summary>
        private void DeleteLooseLines()
        {
            if (selectedGeom != null)
            {
                selectedGeom.DeleteLooseCurves();
                selectedGeom.DeleteLoosePoints();
            }
        }

        /// <summary>
        /// Lets the user pick a project CPT by name and passes it to AddCPT, which attaches it to
        /// the shown profile. IsVisible offers this only while a SoilProfile is shown and the
        /// project has CPTs.
        /// </summary>
        [Label("Insert CPT")]
        private void InsertCpt()
        {
            if (project != null)
            {
                string result = HandleModalListSelection(project.CPTs.OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectCPT");
                if (result != null)
                {
                    var conePenetrationTestData = project.CPTs.First(p => p.Name == result);
                    AddCPT(conePenetrationTestData);
                }
            }
        }

        /// <summary>
        /// Same flow as InsertCpt, for borings. AddBoring turns the choice into a 1D or 2D boring
        /// lookup on the shown profile.
        /// </summary>
        [Label("Insert Boring")]
        private void InsertBoring()
        {
            if (project != null)
            {
                string result = HandleModalListSelection(project.Borings.OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectBoring");
                if (result != null)
                {
                    var boring = project.Borings.First(p => p.Name == result);
                    AddBoring(boring);
                }
            }
        }

        /// <summary>
        /// Picks a 1D profile by name. While a 2D profile is shown, AddSoilProfile1D places it on
        /// that profile as a SoilProfile1DLookup2D.
        /// </summary>
        [Label("Insert 1D Soil profile")]
        private void InsertSoilProfile1D()
        {
            if (project != null)
            {
                string result = HandleModalListSelection(project.SoilProfiles1D.OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectProfile1D");
                if (result != null)
                {
                    var soilProfile = project.SoilProfiles1D.First(p => p.Name == result);
                    AddSoilProfile1D(soilProfile);
                }
            }
        }

        /// <summary>
        /// Central redraw entry point. The sender is the newly selected object, and its type
        /// decides what gets drawn. Mechanism and crest locations show their owning 2D profile. Any
        /// other type returns early, which also skips the final AfterChange. The e argument is not
        /// read, so internal callers pass null.
        /// </summary>
        private void DataEventPublisherOnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Reset first so that only AddSoilProfile2D can set it again. After selecting a CPT,
            // boring, surface line or 1D profile, the geometry menu items therefore hide.
            selectedGeom = null;

            // Captures the object shown before this change. The Show* methods use it to choose
            // between a full zoom and only keeping the current extents in view.
            var selectedObj = spatialEditor.EmptySelection == null ? null : spatialEditor.EmptySelection.DataObject;
            if (sender is SoilProfile1D)
            {
                ShowSoilProfile1D(sender, selectedObj);
            }
            else if (sender is SoilProfile2D)
            {
                ShowSoilProfile2D(sender);
            }
            else if (sender is SpecificMechanismPointLocation)
            {
                ShowSoilProfile2D(((SpecificMechanismPointLocation)sender).SoilProfile2D);
            }
            else if (sender is CenterCrestLocation)
            {
                ShowSoilProfile2D(((CenterCrestLocation)sender).SoilProfile2D);
            }
            else if (sender is ConePenetrationTestData)
            {
                ShowCpt(sender, selectedObj);
            }
            else if (sender is Boring)
            {
                ShowBoring(sender, selectedObj);
            }
            else if (sender is SurfaceLine2)
            {
                ShowSurfaceLine(sender, selectedObj);
            }
            else
            {
                return;
            }

            // Announces this editor as changed after the redraw. The AfterChange handler below
            // ignores a sender equal to this, so this does not loop.
            DataEventPublisher.AfterChange(this);
        }

        /// <summary>
        /// Keeps the numeric CenterCrestLocation of a 2D profile and its CenterCrestLocation shape
        /// in step in both directions. It also re-announces this editor when the editor's insert
        /// mode changes, so the polyline buttons update.
        /// </summary>
        private void DataEventPublisherOnOnAfterChange(object sender, PublishEventArgs publishEventArgs)
        {
            var center = sender as CenterCrestLocation;
            if (center != null)
            {
                // Copies the shape's position back only on a real move of more than 0.001. For
                // example, profile 12.0 and shape 12.0005 gives no write, while a shape at 12.5
                // gives a write. Any comparison with NaN is false, so if either value is NaN this
                // test fails and nothing is copied.
                if (Math.Abs(center.SoilProfile2D.CenterCrestLocation - center.Location) > 1e-3)
                {
                    if (!double.IsNaN(center.SoilProfile2D.CenterCrestLocation) || !double.IsNaN(center.Location))
                    {
                        center.SoilProfile2D.CenterCrestLocation = center.Location;
                    }
                }
            }

            var profile2D = sender as SoilProfile2D;
            if (profile2D != null)
            {
                // Reacts only when the changed property is CenterCrestLocation. The name comes
                // from StaticReflection, so renaming the property keeps this check valid.
                if (publishEventArgs.Property == StaticReflection.GetMemberName(profile2D, x => x.CenterCrestLocation))
                {
                    // Creates the shape lazily the first time a profile gets a real crest value.
                    // Its Location is filled in by the sync step below.
                    if (localCenterCrestLocation == null && !double.IsNaN(profile2D.CenterCrestLocation))
                    {
                        localCenterCrestLocation = new CenterCrestLocation
                                                       {
                                                           SoilProfile2D = profile2D
                                                       };
                    }
                    // Only syncs when the existing shape belongs to this very profile. A change on
                    // another profile leaves the current shape alone.
                    if (localCenterCrestLocation != null && localCenterCrestLocation.SoilProfile2D == profile2D)
                    {
                        // Unlike the reverse direction above, NaN on either side forces a sync.
                        // Clearing a profile's value to NaN therefore moves the shape's Location
                        // to NaN, and a shape fresh from the constructor, if its Location is NaN,
                        // gets its first value.
                        if (Math.Abs(localCenterCrestLocation.Location - profile2D.CenterCrestLocation) > 1e-3 ||
                            double.IsNaN(localCenterCrestLocation.Location) ||
                            double.IsNaN(profile2D.CenterCrestLocation))
                        {
                            localCenterCrestLocation.Location = profile2D.CenterCrestLocation;
                            updateForCenterCrestLocation = true;
                            // Re-enters the selection handler with the shape as sender, which
                            // shows its owning 2D profile again. The handler never reads the event
                            // args, so null is acceptable here.
                            DataEventPublisherOnSelectionChanged(localCenterCrestLocation, null);
                        }
                    }
                    
                }
            }

            // When the editor's insert mode changes, this editor is re-announced so that
            // CreatePolyline and CreatePointInLine are read again.
            if (sender == spatialEditor)
            {
                if (publishEventArgs.Property == StaticReflection.GetMemberName(spatialEditor, x => x.InsertType))
                {
                    DataEventPublisher.AfterChange(this);
                }
            }
        }

        /// <summary>
        /// When one of the watched project lists changes and no longer contains the shown object,
        /// the shown object was removed from the project, so the editor is cleared and redrawn
        /// empty.
        /// </summary>
        private void DataEventPublisher_OnDataListModified(object sender, PublishEventArgs e)
        {
            if (null != project)
            {
                if (sender == Project.Borings || 
                    sender == Project.SoilProfiles1D || 
                    sender == Project.SoilProfiles2D || 
                    sender == Project.SurfaceLines ||
                    sender == Project.CurrentSoilSegments)
                {
                    if (spatialEditor.EmptySelection != null)
                    {
                        var dataObject = spatialEditor.EmptySelection.DataObject;
                        // Assumes each watched project list implements IList. For a sender of
                        // another type, dataList would be null.
                        var dataList = sender as IList;
                        if (dataObject != null && !dataList.Contains(dataObject))
                        {
                            spatialEditor.Clear();
                            spatialEditor.Refresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds two toolbar buttons by property name and eleven context-menu items by method
        /// expression, then assigns this instance to the panel. The bound names are the same
        /// strings IsVisible switches on, so renaming a member means renaming its IsVisible case
        /// too.
        /// </summary>
        private void AddUiItems()
        {
            BindSupport.Bind(panel, geometryEditor.CreateButton(Resources.CreatePolyline), typeof(DSoilModelGeometryEditor), "CreatePolyline");
            BindSupport.Bind(panel, geometryEditor.CreateButton(Resources.CreatePointInLine), typeof(DSoilModelGeometryEditor), "CreatePointInLine");

            var deleteLooseLines = new ToolStripMenuItem("Delete Loose Lines");
            var insertCpt = new ToolStripMenuItem("Insert CPT");
            var insertBoring = new ToolStripMenuItem("Insert Boring");
            var insertSoilProfile1D = new ToolStripMenuItem("Insert 1D soil profile");
            var insertSpecificMechanismPointLocation = new ToolStripMenuItem("Insert mechanism location");
            var addCenterCrestLocationTo2DProfile = new ToolStripMenuItem("Add center of crest");
            var addSurfaceLineToCreateNew2DProfile = new ToolStripMenuItem("Add surfaceLine to create new 2D profile");
            var addSurfaceLineToCreate2DProfile = new ToolStripMenuItem("Add surfaceLine to create 2D profile");
            var add1DProfileToCreate2DProfile = new ToolStripMenuItem("Add 1D profile to create 2D profile");

            // The two clear items are created without text, unlike the items above.
            var clearSoilProfile1D = new ToolStripMenuItem();
            var clearSoilProfile2D = new ToolStripMenuItem();

            spatialEditor.ContextMenuStrip.Items.Add(deleteLooseLines);
            spatialEditor.ContextMenuStrip.Items.Add(insertCpt);
            spatialEditor.ContextMenuStrip.Items.Add(insertBoring);
            spatialEditor.ContextMenuStrip.Items.Add(insertSoilProfile1D);
            spatialEditor.ContextMenuStrip.Items.Add(insertSpecificMechanismPointLocation);
            spatialEditor.ContextMenuStrip.Items.Add(addCenterCrestLocationTo2DProfile);
            spatialEditor.ContextMenuStrip.Items.Add(addSurfaceLineToCreateNew2DProfile);
            spatialEditor.ContextMenuStrip.Items.Add(addSurfaceLineToCreate2DProfile);
            spatialEditor.ContextMenuStrip.Items.Add(add1DProfileToCreate2DProfile);

            spatialEditor.ContextMenuStrip.Items.Add(clearSoilProfile1D);
            spatialEditor.ContextMenuStrip.Items.Add(clearSoilProfile2D);

            BindSupport.Bind<DSoilModelGeometryEditor>(panel, deleteLooseLines, ge => ge.DeleteLooseLines());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, insertCpt, ge => ge.InsertCpt());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, insertBoring, ge => ge.InsertBoring());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, insertSoilProfile1D, ge => ge.InsertSoilProfile1D());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, insertSpecificMechanismPointLocation, ge => ge.InsertSpecificMechanismPointLocation());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, addCenterCrestLocationTo2DProfile, ge => ge.AddCenterCrestLocationTo2DProfile());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, addSurfaceLineToCreateNew2DProfile, ge => ge.AddSurfaceLineToCreateNew2DProfile());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, addSurfaceLineToCreate2DProfile, ge => ge.AddSurfaceLineToCreate2DProfile());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, add1DProfileToCreate2DProfile, ge => ge.Add1DProfileToCreate2DProfile());

            BindSupport.Bind<DSoilModelGeometryEditor>(panel, clearSoilProfile1D, ge => ge.ExecuteClearSoilProfile1DCommand());
            BindSupport.Bind<DSoilModelGeometryEditor>(panel, clearSoilProfile2D, ge => ge.ExecuteClearSoilProfile2DCommand());

            BindSupport.Assign(panel, this);
        }

        /// <summary>
        /// Asks for confirmation with translated text and returns true only when the user answers
        /// Yes.
        /// </summary>
        private bool AskUserWantsToClearSoilProfile1D()
        {
            string question = LocalizationManager.GetTranslatedText(this, "ExecuteClearSoilProfile1DCommandUserConfirm");
            string caption = LocalizationManager.GetTranslatedText(this, "ExecuteClearSoilProfile1DCommand");
            return (MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        private bool AskUserWantsToClearSoilProfile2D()
        {
            string question = LocalizationManager.GetTranslatedText(this, "ExecuteClearSoilProfile2DCommandUserConfirm");
            string caption = LocalizationManager.GetTranslatedText(this, "ExecuteClearSoilProfile2DCommand");
            return (MessageBox.Show(question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
        }

        /// <summary>
        /// Clears the shown 1D profile after confirmation. The clearing runs inside one undo
        /// action. The change is announced on the layers list, and the profile is then re-selected
        /// so the view rebuilds.
        /// </summary>
        private void ExecuteClearSoilProfile1DCommand()
        {
            if (!AskUserWantsToClearSoilProfile1D())
            {
                return;
            }
            UndoRedoManager.Instance.BeginAction();

            // IsVisible offers this command only while a SoilProfile1D is shown, so the cast
            // yields that profile.
            SoilProfile1D soilProfile1D = spatialEditor.EmptySelection.DataObject as SoilProfile1D;
            ClearGeometryForSoilProfile1D(soilProfile1D);

            UndoRedoManager.Instance.EndAction();
            DataEventPublisher.DataListModified(soilProfile1D.Layers);
            // ShowSoilProfile1D skips the rebuild when a profile of the same Name is already
            // shown. Selecting a fresh SoilProfile1D first replaces the shown object, so the
            // second call redraws the cleared profile, unless the fresh profile has the same name.
            DataEventPublisher.SelectionChanged(new SoilProfile1D());
            DataEventPublisher.SelectionChanged(soilProfile1D);
        }

        /// <summary>
        /// Removes every boring and CPT lookup that points at the profile, from the project and
        /// from the private lists alike, and then empties its layers. It publishes no events and
        /// opens no undo action; ExecuteClearSoilProfile1DCommand wraps it in both.
        /// </summary>
        public void ClearGeometryForSoilProfile1D(SoilProfile1D profile)
        {
            // ToList takes a snapshot, so removing from Project.BoringLookup1Ds does not modify
            // the sequence being iterated.
            foreach (var boringLookup in Project.BoringLookup1Ds.Where(b => b.SoilProfile1D == profile).ToList())
            {
                Project.BoringLookup1Ds.Remove(boringLookup);
                boringLookup1Ds.Remove(boringLookup);
            }
            foreach (var conePenetrationTestLookup1D in Project.CptLookup1Ds.Where(p => p.SoilProfile1D == profile).ToList())
            {
                Project.CptLookup1Ds.Remove(conePenetrationTestLookup1D);
                cptLookup1Ds.Remove(conePenetrationTestLookup1D);
            }
            profile.Layers.Clear();
        }

        /// <summary>
        /// The 2D counterpart of ExecuteClearSoilProfile1DCommand. After clearing, it announces
        /// each emptied list and re-selects through a fresh SoilProfile2D so the view is rebuilt.
        /// </summary>
        private void ExecuteClearSoilProfile2DCommand()
        {
            if (!AskUserWantsToClearSoilProfile2D())
            {
                return;
            }
            UndoRedoManager.Instance.BeginAction();

            SoilProfile2D soilProfile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
            ClearGeometryForSoilProfile2D(soilProfile2D);

            UndoRedoManager.Instance.EndAction();
            DataEventPublisher.DataListModified(soilProfile2D.Geometry.Points);
            DataEventPublisher.DataListModified(soilProfile2D.Geometry.Curves);
            DataEventPublisher.DataListModified(soilProfile2D.Surfaces);
            DataEventPublisher.DataListModified(soilProfile2D.PreconsolidationStresses);
            DataEventPublisher.SelectionChanged(new SoilProfile2D());
            DataEventPublisher.SelectionChanged(soilProfile2D);
        }

        /// <summary>
        /// Removes all boring, CPT, mechanism-location and 1D-profile lookups tied to the profile,
        /// from the project and the private lists. It then resets the crest to NaN, meaning none,
        /// and empties geometry, preconsolidation stresses and surfaces. Like the 1D version, it
        /// leaves events and undo to the caller.
        /// </summary>
        public void ClearGeometryForSoilProfile2D(SoilProfile2D profile)
        {
            foreach (var boringLookup in Project.BoringLookup2Ds.Where(b => b.SoilProfile2D == profile).ToList())
            {
                Project.BoringLookup2Ds.Remove(boringLookup);
                boringLookup2Ds.Remove(boringLookup);
            }
            foreach (var conePenetrationTestLookup2D in Project.CptLookup2Ds.Where(p => p.SoilProfile2D == profile).ToList())
            {
                Project.CptLookup2Ds.Remove(conePenetrationTestLookup2D);
                cptLookup2Ds.Remove(conePenetrationTestLookup2D);
            }
            foreach (var specificMechanismPointLocation in Project.SpecificMechanismPointLocations.Where(l => l.SoilProfile2D == profile).ToList())
            {
                Project.SpecificMechanismPointLocations.Remove(specificMechanismPointLocation);
                specificMechanismPointLocations.Remove(specificMechanismPointLocation);
            }
            foreach (var profile2DLookup2D in Project.Soilprofile1DLookup2Ds.Where(c => c.SoilProfile2D == profile).ToList())
            {
                Project.Soilprofile1DLookup2Ds.Remove(profile2DLookup2D);
                soilprofile1DLookup2Ds.Remove(profile2DLookup2D);
            }
            profile.CenterCrestLocation = double.NaN;
            profile.Geometry.Clear();
            profile.PreconsolidationStresses.Clear();
            profile.Surfaces.Clear();
            // Dropped so that the next AddSoilProfile2D does not draw a crest shape left over from
            // before the clear.
            localCenterCrestLocation = null;
        }

        /// <summary>
        /// Called after the user deletes a shape. It removes the matching data from the project so
        /// the deletion persists. Each type check is separate, and the project field is used
        /// without a null check.
        /// </summary>
        private void spatialEditor_ShapeRemoved(object sender, ShapeEventArgs e)
        {
            var val = e.Shape.DataObject;
            if (val is ConePenetrationTestLookup1D)
            {
                project.CptLookup1Ds.Remove((ConePenetrationTestLookup1D)val);
            }
            if (val is ConePenetrationTestLookup2D)
            {
                project.CptLookup2Ds.Remove((ConePenetrationTestLookup2D)val);
            }
            if (val is BoringLookup1D)
            {
                project.BoringLookup1Ds.Remove((BoringLookup1D)val);
            }
            if (val is BoringLookup2D)
            {
                project.BoringLookup2Ds.Remove((BoringLookup2D)val);
            }
            if (val is SoilProfile1DLookup2D)
            {
                project.Soilprofile1DLookup2Ds.Remove((SoilProfile1DLookup2D)val);
            }
            if (val is SpecificMechanismPointLocation)
            {
                project.SpecificMechanismPointLocations.Remove((SpecificMechanismPointLocation)val);
            }
            // A crest shape has no list of its own. Deleting it resets the owning profile's value
            // to NaN, which also brings back the "Add center of crest" menu item.
            if (val is CenterCrestLocation)
            {
                ((CenterCrestLocation)val).SoilProfile2D.CenterCrestLocation = double.NaN;
                localCenterCrestLocation = null;
            }
            // Deleting a surface-line shape deletes the surface line itself: it is removed from
            // the project and disposed.
            var surfaceLine = val as SurfaceLine2;
            if (surfaceLine != null)
            {
                project.SurfaceLines.Remove(surfaceLine);
                surfaceLine.Dispose();
            }
        }

        /// <summary>
        /// Draws a CPT on its own unless a CPT with the same Name is already shown, in which case
        /// only the caption is set. EmptySelection is assigned after AddCPT because AddCPT attaches
        /// the CPT to the shown profile whenever an EmptySelection exists.
        /// </summary>
        private void ShowCpt(object sender, object selectedObj)
        {
            ConePenetrationTestData conePenetrationTestData = (ConePenetrationTestData)sender;
            if (spatialEditor.EmptySelection == null ||
                spatialEditor.EmptySelection.DataObject == null ||
                !(spatialEditor.EmptySelection.DataObject is ConePenetrationTestData) ||
                ((ConePenetrationTestData)spatialEditor.EmptySelection.DataObject).Name != conePenetrationTestData.Name)
            {
                Clear();
                AddCPT(conePenetrationTestData);
                spatialEditor.EmptySelection = new EmptyShape(sender);
                spatialEditor.Refresh();

                // Zooms fully when nothing was shown before or a 2D profile was shown. Otherwise
                // it keeps the current view, moving only as UpdateExtents decides.
                if (selectedObj == null || selectedObj is SoilProfile2D)
                {
                    spatialEditor.ZoomToExtents(true);
                }
                else
                {
                    // Just update extents because the cpt is used for contextual info
                    UpdateExtents(true);
                }
            }
            SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowCpt"), conePenetrationTestData.Name));
        }

        /// <summary>
        /// Same pattern as ShowCpt, for a boring and its layers. Boring identity is by Name.
        /// </summary>
        private void ShowBoring(object sender, object selectedObj)
        {
            Boring boring = (Boring)sender;
            if (spatialEditor.EmptySelection == null ||
                spatialEditor.EmptySelection.DataObject == null ||
                !(spatialEditor.EmptySelection.DataObject is Boring) ||
                ((Boring)spatialEditor.EmptySelection.DataObject).Name != boring.Name)
            {
                Clear();
                AddBoring(boring);
                spatialEditor.EmptySelection = new EmptyShape(sender);
                spatialEditor.Refresh();

                var selectedBoring = selectedObj as Boring;
                if (selectedObj == null || selectedBoring == null || boring.Name != selectedBoring.Name)
                {
                    spatialEditor.ZoomToExtents(true);
                }
                else
                {
                    UpdateExtents(true);
                }
            }
            SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowBoring"), boring.Name));
        }

        /// <summary>
        /// Draws a surface line with its typed characteristic points. It always uses UpdateExtents,
        /// so the view stays put when the new shapes already fit.
        /// </summary>
        private void ShowSurfaceLine(object sender, object selectedObj)
        {
            SurfaceLine2 surfaceLine = (SurfaceLine2)sender;
            if (spatialEditor.EmptySelection == null ||
                spatialEditor.EmptySelection.DataObject == null ||
                !(spatialEditor.EmptySelection.DataObject is SurfaceLine2) ||
                ((SurfaceLine2)spatialEditor.EmptySelection.DataObject).Name != surfaceLine.Name)
            {
                Clear();
                AddSurfaceLine(surfaceLine);
                spatialEditor.EmptySelection = new EmptyShape(sender);
                spatialEditor.Refresh();
                UpdateExtents(true);
            }

            SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSurfaceLine"), surfaceLine.Name));
        }

        /// <summary>
        /// Rebuilds the view for a 1D profile unless one of the same Name is already shown. Zoom
        /// follows the same rule as for a CPT.
        /// </summary>
        private void ShowSoilProfile1D(object sender, object selectedObj)
        {
            SoilProfile1D soilProfile1D = (SoilProfile1D)sender;
            if (spatialEditor.EmptySelection == null ||
                spatialEditor.EmptySelection.DataObject == null ||
                !(spatialEditor.EmptySelection.DataObject is SoilProfile1D) ||
                ((SoilProfile1D)spatialEditor.EmptySelection.DataObject).Name != soilProfile1D.Name)
            {
                Clear();
                AddSoilProfile1D(soilProfile1D);
                spatialEditor.EmptySelection = new EmptyShape(sender);
                spatialEditor.Refresh();

                if (selectedObj == null || selectedObj is SoilProfile2D)
                {
                    spatialEditor.ZoomToExtents(true);
                }
                else
                {
                    UpdateExtents(true);
                }
            }

            SetCaption(string.Format(LocalizationManager.GetTranslatedText(this, "ShowSoilProfile1D"), soilProfile1D.Name));
        }

        /// <summary>
        /// Does one of two things. With nothing shown, it draws the profile, its layers and its CPT
        /// and boring lookups. With a 2D profile shown, it places the profile on that 2D profile as
        /// a new lookup. With any other object shown, it does nothing.
        /// </summary>
        private void AddSoilProfile1D(SoilProfile1D soilProfile)
        {
            if (spatialEditor.EmptySelection == null)
            {
                spatialEditor.AddObject(soilProfile);
                spatialEditor.AddList(soilProfile.Layers);

                // Fills the private lists from the project. They were emptied by the Clear that
                // runs before this in ShowSoilProfile1D.
                foreach (var conePenetrationTestLookup in project.CptLookup1Ds.Where(p => p.SoilProfile1D == soilProfile))
                {
                    cptLookup1Ds.Add(conePenetrationTestLookup);
                }
                foreach (var boringLookup1D in project.BoringLookup1Ds.Where(p => p.SoilProfile1D == soilProfile))
                {
                    boringLookup1Ds.Add(boringLookup1D);
                }

                spatialEditor.AddList(cptLookup1Ds);
                spatialEditor.AddList(boringLookup1Ds);
            }
            else
            {
                if (spatialEditor.EmptySelection.DataObject is SoilProfile2D)
                {
                    SoilProfile2D profile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                    // Xlocal is half the geometry width, not the midpoint between Left and Right.
                    // For example, Left 10 and Right 50 gives 20.
                    var lookupLoc = new SoilProfile1DLookup2D
                     {
                         SoilProfile1D = soilProfile,
                         SoilProfile2D = profile2D,
                         Xlocal = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5
                     };

                    // BeforeChange on both lists, both Adds and both DataListModified calls run
                    // inside one undo action, so an undo restores the private list and the project
                    // list together.
                    UndoRedoManager.Instance.BeginAction();

                    DataEventPublisher.BeforeChange(soilprofile1DLookup2Ds);
                    DataEventPublisher.BeforeChange(project.Soilprofile1DLookup2Ds);

                    soilprofile1DLookup2Ds.Add(lookupLoc);
                    project.Soilprofile1DLookup2Ds.Add(lookupLoc);

                    DataEventPublisher.DataListModified(soilprofile1DLookup2Ds);
                    DataEventPublisher.DataListModified(project.Soilprofile1DLookup2Ds);

                    UndoRedoManager.Instance.EndAction();

                    spatialEditor.ZoomToExtents(spatialEditor.CurrentMaintainAspectRatio);
                }
            }
        }

        /// <summary>
        /// Draws a 2D profile with its geometry layers, stresses if present, the lookups tied to it
        /// and its center of crest. Setting selectedGeom last turns on the geometry-editing menu
        /// items.
        /// </summary>
        private void AddSoilProfile2D(SoilProfile2D soilProfile)
        {
            spatialEditor.AddObject(soilProfile);
            spatialEditor.AddObject(soilProfile.Geometry);
            spatialEditor.AddList(soilProfile.Surfaces);
            spatialEditor.AddList(soilProfile.Geometry.Curves);
            spatialEditor.AddList(soilProfile.Geometry.Points);
            // PreconsolidationStresses may be null; it is drawn only when present.
            if (soilProfile.PreconsolidationStresses != null)
            {
                spatialEditor.AddList(soilProfile.PreconsolidationStresses);
            }
            foreach (var conePenetrationTestLookup in project.CptLookup2Ds.Where(p => p.SoilProfile2D == soilProfile))
            {
                cptLookup2Ds.Add(conePenetrationTestLookup);
            }

            foreach (var boringLookup2D in project.BoringLookup2Ds.Where(p => p.SoilProfile2D == soilProfile))
            {
                boringLookup2Ds.Add(boringLookup2D);
            }

            foreach (var profile1DLookup in project.Soilprofile1DLookup2Ds.Where(p => p.SoilProfile2D == soilProfile))
            {
                soilprofile1DLookup2Ds.Add(profile1DLookup);
            }

            foreach (var mechanismPointLocation in project.SpecificMechanismPointLocations.Where(l => l.SoilProfile2D == soilProfile))
            {
                specificMechanismPointLocations.Add(mechanismPointLocation);
            }

            // Uses a crest shape only when the profile has a crest value. A CenterCrestLocation
            // among the currently selected shapes is reused as is, so the user's selected shape
            // object stays the same; otherwise a new one is built from the stored value.
            if (!double.IsNaN(soilProfile.CenterCrestLocation))
            {
                // ToArray takes a snapshot of the selected shapes before searching them.
                var localshape = spatialEditor.GetSelectedShapes().ToArray().FirstOrDefault(s => s.DataObject is CenterCrestLocation);
                if (localshape != null)
                {
                    localCenterCrestLocation = (CenterCrestLocation) localshape.DataObject;
                }
                else
                {
                    localCenterCrestLocation = new CenterCrestLocation
                                                  {
                                                      SoilProfile2D = soilProfile,
                                                      Location = soilProfile.CenterCrestLocation,
                                                  };
                }
            }
            
            // When the crest value is NaN, localCenterCrestLocation is left unchanged here; after
            // a Clear it is null.
            spatialEditor.AddObject(localCenterCrestLocation);

            spatialEditor.AddList(cptLookup2Ds);
            spatialEditor.AddList(boringLookup2Ds);
            spatialEditor.AddList(soilprofile1DLookup2Ds);
            spatialEditor.AddList(specificMechanismPointLocations);

            selectedGeom = soilProfile.Geometry;
        }

        /// <summary>
        /// Has three paths. With nothing shown, it draws the CPT on its own. With a callback set,
        /// it hands the CPT over. Otherwise it attaches the CPT to the shown 2D or 1D profile
        /// through a new lookup added to both the private list and the project list.
        /// </summary>
        private void AddCPT(ConePenetrationTestData conePenetrationTestData)
        {
            if (spatialEditor.EmptySelection == null)
            {
                spatialEditor.AddObject(conePenetrationTestData);
            }
            else
            {
                if (AddCPTCallback != null)
                {
                    AddCPTCallback(conePenetrationTestData);
                }
                else
                {
                    if (spatialEditor.EmptySelection.DataObject is SoilProfile2D)
                    {
                        SoilProfile2D profile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                        // The CPT starts at half the geometry width horizontally and at local
                        // height 0.
                        var lookupLoc = new ConePenetrationTestLookup2D
                                              {
                                                  ConePenetrationTestData = conePenetrationTestData,
                                                  SoilProfile2D = profile2D,
                                                  Xlocal = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5,
                                                  Zlocal = 0.0
                                              };

                        DataEventPublisher.BeforeChange(cptLookup2Ds);
                        DataEventPublisher.BeforeChange(project.CptLookup2Ds);

                        cptLookup2Ds.Add(lookupLoc);
                        project.CptLookup2Ds.Add(lookupLoc);

                        DataEventPublisher.DataListModified(cptLookup2Ds);
                        DataEventPublisher.DataListModified(project.CptLookup2Ds);

                        spatialEditor.ZoomToExtents(spatialEditor.CurrentMaintainAspectRatio);
                    }
                    else if (spatialEditor.EmptySelection.DataObject is SoilProfile1D)
                    {
                        var lookupLoc = new ConePenetrationTestLookup1D
                                              {
                                                  ConePenetrationTestData = conePenetrationTestData,
                                                  SoilProfile1D = spatialEditor.EmptySelection.DataObject as SoilProfile1D,
                                              };

                        DataEventPublisher.BeforeChange(cptLookup1Ds);
                        DataEventPublisher.BeforeChange(project.CptLookup1Ds);

                        cptLookup1Ds.Add(lookupLoc);
                        project.CptLookup1Ds.Add(lookupLoc);

                        DataEventPublisher.DataListModified(cptLookup1Ds);
                        DataEventPublisher.DataListModified(project.CptLookup1Ds);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddCPT without the callback. On its own, a boring is drawn with its layers. On a
        /// shown profile, it becomes a 2D or 1D lookup inside one undo action.
        /// </summary>
        private void AddBoring(Boring boring)
        {
            if (spatialEditor.EmptySelection == null)
            {
                spatialEditor.AddObject(boring);
                spatialEditor.AddList(boring.BoringLayers);
            }
            else
            {
                if (spatialEditor.EmptySelection.DataObject is SoilProfile2D)
                {
                    SoilProfile2D profile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                    // The same placement as a CPT: half the geometry width horizontally and local
                    // height 0.
                    var lookupLoc = new BoringLookup2D
                    {
                        Boring = boring,
                        SoilProfile2D = profile2D,
                        Xlocal = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5,
                        Zlocal = 0.0
                    };

                    UndoRedoManager.Instance.BeginAction();

                    DataEventPublisher.BeforeChange(boringLookup2Ds);
                    DataEventPublisher.BeforeChange(project.BoringLookup2Ds);

                    boringLookup2Ds.Add(lookupLoc);
                    project.BoringLookup2Ds.Add(lookupLoc);

                    DataEventPublisher.DataListModified(boringLookup2Ds);
                    DataEventPublisher.DataListModified(project.BoringLookup2Ds);

                    UndoRedoManager.Instance.EndAction();

                    spatialEditor.ZoomToExtents(spatialEditor.CurrentMaintainAspectRatio);
                }
                else if (spatialEditor.EmptySelection.DataObject is SoilProfile1D)
                {
                    var lookupLoc = new BoringLookup1D
                    {
                        Boring = boring,
                        SoilProfile1D = spatialEditor.EmptySelection.DataObject as SoilProfile1D,
                    };

                    UndoRedoManager.Instance.BeginAction();

                    DataEventPublisher.BeforeChange(boringLookup1Ds);
                    DataEventPublisher.BeforeChange(project.BoringLookup1Ds);

                    boringLookup1Ds.Add(lookupLoc);
                    project.BoringLookup1Ds.Add(lookupLoc);

                    DataEventPublisher.DataListModified(boringLookup1Ds);
                    DataEventPublisher.DataListModified(project.BoringLookup1Ds);

                    UndoRedoManager.Instance.EndAction();
                }
            }
        }

        /// <summary>
        /// Only with nothing shown is the surface line itself drawn. Its characteristic points are
        /// added in every case, except those of type None.
        /// </summary>
        private void AddSurfaceLine(SurfaceLine2 surfaceLine)
        {
            if (spatialEditor.EmptySelection == null)
            {
                spatialEditor.AddObject(surfaceLine);
            }
            // ToList makes a new list, so points added to the surface line later do not appear in
            // this drawn list.
            var filteredCharacteristicPoints = surfaceLine.CharacteristicPoints.Where(characteristicPoint => characteristicPoint.CharacteristicPointType != CharacteristicPointType.None).ToList();
            spatialEditor.AddList(filteredCharacteristicPoints);
        }

        /// <summary>
        /// Adds a mechanism location at half the geometry width of the shown 2D profile. Selecting
        /// the new location redraws its profile, and it is done inside the same undo action as the
        /// adds.
        /// </summary>
        private void AddSpecificMechanismPointLocation()
        {
            if (spatialEditor.EmptySelection != null)
            {
                if (spatialEditor.EmptySelection.DataObject is SoilProfile2D)
                {
                    SoilProfile2D profile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                    var specificMechanismPointLocation = new SpecificMechanismPointLocation
                                               {
                                                   SoilProfile2D = profile2D,
                                                   XCoordinate = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5,
                                               };

                    UndoRedoManager.Instance.BeginAction();

                    DataEventPublisher.BeforeChange(specificMechanismPointLocations);
                    DataEventPublisher.BeforeChange(project.SpecificMechanismPointLocations);

                    specificMechanismPointLocations.Add(specificMechanismPointLocation);
                    project.SpecificMechanismPointLocations.Add(specificMechanismPointLocation);

                    DataEventPublisher.DataListModified(specificMechanismPointLocations);
                    DataEventPublisher.DataListModified(project.SpecificMechanismPointLocations);

                    DataEventPublisher.SelectionChanged(specificMechanismPointLocation);

                    UndoRedoManager.Instance.EndAction();
                }
            }
        }

        /// <summary>
        /// Gives the shown 2D profile a crest value of half its geometry width and points the crest
        /// shape at it. For example, Left 0 and Right 80 gives 40. One list-modified event and one
        /// selection change follow, all inside one undo action.
        /// </summary>
        private void AddCenterCrestLocation()
        {
            if (spatialEditor.EmptySelection != null)
            {
                if (spatialEditor.EmptySelection.DataObject is SoilProfile2D)
                {
                    var profile2D = spatialEditor.EmptySelection.DataObject as SoilProfile2D;
                    if (localCenterCrestLocation == null)
                    {
                        localCenterCrestLocation = new CenterCrestLocation();
                    }

                    UndoRedoManager.Instance.BeginAction();

                    DataEventPublisher.BeforeChange(profile2D);
                    DataEventPublisher.BeforeChange(project.SoilProfiles2D);

                    // Property changes made here publish no events, so the AfterChange sync
                    // handler does not run part-way through the update; the DataListModified and
                    // SelectionChanged calls after it announce the result once.
                    DataEventPublisher.InvokeWithoutPublishingEvents(() =>
                                                                         {
                                                                             profile2D.CenterCrestLocation = (profile2D.Geometry.Right - profile2D.Geometry.Left) * 0.5;
                                                                             localCenterCrestLocation.SoilProfile2D = profile2D;
                                                                             localCenterCrestLocation.Location = profile2D.CenterCrestLocation;
                                                                         }
                        );

                    DataEventPublisher.DataListModified(project.SoilProfiles2D);

                    DataEventPublisher.SelectionChanged(localCenterCrestLocation);

                    UndoRedoManager.Instance.EndAction();
                }
            }
        }

        /// <summary>
        /// Checks each shape's extents in the editor's coordinate system against the editor bounds.
        /// If any shape lies partly outside, it zooms to fit; otherwise it only centers the view.
        /// Shapes reporting no extents are skipped.
        /// </summary>
        private void UpdateExtents(bool maintainAspectRatio)
        {
            Projection coordinateSystem = spatialEditor.CoordinateSystem;
            Rectangle bounds = spatialEditor.Bounds;
            foreach (var shape in spatialEditor.Shapes)
            {
                Rectangle? rectangle = shape.GetExtents(coordinateSystem);
                if (rectangle != null)
                {
                    if (rectangle.HasValue && !bounds.Contains(rectangle.Value))
                    {
                        spatialEditor.ZoomToExtents(maintainAspectRatio);
                        return;
                    }
                }
            }
            spatialEditor.CenterExtents();
        }

        /// <summary>
        /// Writes the title of the dock panel that hosts the geometry view.
        /// </summary>
        private void SetCaption(string caption)
        {
            mainForm.GeometryDockPanel.Text = caption;
        }

        /// <summary>
        /// Empties the geometry editor and all private lookup lists and drops the crest shape. The
        /// project's own lists are not touched. The caption is reset to the translated "Geometry"
        /// text.
        /// </summary>
        public void Clear()
        {
            geometryEditor.Clear();
            cptLookup1Ds.Clear();
            cptLookup2Ds.Clear();
            boringLookup1Ds.Clear();
            boringLookup2Ds.Clear();
            soilprofile1DLookup2Ds.Clear();
            specificMechanismPointLocations.Clear();
            localCenterCrestLocation = null;

            SetCaption(LocalizationManager.GetTranslatedText(this, "Geometry"));
        }

        /// <summary>
        /// Combines the shown 1D profile with a chosen surface line into a new 2D profile. Unlike
        /// the 2D variant, any surface line is offered, with or without a dike.
        /// </summary>
        private void AddSurfaceLineToCreate2DProfile()
        {
            var profile = spatialEditor.EmptySelection.DataObject as SoilProfile1D;
           
            if (project != null)
            {
                string result = HandleModalListSelection(project.SurfaceLines.OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectSurfaceLine");
                if (result != null)
                {
                    var surfaceLine2D = project.SurfaceLines.First(p => p.Name == result);
                    Create2DProfileFromSoilProfile1DAndSurfaceLine2(profile, surfaceLine2D);
                }
            }
        }

        /// <summary>
        /// The reverse of AddSurfaceLineToCreate2DProfile: the shown surface line is combined with
        /// a chosen 1D profile.
        /// </summary>
        private void Add1DProfileToCreate2DProfile()
        {
            var surfaceLine2D = spatialEditor.EmptySelection.DataObject as SurfaceLine2;
            if (project != null)
            {
                string result = HandleModalListSelection(project.SoilProfiles1D.OrderBy(p => p.Name).Select(p => p.Name).ToList(), "SelectProfile1D");
                if (result != null)
                {
                    var soilProfile = project.SoilProfiles1D.First(p => p.Name == result);
                    Create2DProfileFromSoilProfile1DAndSurfaceLine2(soilProfile, surfaceLine2D);
                }
            }
        }

        /// <summary>
        /// Shifts the existing 2D profile so its center of crest lines up with the middle of the
        /// surface line's dike. For example, toes at 20 and 60 give a middle of 40; with a profile
        /// crest of 15 the offset is 25. A null result or a GeotechnicsUtilitiesException shows an
        /// error box and adds nothing. Other exceptions are not caught here.
        /// </summary>
        private void CreateNew2DProfileFromSoilProfile2DAndSurfaceLine2(SoilProfile2D profile2D, SurfaceLine2 surfaceLine2)
        {
            var left = surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X;
            var right = surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X;
            var centerCrest = (left + right)* 0.5 - profile2D.CenterCrestLocation;

            var geotechnicsUtilities = new GeotechnicsUtilities();
            try
            {
                var newSoilProfile2D = geotechnicsUtilities.CombineSurfaceLineWithSoilProfile2D(surfaceLine2.Geometry, profile2D, null, centerCrest);

                if (newSoilProfile2D == null)
                {
                    var caption = LocalizationManager.GetTranslatedText(this, "CombinerError");
                    MessageBox.Show(LocalizationManager.GetTranslatedText(this, "CombinerErrorNoProfile"), caption,
                                    MessageBoxButtons.OK);
                    return;
                }

                // The two names are joined without a separator.
                // AddSoilProfile2DToProjectAndUpdateUI then makes the name unique within the
                // project.
                newSoilProfile2D.Name = profile2D.Name + surfaceLine2.Name;

                AddSoilProfile2DToProjectAndUpdateUI(newSoilProfile2D);
            }
            catch(GeotechnicsUtilitiesException ex)
            {
                var caption = LocalizationManager.GetTranslatedText(this, "CombinerError");
                MessageBox.Show(ex.Message, caption, MessageBoxButtons.OK);      
            }
        }

        /// <summary>
        /// Builds the 2D profile through a SoilSurfaceProfile with settlement zones turned off. For
        /// a dike, the crest is set to the middle of the two toes, for example toes 20 and 60 give
        /// 40. That value is set before the clone is taken.
        /// </summary>
        private void Create2DProfileFromSoilProfile1DAndSurfaceLine2(SoilProfile1D profile1D, SurfaceLine2 surfaceLine2)
        {
            var soilSurfaceProfile = new SoilSurfaceProfile
            {
                SoilProfile = profile1D,
                SurfaceLine2 = surfaceLine2,
            };
            soilSurfaceProfile.Name = surfaceLine2.Name + "_" + profile1D.Name;
            soilSurfaceProfile.CreateSettlementZones = false;

            var profile2D = soilSurfaceProfile.ConvertToSoilProfile2D();
            if (surfaceLine2.HasDike())
            {
                profile2D.CenterCrestLocation = (surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X + surfaceLine2.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X) * 0.5;
            }
            // The helper SoilSurfaceProfile is disposed once conversion is done, and the converted
            // profile is disposed after cloning. Only the clone is added to the project.
            soilSurfaceProfile.Dispose();

            var cloned = (SoilProfile2D) profile2D.Clone();
            profile2D.Dispose();

            AddSoilProfile2DToProjectAndUpdateUI(cloned);
        }

        /// <summary>
        /// Makes the profile's name unique among the project's 2D profiles before adding it, with
        /// BeforeChange and DataListModified around the add. It then switches to the "2DProfiles"
        /// table and selects the new profile. If that table is not found, the profile is still
        /// added but not selected.
        /// </summary>
        private void AddSoilProfile2DToProjectAndUpdateUI(SoilProfile2D soilProfile2D)
        {
            DataEventPublisher.BeforeChange(project.SoilProfiles2D);
            UniqueNameProvider.ProvideUniqueName(project.SoilProfiles2D, soilProfile2D);
            project.SoilProfiles2D.Add(soilProfile2D);
            DataEventPublisher.DataListModified(project.SoilProfiles2D);

            // Searches all nested controls of the table's TabControl for a control named
            // "2DProfiles".
            Control result = mainForm.DynamicTableControl.TabControl.Controls.Find("2DProfiles", true).FirstOrDefault();
            if (result != null)
            {
                mainForm.SetAsActiveTable(result);
                updateForCenterCrestLocation = true;
                DataEventPublisher.SelectionChanged(soilProfile2D);
            }
        }

        /// <summary>
        /// Shows a modal list with a translated caption. It returns the chosen string on OK and
        /// null otherwise; callers treat null as "do nothing". The dialog is shown even when the
        /// list is empty.
        /// </summary>
        private string HandleModalListSelection(List<string> items, string caption)
        {
            var drawer = new ModalListBox
            {
                Text = LocalizationManager.GetTranslatedText(this, caption),
                Items = items
            };

            if (drawer.ShowDialog() == DialogResult.OK)
            {
                return drawer.SelectedItem;
            }
            return null;
        }
    }
}
