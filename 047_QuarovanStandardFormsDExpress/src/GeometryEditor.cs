/*
 * Hosts a SpatialEditor under two DevExpress bar managers. The top toolbar switches between
 * selection, pan and zoom-rectangle modes and runs the zoom commands. The bottom bar shows cursor
 * coordinates and command buttons that callers create. Editor events flow outward: shape
 * modifications go through OnShapeAction to undo-grouped drag-drop or to an injected insert
 * delegate. Deletions hand their data objects to an injected delete delegate, and editor
 * selections are republished through DataEventPublisher. Selections published elsewhere flow back
 * in and select the matching shape, except while an editor selection is being republished. The
 * publisher and culture subscriptions made in the constructor are removed again in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Language;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Quarovan.Mathematics;
using Quarovan.Standard.Units;

namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// The constructor must run InitializeComponent before touching any bar item or SpatialEditor,
    /// because the designer method creates all of them.
    /// </summary>
    public class GeometryEditor : UserControl, IReloadableUI, IVisibleEnabled
    {
        /// <summary>
        /// Reused by DragObjectList, which sets its CoordinateSystem from the editor on every read
        /// before sorting.
        /// </summary>
        private readonly ShapeComparer shapeComparer = new ShapeComparer();
        /// <summary>
        /// Alias of the designer's bottom bar, assigned once in the constructor;
        /// CreateAndRegisterUICommand appends to it and ShowSelectedNonvisibleItems scans it.
        /// </summary>
        private readonly Bar nonVisibleItemsToolbar;

        /// <summary>
        /// Re-entry guard for HandleZoomRectangle: while it is true, a nested call skips the
        /// simulated selection click.
        /// </summary>
        private bool clearedAllDownStates;
        /// <summary>
        /// Rebuilt on every SetupViewEditor call with a single "End" item.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        private IReloadManager reloadManager;
        /// <summary>
        /// True while spatialEditor_SelectionChanged republishes a shape, so
        /// DataEventPublisherOnOnSelectionChanged ignores that echo instead of selecting the shape
        /// again.
        /// </summary>
        private bool selecting;

        /// <summary>
        /// Metod used for inserting a shape in the geometry
        /// </summary>
        private InsertShapeMethod insertShapeMethod;

        /// <summary>
        /// Metod used for deleting a shape in the geometry
        /// </summary>
        private DeleteShapeMethod deleteShapeMethod;

        /// <summary>
        /// Stores the statusstring
        /// </summary>
        private string statusString = "";
        /// <summary>
        /// Starts empty, and ToString falls back to translated text while it is blank or
        /// whitespace.
        /// </summary>
        private string title;

        public bool IsNonEditableMode { get; set; }

        /// <summary>
        /// Write-only; CancelCommand resets it to the translated default status text.
        /// </summary>
        public string StatusString
        {
            set { statusString = value; }
        }
        public bool GridVisible { get => SpatialEditor.ViewGrid; set => SpatialEditor.ViewGrid = value; }

        /// <summary>
        /// Returns the number of selected objects
        /// </summary>
        public int SelectedObjectCount => SpatialEditor.GetSelectedShapes().Length;
        /// <summary>
        /// Queries the editor anew on each read rather than caching.
        /// </summary>
        public IShape[] SelectedObjects => SpatialEditor.GetSelectedShapes();

        public SpatialEditor SpatialEditor { get; private set; }

        /// <summary>
        /// Created hidden and appended to the object context menu; callers decide when to show it.
        /// </summary>
        public ToolStripMenuItem AddPointContextItem { get; }

        public Control Control => this;
        /// <summary>
        /// True while the zoom rectangle toggle button is pressed.
        /// </summary>
        public bool IsZoomRectange => ZoomRectangleBarItem.Down;

        /// <summary>
        /// Wires toolbar buttons, editor events, publisher events and localization after the
        /// designer has built the controls.
        /// </summary>
        public GeometryEditor()
        {
            title = string.Empty;
            InitializeComponent();
            SelectionBarItem.ItemClick += OnClickSelectionBarItem;
            PanBarItem.DownChanged += OnDownChangedPanBarItem;

            nonVisibleItemsToolbar = defaultNonvisibleItemsbar;

            // Zoom in and out stay hidden, consistent with IsVisible reporting false for their
            // bound methods.
            ZoomInBarItem.Visibility = BarItemVisibility.Never;
            ZoomOutBarItem.Visibility = BarItemVisibility.Never;

            AddPointContextItem = new ToolStripMenuItem {Text = "Add Point" , Visible = false};
            objectContextMenu.Items.Add(AddPointContextItem);

            // Lets buttons added later by CreateButton wrap onto extra rows instead of
            // overflowing.
            MainBar.OptionsBar.MultiLine = true;

            // Locks the bottom bar so users cannot move, close, collapse or customize it.
            defaultNonvisibleItemsbar.OptionsBar.UseWholeRow = true;
            defaultNonvisibleItemsbar.OptionsBar.DrawDragBorder = false;
            defaultNonvisibleItemsbar.OptionsBar.AllowQuickCustomization = false;
            defaultNonvisibleItemsbar.OptionsBar.DisableCustomization = true;
            defaultNonvisibleItemsbar.OptionsBar.AllowDelete = false;
            defaultNonvisibleItemsbar.OptionsBar.AllowCollapse = false;
            defaultNonvisibleItemsbar.OptionsBar.DisableClose = true;
            defaultNonvisibleItemsbar.Appearance.BackColor = Color.White;
            defaultNonvisibleItemsbar.Appearance.BackColor2 = Color.White;

            SpatialEditor.ContextMenuStrip = objectContextMenu;

            SpatialEditor.MouseMove += spatialEditor_MouseMove;
            SpatialEditor.SelectionChanged += spatialEditor_SelectionChanged;
            SpatialEditor.ShapeModified += spatialEditor_ShapeModified;
            SpatialEditor.MouseUp += spatialEditor_MouseUp;
            SpatialEditor.EditorModeChanged += spatialEditor_EditorModeChanged;

            // Subscriptions on the publisher type; Dispose removes them so events stop reaching a
            // disposed control.
            DataEventPublisher.OnDeleted += OnPublisherDeleted;
            DataEventPublisher.OnRefreshView += publisher_RefreshView;
            DataEventPublisher.OnSelectionChanged += DataEventPublisherOnOnSelectionChanged;

            // Registers the two mode buttons for localization; LocalizationManager_CultureChanged
            // later refreshes their hints.
            LocalizationSupport.Register(typeof(GeometryEditor), new object[] { SelectionBarItem, PanBarItem });
            LocalizationManager.CultureChanged += LocalizationManager_CultureChanged;

            // Each Bind call routes a bar item or menu item to a private command method. Bind2
            // routes both the options button and the Preferences menu item to ViewPreferences.
            BindSupport.Bind<GeometryEditor>(this, ZoomInBarItem, e => e.HandleZoomIn());
            BindSupport.Bind<GeometryEditor>(this, ZoomOutBarItem, e => e.HandleZoomOut());
            BindSupport.Bind<GeometryEditor>(this, ZoomFitBarItem, e => e.ZoomFit());
            BindSupport.Bind<GeometryEditor>(this, ZoomAspectBarItem, e => e.ZoomAspect());
            BindSupport.Bind<GeometryEditor>(this, ZoomRectangleBarItem, e => e.HandleZoomRectangle());
            BindSupport.Bind<GeometryEditor>(this, DeleteMenuItem, e => e.DeleteSelectedObjects());
            BindSupport.Bind2<GeometryEditor>(this, geometryOptionsButton, PreferencesMenuItem, e => e.ViewPreferences());

            BindSupport.Assign(this, this);
        }

        /// <summary>
        /// Builds a new list of the shapes under the cursor on each read, sorted by shapeComparer
        /// in the current coordinate system. The right-click popup passes it to OnPopupMenu.
        /// </summary>
        public List<IShape> DragObjectList
        {
            get
            {
                shapeComparer.CoordinateSystem = SpatialEditor.CoordinateSystem;
                List<IShape> list = new List<IShape>();
                list.AddRange(SpatialEditor.GetHoveredShapes());
                list.Sort(shapeComparer);
                return list;
            }
        }

        /// <summary>
        /// Setter and getter for Suppress Spatial Selection bool.
        /// </summary>
        public bool SurpressSpatialSelection { get; set; }

        /// <summary>
        /// The setter brackets the change between BeforeChange and AfterChange with the "Title"
        /// key, so listeners are notified both before and after the value changes.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                DataEventPublisher.BeforeChange(this, "Title");
                title = value;
                DataEventPublisher.AfterChange(this, "Title");
            }
        }

        /// <summary>
        /// May stay null; DoInsert then skips the insert delegate.
        /// </summary>
        public InsertShapeMethod InsertShapeMethod
        {
            set { insertShapeMethod = value; }
        }

        /// <summary>
        /// May stay null; HandleDelete then removes shapes from the editor without notifying
        /// anyone.
        /// </summary>
        public DeleteShapeMethod DeleteShapeMethod
        {
            set { deleteShapeMethod = value; }
        }

        /// <summary>
        /// Returns the editor to Normal mode and rebuilds the context menu strip.
        /// </summary>
        public void SetupViewEditor()
        {
            SpatialEditor.EditorMode = EditorMode.Normal;
            InitializeContextMenu();
        }

        public void BeginUndoAction()
        {
            UndoRedoManager.Instance.BeginAction();
        }

        /// <summary>
        /// Cancels any running command first so the editor is back in Normal mode, then removes all
        /// shapes, drops EmptySelection and forces a repaint.
        /// </summary>
        public void Clear()
        {
            CancelCommand(true);
            SpatialEditor.Clear();
            SpatialEditor.EmptySelection = null;
            SpatialEditor.Invalidate();
        }

        /// <summary>
        /// Acts only when the click leaves the button pressed; a click that releases it changes
        /// nothing.
        /// </summary>
        public void OnClickSelectionBarItem(object sender, ItemClickEventArgs e)
        {
            if (SelectionBarItem.Down)
            {
                CancelCommand(true);
                DisableAllButtonDownState(SelectionBarItem);
            }
        }

        /// <summary>
        /// A null manager is ignored and any earlier manager is kept.
        /// </summary>
        public void RegisterComponentsToReloadUI(IReloadManager aReloadManager)
        {
            if (aReloadManager != null)
            {
                reloadManager = aReloadManager;
            }
        }

        /// <summary>
        /// Appends a caption-only button as a new group on the bottom bar and makes the bar
        /// visible; the caller wires its click handler.
        /// </summary>
        public BarButtonItem CreateAndRegisterUICommand()
        {
            var item = new BarButtonItem {PaintStyle = BarItemPaintStyle.Caption};
            nonVisibleItemsToolbar.Visible = true;
            nonVisibleItemsToolbar.ItemLinks.Add(item, true);

            return item;
        }

        /// <summary>
        /// Appends an image-only button to the top toolbar and makes the toolbar visible.
        /// </summary>
        public BarButtonItem CreateButton(Image image)
        {
            var b = new BarButtonItem
            {
                PaintStyle = BarItemPaintStyle.Standard,
                Glyph = image
            };
            MainBar.Visible = true;
            MainBar.ItemLinks.Add(b);
            return b;
        }

        /// <summary>
        /// Returns true as soon as any check button on the bottom bar is pressed. The coordinate
        /// label is skipped by the type test, and a bar with only that label returns false.
        /// </summary>
        public bool ShowSelectedNonvisibleItems()
        {
            foreach (BarItemLink barItemLink in nonVisibleItemsToolbar.ItemLinks)
            {
                if (barItemLink.Item is BarButtonItem && ((BarButtonItem) barItemLink.Item).Down)
                {
                    return true;
                }
            }

            return false;
        }

        public void RedrawView()
        {
            SpatialEditor.Invalidate();
        }

        public void DeselectAllObjects()
        {
            // Selecting an empty array clears the selection.
            SpatialEditor.Select(new IShape[] { });
        }

        public void ZoomToExtends(object sender, EventArgs e)
        {
            SpatialEditor.ZoomToExtents();
        }

        public void AddToolbarItems(ToolStripItem[] items)
        {
            objectContextMenu.Items.AddRange(items);
        }

        public void AddToolBarItem()
        {
        }

        /// <summary>
        /// Dispatches editor shape actions; actions other than these three are ignored. Insert
        /// requires the shape to be an InsertShape, otherwise the cast throws.
        /// </summary>
        public void OnShapeAction(object geometryObject, ShapeAction action, PointF point, IShape shape)
        {
            switch (action)
            {
                case ShapeAction.DragDropBegin:

                    OnDragDropBegin(geometryObject);
                    break;

                case ShapeAction.DragDropEnd:

                    OnDragDropEnd(geometryObject);

                    break;

                case ShapeAction.Insert:

                    DoInsert(((InsertShape) shape).Points.ToArray());

                    break;
            }
        }

        public void GeometryEditor_MouseLeave(object sender, EventArgs e)
        {
            barCoordinates.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Switches the editor back to Normal mode, which fires spatialEditor_EditorModeChanged and
        /// so syncs the toolbar, and restores the default status text.
        /// </summary>
        public void CancelCommand(bool aBreakAll)
        {
            SpatialEditor.EditorMode = EditorMode.Normal;

            StatusString = LocalizationManager.GetTranslatedText(this, "cDefaultStatusString");
        }

        /// <summary>
        /// Deletes through HandleDelete and then clears whatever selection remains.
        /// </summary>
        [LabelAttribute("Delete")]
        public void DeleteSelectedObjects()
        {
            HandleDelete();
            SpatialEditor.Select(new IShape[] { });
        }

        public void SetInsertMode(bool showCommandLineWindow)
        {
            // Only arms the editor to wait for the next insert.
            SpatialEditor.WaitForInsert = true;
        }

        /// <summary>
        /// A null argument means the Selection button. The other two mode buttons are released and
        /// the given one is pressed; for example, passing PanBarItem while Selection is down leaves
        /// only Pan down. The view is then repainted.
        /// </summary>
        public void DisableAllButtonDownState(BarButtonItem aButtonToBeEnabled)
        {
            if (aButtonToBeEnabled == null)
            {
                aButtonToBeEnabled = SelectionBarItem;
            }


            if (aButtonToBeEnabled != SelectionBarItem && SelectionBarItem.Down)
                SelectionBarItem.Down = false;

            if (aButtonToBeEnabled != PanBarItem && PanBarItem.Down)
                PanBarItem.Down = false;

            if (aButtonToBeEnabled != ZoomRectangleBarItem && ZoomRectangleBarItem.Down)
                ZoomRectangleBarItem.Down = false;

            aButtonToBeEnabled.Down = true;
            RedrawView();
        }
        public void Create(object data, string description)
        {
            SpatialEditor.AddObject(data);
        }

        public void RemoveObject(object anObject)
        {
            // The argument must be an IShape, otherwise the cast throws.
            SpatialEditor.Shapes.Remove((IShape) anObject);
        }

        public override string ToString()
        {
            if (!string.IsNullOrWhiteSpace(Title))
            {
                return Title;
            }

            return LocalizationManager.GetTranslatedText(this, "Geometry");
        }

        /// <summary>
        /// Registers this control with the reload manager, passing null as the second argument, and
        /// remembers the manager.
        /// </summary>
        public void RegisterUIComponent(IReloadManager aReloadManager)
        {
            aReloadManager.AddComponent(this, null);
            reloadManager = aReloadManager;
        }

        public void Reload()
        {
        }

        public void UpdateData(params object[] models)
        {
        }
        /// <summary>
        /// Unsubscribes unconditionally, whatever the disposing flag, then disposes designer
        /// components only when called from Dispose().
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DataEventPublisher.OnDeleted -= OnPublisherDeleted;
            DataEventPublisher.OnRefreshView -= publisher_RefreshView;
            DataEventPublisher.OnSelectionChanged -= DataEventPublisherOnOnSelectionChanged;
            LocalizationManager.CultureChanged -= LocalizationManager_CultureChanged;

            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Refreshes only the hints of the two registered buttons; captions are left unchanged.
        /// </summary>
        private void LocalizationManager_CultureChanged(object sender, EventArgs e)
        {
            SelectionBarItem.Hint = LocalizationManager.GetTranslatedText(this, "SelectionDescription");
            PanBarItem.Hint = LocalizationManager.GetTranslatedText(this, "PanDescription");
        }

        /// <summary>
        /// Raised from OnDragDropEnd only when the drag result is null.
        /// </summary>
        public event EventHandler OnDragDropEndEvent;

        /// <summary>
        /// Raised on right mouse-up with screen and model coordinates and the hovered shapes.
        /// </summary>
        public event EditorContextMenuHandler OnPopupMenu;

        /// <summary>
        /// Updates coordinate display under mouse cursor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void spatialEditor_MouseMove(object sender, MouseEventArgs e)
        {
            if (SpatialEditor.CursorOnControl)
            {
                // Model coordinates are converted to user length units. The editor's vertical axis
                // is the model Z axis, as in DoInsert, so the label reads, for example, "X=1.250,
                // Z=-3.000" with three decimals.
                double displayedX = UnitsManager.GetUserValue(UnitType.Length, SpatialEditor.GetMousePosition().X) ;
                double displayedY = UnitsManager.GetUserValue(UnitType.Length, SpatialEditor.GetMousePosition().Y) ;
                barCoordinates.Caption = string.Format("X={0:F3}, Z={1:F3}", displayedX, displayedY);
                barCoordinates.Visibility = BarItemVisibility.Always;
            }
            else
            {
                // The label is hidden whenever the cursor leaves the drawing surface.
                barCoordinates.Visibility = BarItemVisibility.Never;
            }
        }

        private void spatialEditor_MouseUp(object sender, MouseEventArgs e)
        {
            // Fires only on a right-click that has a subscriber. The 2D point (x, y) becomes the
            // 3D point (x, 0, y), and the screen position is passed twice as two coordinate pairs.
            if (e.Button == MouseButtons.Right && OnPopupMenu != null)
            {
                Point2D point = SpatialEditor.GetMousePosition();
                var p3D = new Point3D(Convert.ToDouble(point.X), 0, Convert.ToDouble(point.Y));
                OnPopupMenu(e.X, e.Y, e.X, e.Y , p3D.X, p3D.Y, p3D.Z, DragObjectList);
            }
        }

        private void spatialEditor_ShapeModified(object sender, ShapeEventArgs e)
        {
            // Modifications without a shape are ignored.
            if (e.Shape != null)
            {
                OnShapeAction(e.Shape.DataObject, e.Action, e.Point, e.Shape);
            }
        }

        private void spatialEditor_SelectionChanged(object sender, ShapesEventArgs e)
        {
            foreach (IShape shape in e.Shapes)
            {
                // The flag is raised per shape so publisher callbacks triggered by these
                // SelectionChanged calls do not reselect shapes.
                selecting = true;
                bool reactOnSelectionChangeInEditor = true;
                if (sender is SpatialEditor)
                {
                    // SurpressSpatialSelection applies only when the event comes from a
                    // SpatialEditor sender.
                    reactOnSelectionChangeInEditor = !SurpressSpatialSelection;
                }

                if (reactOnSelectionChangeInEditor)
                {
                    DataEventPublisher.SelectionChanged(shape.DataObject);
                    // DataItemAt may return null, which is treated as no extra items; extra items
                    // are published with NoReaction.
                    var shapeDataItems = shape.DataItemAt( e.MousePosition, e.Projection) ?? Enumerable.Empty<string>();
                    foreach (var item in shapeDataItems)
                        DataEventPublisher.SelectionChanged(item, PropertyEditorReactionType.NoReaction);
                }

                selecting = false;
            }

            // AfterChange is published once after the loop, even when no shapes were passed.
            DataEventPublisher.AfterChange(this);
        }

        private void spatialEditor_EditorModeChanged(object sender, EventArgs e)
        {
            // Keeps the toggle buttons in step with the editor mode; Normal and Select both press
            // the Selection button.
            EditorMode state = ((SpatialEditor) sender).EditorMode;

            ZoomRectangleBarItem.Down = state == EditorMode.ZoomRectangle;
            SelectionBarItem.Down = state == EditorMode.Normal ||
                                    state == EditorMode.Select;
            PanBarItem.Down = state == EditorMode.Pan;

            // Leaving Insert mode drops the pending insert type so a later insert cannot reuse it.
            if (state != EditorMode.Insert)
            {
                SpatialEditor.InsertType = null;
            }
        }

        private void OnDownChangedPanBarItem(object sender, ItemClickEventArgs e)
        {
            // Acts only when the button became pressed; releasing it does nothing.
            if (PanBarItem.Down)
            {
                CancelCommand(true);
                DisableAllButtonDownState(PanBarItem);
                SpatialEditor.EditorMode = EditorMode.Pan;
            }
        }

        private void OnPublisherDeleted(object sender, EventArgs e)
        {
            // The sender is the deleted data object, which is removed from the editor.
            SpatialEditor.RemoveObject(sender);
        }

        private void InitializeContextMenu()
        {
            contextMenuStrip = new ContextMenuStrip();
            var abortMenuItem = new ToolStripMenuItem {Text = "End"};

            contextMenuStrip.Items.AddRange(new ToolStripItem[] {abortMenuItem, });
        }

        private void OnDragDropBegin(object aGeometryObject)
        {
            // Opens an undo group that OnDragDropEnd closes, so the whole drag becomes one undo
            // step.
            UndoRedoManager.Instance.BeginAction(true);
            // Publishes BeforeChange with the "Start" key for the dragged data object.
            DataEventPublisher.InvokeAndPublish(() => DataEventPublisher.BeforeChange(aGeometryObject, "Start"));
        }

        private void OnDragDropEnd(Object aResult)
        {
            // A null result raises OnDragDropEndEvent with null arguments; the undo group is
            // closed in every case.
            if (aResult == null && OnDragDropEndEvent != null)
            {
                OnDragDropEndEvent(null, null);
            }

            UndoRedoManager.Instance.EndAction();
        }

        /// <summary>
        /// Maps each 2D editor point (x, y) to the model point (x, 0, y); for example, (2, 5)
        /// becomes (2, 0, 5).
        /// </summary>
        private void DoInsert(Point2D[] points)
        {
            var list = new List<Point3D>();

            foreach (Point2D point in points)
            {
                list.Add(new Point3D(point.X,0, point.Y));
            }

            // With no points nothing happens: no undo action is opened and the selection stays.
            if (list.Count == 0)
                return;

            if (insertShapeMethod != null)
            {
                // Wraps the delegate call in one undo action so the inserted shape can be undone
                // in a single step.
                UndoRedoManager.Instance.BeginAction();

                var points3d = new List<Point3D>();

                foreach (Point2D p2d in points)
                {
                    points3d.Add(new Point3D(p2d.X,0,p2d.Y));
                }

                insertShapeMethod(points3d, SpatialEditor.InsertType);
                UndoRedoManager.Instance.EndAction();
            }

            // After an insert attempt any selection is cleared.
            if (SelectedObjectCount > 0)
                SpatialEditor.Select(new IShape[] { });
        }

        [LabelAttribute("Options")]
        private void ViewPreferences()
        {
            // Publishes the SpatialEditor itself as the selected object, so selection subscribers
            // receive the editor.
            DataEventPublisher.SelectionChanged(SpatialEditor);
        }

        /// <summary>
        /// Collects the data object of each selected shape and removes it from both the editor's
        /// data list and its shapes. It then hands the whole list to deleteShapeMethod in one call.
        /// </summary>
        private void HandleDelete()
        {
            var deletedDataObjects = new List<object>();

            foreach (IShape shape in SelectedObjects)
            {
                deletedDataObjects.Add(shape.DataObject);
                SpatialEditor.RemoveDataObjectFromList(shape.DataObject);
                SpatialEditor.RemoveObject(shape.DataObject);

            }

            deleteShapeMethod?.Invoke(deletedDataObjects);
        }

        [Label("Zoom to extents")]
        [Description(@"Zooms until all contents fit on screen
Use scroll wheel to zoom
Hold down alt key to zoom in vertical direction
Hold down shift and alt key to zoom in horizontal direction")]
        private void ZoomFit()
        {
            SpatialEditor.ZoomToExtents();
        }

        [Label("Zooms to extents and reset aspect ratio")]
        [Description(@"Zooms until all contents fit on screen and makes scales of x and z directions equal
Use scroll wheel to zoom
Hold down alt key to zoom in vertical direction
Hold down shift and alt key to zoom in horizontal direction")]
        private void ZoomAspect()
        {
            // Fits all contents first, then equalizes the x and z scales, as the attribute text
            // describes.
            SpatialEditor.ZoomToExtents();
            SpatialEditor.MakeProportional();
        }

        private void HandleZoomIn()
        {
            // Zooms in; HandleZoomOut differs only in the first argument.
            SpatialEditor.Zoom(true, true, true);
        }

        private void HandleZoomOut()
        {
            SpatialEditor.Zoom(false, true, true);
        }

        [Label("Zooms by rectangle")]
        [Description(@"Click and move mouse from top left to bottom right to zoom in
Move mouse in opposite direction to zoom out
Hold down alt key and click to zoom in by rectangle without pressing this button")]
        private void HandleZoomRectangle()
        {
            // Outside a nested call, clicking Selection first releases the other mode buttons and
            // cancels the current command before the rectangle button is pressed.
            if (!clearedAllDownStates)
            {
                //this simulates a click on the selection button to turn off the other modes.
                SelectionBarItem.PerformClick();
                clearedAllDownStates = true;

                ZoomRectangleBarItem.Down = true;
                clearedAllDownStates = false;
            }

            // Enters zoom-rectangle mode; the mode-change handler and DisableAllButtonDownState
            // then leave only this button pressed.
            SpatialEditor.EditorMode = EditorMode.ZoomRectangle;

            DisableAllButtonDownState(ZoomRectangleBarItem);
        }

        private void publisher_RefreshView(object sender, EventArgs e)
        {
            // Only a refresh request with a null sender repaints this view.
            if (sender == null)
            {
                RedrawView();
            }
        }

        private void DataEventPublisherOnOnSelectionChanged(object sender, PublishEventArgs e)
        {
            // Ignored while this control is republishing its own selection. Objects without a
            // matching shape are ignored too.
            if (!selecting)
            {
                IShape foundShape = SpatialEditor.GetShape(sender);
                if (foundShape != null)
                {
                    SpatialEditor.Select(new IShape[] {foundShape});
                    DataEventPublisher.AfterChange(this);
                }
            }
        }

        #region IVisibleEnabled Members

        /// <summary>
        /// Hides the zoom in and zoom out commands; every other name is visible.
        /// </summary>
        public bool IsVisible(string property)
        {
            switch (property)
            {
                case "HandleZoomIn":
                    return false;
                case "HandleZoomOut":
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Delete is enabled only when something is selected and the editor allows editing. For
        /// every selected shape, its source property, if any, must be enabled and its shape type
        /// must allow deletion. For example, with two shapes where one type has AllowDelete false,
        /// the result is false. All other names report enabled.
        /// </summary>
        public bool IsEnabled(string property)
        {
            switch (property)
            {
                case "DeleteSelectedObjects":
                    {
                        bool enabled = SelectedObjectCount > 0 && SpatialEditor.AllowEditing;

                        foreach (var selectedShape in SelectedObjects)
                        {
                            var sourceProperty= SpatialEditor.GetSourceProperty(selectedShape.DataObject);
                            if (sourceProperty != null)
                            {
                                enabled &= sourceProperty.IsEnabled;
                            }

                            var shapeInfo = SpatialEditor.GetShapeInfo(selectedShape.GetType());
                            enabled &= shapeInfo.AllowDelete;
                        }

                        return enabled;
                    }
                   
            }
            return true;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryEditor));
            this.objectContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PreferencesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MainBarManager = new DevExpress.XtraBars.BarManager(this.components);
            this.MainBar = new DevExpress.XtraBars.Bar();
            this.SelectionBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.PanBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomFitBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomAspectBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomInBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomOutBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.ZoomRectangleBarItem = new DevExpress.XtraBars.BarButtonItem();
            this.geometryOptionsButton = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.defaultNonvisibleItemsbar = new DevExpress.XtraBars.Bar();
            this.barCoordinates = new DevExpress.XtraBars.BarStaticItem();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.SpatialEditor = new SpatialEditor();
            this.objectContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MainBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            this.SuspendLayout();
            // 
            // objectContextMenu
            // 
            this.objectContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DeleteMenuItem,
            this.PreferencesMenuItem});
            this.objectContextMenu.Name = "contextMenuStrip1";
            this.objectContextMenu.Size = new System.Drawing.Size(136, 48);
            // 
            // DeleteMenuItem
            // 
            this.DeleteMenuItem.Name = "DeleteMenuItem";
            this.DeleteMenuItem.Size = new System.Drawing.Size(135, 22);
            this.DeleteMenuItem.Text = "Delete";
            // 
            // PreferencesMenuItem
            // 
            this.PreferencesMenuItem.Name = "PreferencesMenuItem";
            this.PreferencesMenuItem.Size = new System.Drawing.Size(135, 22);
            this.PreferencesMenuItem.Text = "Preferences";
            // 
            // MainBarManager
            // 
            this.MainBarManager.AllowCustomization = false;
            this.MainBarManager.AllowQuickCustomization = false;
            this.MainBarManager.AllowShowToolbarsPopup = false;
            this.MainBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.MainBar});
            this.MainBarManager.DockControls.Add(this.barDockControlTop);
            this.MainBarManager.DockControls.Add(this.barDockControlBottom);
            this.MainBarManager.DockControls.Add(this.barDockControlLeft);
            this.MainBarManager.DockControls.Add(this.barDockControlRight);
            this.MainBarManager.Form = this;
            this.MainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.PanBarItem,
            this.ZoomInBarItem,
            this.ZoomOutBarItem,
            this.ZoomRectangleBarItem,
            this.ZoomAspectBarItem,
            this.SelectionBarItem,
            this.ZoomFitBarItem,
            this.geometryOptionsButton});
            this.MainBarManager.MaxItemId = 16;
            this.MainBarManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2});
            // 
            // MainBar
            // 
            this.MainBar.BarName = "Tools";
            this.MainBar.DockCol = 0;
            this.MainBar.DockRow = 0;
            this.MainBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.MainBar.FloatLocation = new System.Drawing.Point(605, 161);
            this.MainBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.SelectionBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.PanBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomFitBarItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomAspectBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomInBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomOutBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.ZoomRectangleBarItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.geometryOptionsButton, true)});
            this.MainBar.OptionsBar.AllowQuickCustomization = false;
            this.MainBar.OptionsBar.DrawDragBorder = false;
            this.MainBar.Text = "Tools";
            // 
            // SelectionBarItem
            // 
            this.SelectionBarItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.SelectionBarItem.Caption = "Selection";
            this.SelectionBarItem.Down = true;
            this.SelectionBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("SelectionBarItem.Glyph")));
            this.SelectionBarItem.Hint = "Select geometry objects";
            this.SelectionBarItem.Id = 0;
            this.SelectionBarItem.Name = "SelectionBarItem";
            // 
            // PanBarItem
            // 
            this.PanBarItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            this.PanBarItem.Caption = "Pan";
            this.PanBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("PanBarItem.Glyph")));
            this.PanBarItem.Hint = "Pan view";
            this.PanBarItem.Id = 1;
            this.PanBarItem.Name = "PanBarItem";
            // 
            // ZoomFitBarItem
            // 
            this.ZoomFitBarItem.Caption = "View YX Plane";
            this.ZoomFitBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ZoomFitBarItem.Glyph")));
            this.ZoomFitBarItem.Hint = "Zooms to fit contents completely";
            this.ZoomFitBarItem.Id = 2;
            this.ZoomFitBarItem.Name = "ZoomFitBarItem";
            // 
            // ZoomAspectBarItem
            // 
            this.ZoomAspectBarItem.Caption = "XZ Plane and Zoom to Extents";
            this.ZoomAspectBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ZoomAspectBarItem.Glyph")));
            this.ZoomAspectBarItem.Hint = "Zooms to fit contents with normal aspect ratio";
            this.ZoomAspectBarItem.Id = 22;
            this.ZoomAspectBarItem.Name = "ZoomAspectBarItem";
            // 
            // ZoomInBarItem
            // 
            this.ZoomInBarItem.Caption = "Zoom";
            this.ZoomInBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ZoomInBarItem.Glyph")));
            this.ZoomInBarItem.Hint = "Zoom in";
            this.ZoomInBarItem.Id = 2;
            this.ZoomInBarItem.Name = "ZoomInBarItem";
            // 
            // ZoomOutBarItem
            // 
            this.ZoomOutBarItem.Caption = "Zoom";
            this.ZoomOutBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ZoomOutBarItem.Glyph")));
            this.ZoomOutBarItem.Hint = "Zoom out";
            this.ZoomOutBarItem.Id = 32;
            this.ZoomOutBarItem.Name = "ZoomOutBarItem";
            // 
            // ZoomRectangleBarItem
            // 
            this.ZoomRectangleBarItem.Caption = "Zoom";
            this.ZoomRectangleBarItem.Glyph = ((System.Drawing.Image)(resources.GetObject("ZoomRectangleBarItem.Glyph")));
            this.ZoomRectangleBarItem.Hint = "Zoom rectangle";
            this.ZoomRectangleBarItem.Id = 31;
            this.ZoomRectangleBarItem.Name = "ZoomRectangleBarItem";
            // 
            // geometryOptionsButton
            // 
            this.geometryOptionsButton.Caption = "Geometry options";
            this.geometryOptionsButton.Glyph = ((System.Drawing.Image)(resources.GetObject("geometryOptionsButton.Glyph")));
            this.geometryOptionsButton.Hint = "Display geometry options ";
            this.geometryOptionsButton.Id = 10;
            this.geometryOptionsButton.Name = "geometryOptionsButton";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(453, 31);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 230);
            this.barDockControlBottom.Size = new System.Drawing.Size(453, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 199);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(453, 31);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 199);
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // barManager1
            // 
            this.barManager1.AllowCustomization = false;
            this.barManager1.AllowQuickCustomization = false;
            this.barManager1.AllowShowToolbarsPopup = false;
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.defaultNonvisibleItemsbar});
            this.barManager1.Controller = this.barAndDockingController1;
            this.barManager1.DockControls.Add(this.barDockControl1);
            this.barManager1.DockControls.Add(this.barDockControl2);
            this.barManager1.DockControls.Add(this.barDockControl3);
            this.barManager1.DockControls.Add(this.barDockControl4);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barCoordinates});
            this.barManager1.MaxItemId = 1;
            // 
            // defaultNonvisibleItemsbar
            // 
            this.defaultNonvisibleItemsbar.BarName = "Custom 2";
            this.defaultNonvisibleItemsbar.DockCol = 0;
            this.defaultNonvisibleItemsbar.DockRow = 0;
            this.defaultNonvisibleItemsbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.defaultNonvisibleItemsbar.FloatLocation = new System.Drawing.Point(533, 216);
            this.defaultNonvisibleItemsbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCoordinates)});
            this.defaultNonvisibleItemsbar.OptionsBar.AllowQuickCustomization = false;
            this.defaultNonvisibleItemsbar.OptionsBar.DrawDragBorder = false;
            this.defaultNonvisibleItemsbar.Text = "Custom 2";
            // 
            // barCoordinates
            // 
            this.barCoordinates.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barCoordinates.Caption = "coordinates";
            this.barCoordinates.Id = 0;
            this.barCoordinates.Name = "barCoordinates";
            this.barCoordinates.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.DefaultGlyphSize = new System.Drawing.Size(16, 16);
            this.barAndDockingController1.PropertiesBar.DefaultLargeGlyphSize = new System.Drawing.Size(32, 32);
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(453, 0);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 230);
            this.barDockControl2.Size = new System.Drawing.Size(453, 29);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 0);
            this.barDockControl3.Size = new System.Drawing.Size(0, 230);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(453, 0);
            this.barDockControl4.Size = new System.Drawing.Size(0, 230);
            // 
            // SpatialEditor
            // 
            this.SpatialEditor.AllowDrop = true;
            this.SpatialEditor.AllowEditing = true;
            this.SpatialEditor.AllowPanning = true;
            this.SpatialEditor.AllowSelecting = true;
            this.SpatialEditor.AllowZooming = true;
            this.SpatialEditor.BackColor = System.Drawing.Color.White;
            this.SpatialEditor.ContextMenuStrip = this.objectContextMenu;
            this.SpatialEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SpatialEditor.EditorMode = Quarovan.Standard.Forms.EditorMode.Normal;
            this.SpatialEditor.EmptySelection = null;
            this.SpatialEditor.InsertIncrease = false;
            this.SpatialEditor.InsertIncreaseOffset = 0F;
            this.SpatialEditor.InsertMode = Quarovan.Standard.Forms.ShapeInsertMode.Rubberband;
            this.SpatialEditor.InsertRepeatMode = Quarovan.Standard.Forms.ShapeInsertRepeatMode.Default;
            this.SpatialEditor.InsertType = null;
            this.SpatialEditor.Location = new System.Drawing.Point(0, 31);
            this.SpatialEditor.MakeProportionalOnResize = false;
            this.SpatialEditor.MarginBottom = 10;
            this.SpatialEditor.MarginLeft = 10;
            this.SpatialEditor.MarginRight = 10;
            this.SpatialEditor.MarginTop = 10;
            this.SpatialEditor.Name = "SpatialEditor";
            this.SpatialEditor.Size = new System.Drawing.Size(453, 199);
            this.SpatialEditor.SnapAngle = true;
            this.SpatialEditor.SnapDistance = 1F;
            this.SpatialEditor.SnapGrid = true;
            this.SpatialEditor.TabIndex = 0;
            this.SpatialEditor.ViewGrid = true;
            this.SpatialEditor.WaitForInsert = false;
            this.SpatialEditor.WorldBounds = new System.Drawing.Rectangle(-10000, -10000, 20000, 20000);
            this.SpatialEditor.ZoomInLevels = 40;
            this.SpatialEditor.ZoomOnResize = false;
            this.SpatialEditor.ZoomOutLevels = 5;
            // 
            // GeometryEditor
            // 
            this.Controls.Add(this.SpatialEditor);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = "GeometryEditor";
            this.Size = new System.Drawing.Size(453, 259);
            this.objectContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.MainBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Owns the top toolbar, which holds the mode and zoom buttons.
        /// </summary>
        public BarManager MainBarManager;
        public Bar MainBar;
        private BarButtonItem PanBarItem;
        internal BarButtonItem ZoomInBarItem;
        internal BarButtonItem ZoomOutBarItem;
        private BarButtonItem ZoomRectangleBarItem;
        private BarButtonItem ZoomAspectBarItem;
        public BarButtonItem SelectionBarItem;
        private BarButtonItem ZoomFitBarItem;
        public ContextMenuStrip objectContextMenu;
        private IContainer components;
        /// <summary>
        /// Owns the bottom bar, which holds the coordinate label and caller-created command
        /// buttons.
        /// </summary>
        internal BarManager barManager1;
        internal Bar defaultNonvisibleItemsbar;
        public BarButtonItem geometryOptionsButton;
        internal BarAndDockingController barAndDockingController1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarDockControl barDockControl3;
        private BarDockControl barDockControl4;
        private BarDockControl barDockControl2;
        private BarDockControl barDockControl1;
        /// <summary>
        /// Shown or hidden by the mouse-move and mouse-leave handlers.
        /// </summary>
        private BarStaticItem barCoordinates;
        private ToolStripMenuItem DeleteMenuItem;
        private ToolStripMenuItem PreferencesMenuItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;

        #endregion
    }
}
