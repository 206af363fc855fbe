using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Two-dimensional view and editor of data objects. Each data type is drawn by the shape type
    /// registered for it (<see cref="RegisterShapeType"/>); the view zooms and pans through its
    /// <see cref="CoordinateSystem"/>, and the user selects, drags and inserts shapes with the mouse.
    /// </summary>
    public partial class SpatialEditor : UserControl
    {
        private const int HitDistance = 5;

        private readonly List<Registration> registrations = new List<Registration>();
        private readonly List<IShape> hoveredShapes = new List<IShape>();
        private readonly ShapeComparer shapeComparer = new ShapeComparer();
        private readonly SpatialEditorContextMenu multipleObjectContextMenu;

        private EditorMode editorMode = EditorMode.Normal;
        private bool waitForInsert;
        private InsertShape insertShape;
        private int zoomLevel;

        private Point mousePosition;
        private Point mouseDownPosition;
        private MouseButtons mouseDownButton = MouseButtons.None;
        private bool panning;
        private bool zoomingRectangle;
        private bool dragging;
        private Point2D dragStart;
        private Point2D dragLast;

        public SpatialEditor()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            multipleObjectContextMenu = new SpatialEditorContextMenu(this);
            PropertyManager = new SpatialEditorPropertyManager(this);
            shapeComparer.HoveredShapes = hoveredShapes;
            shapeComparer.SelectedShapes = SelectedShapes;
            shapeComparer.CoordinateSystem = CoordinateSystem;
        }

        public event EventHandler<ShapesEventArgs> SelectionChanged;
        public event EventHandler<ShapeEventArgs> ShapeModified;
        public event EventHandler<ShapeEventArgs> ShapeRemoved;
        public event EventHandler EditorModeChanged;

        /// <summary>
        /// Converts between world and screen coordinates of this view.
        /// </summary>
        public Projection CoordinateSystem { get; } = new Projection();

        public List<IShape> Shapes { get; } = new List<IShape>();

        /// <summary>
        /// The lists whose items are shown.
        /// </summary>
        public SpatialEditorPropertyManager PropertyManager { get; }

        public List<IShape> SelectedShapes { get; } = new List<IShape>();

        /// <summary>
        /// Shape reported as selected when the user clicks where there is no shape, for instance the
        /// profile the view shows.
        /// </summary>
        public IShape EmptySelection { get; set; }

        /// <summary>
        /// What is being inserted; handed on with the inserted points, not used by the view.
        /// </summary>
        public object InsertType { get; set; }

        public bool AllowEditing { get; set; } = true;
        public bool AllowPanning { get; set; } = true;
        public bool AllowSelecting { get; set; } = true;
        public bool AllowZooming { get; set; } = true;

        /// <summary>
        /// When set, each inserted point lies at least <see cref="InsertIncreaseOffset"/> to the
        /// right of the previous one.
        /// </summary>
        public bool InsertIncrease { get; set; }
        public float InsertIncreaseOffset { get; set; }

        public ShapeInsertMode InsertMode { get; set; } = ShapeInsertMode.Rubberband;
        public ShapeInsertRepeatMode InsertRepeatMode { get; set; } = ShapeInsertRepeatMode.Default;

        public bool MakeProportionalOnResize { get; set; }
        public bool ZoomOnResize { get; set; }

        public int MarginBottom { get; set; } = 10;
        public int MarginLeft { get; set; } = 10;
        public int MarginRight { get; set; } = 10;
        public int MarginTop { get; set; } = 10;

        [Attributes.Label("Snap to angle")]
        public bool SnapAngle { get; set; }

        [Attributes.Label("Snap distance")]
        public float SnapDistance { get; set; } = 1f;

        [Attributes.Label("Snap to grid")]
        public bool SnapGrid { get; set; }

        [Attributes.Label("View grid")]
        public bool ViewGrid { get; set; }

        /// <summary>
        /// Panning and zooming keep the centre of the view inside these world bounds.
        /// </summary>
        public Rectangle WorldBounds { get; set; } = new Rectangle(-10000, -10000, 20000, 20000);

        public int ZoomInLevels { get; set; } = 40;
        public int ZoomOutLevels { get; set; } = 5;

        /// <summary>
        /// Whether the last zoom made the horizontal and vertical scales equal.
        /// </summary>
        public bool CurrentMaintainAspectRatio { get; private set; }

        public bool CursorOnControl { get; private set; }

        public EditorMode EditorMode
        {
            get { return editorMode; }
            set
            {
                if (editorMode == value)
                {
                    return;
                }
                editorMode = value;
                if (value != EditorMode.Insert)
                {
                    waitForInsert = false;
                    insertShape = null;
                }
                Cursor = value == EditorMode.Pan ? Cursors.Hand :
                         value == EditorMode.Insert || value == EditorMode.ZoomRectangle ? Cursors.Cross : Cursors.Default;
                EditorModeChanged?.Invoke(this, EventArgs.Empty);
                Invalidate();
            }
        }

        /// <summary>
        /// Setting it starts inserting: the next clicks give the points of a new shape.
        /// </summary>
        public bool WaitForInsert
        {
            get { return waitForInsert; }
            set
            {
                waitForInsert = value;
                if (value)
                {
                    insertShape = new InsertShape();
                    EditorMode = EditorMode.Insert;
                }
            }
        }

        /// <summary>
        /// The registered shape types with their settings, in order of registration.
        /// </summary>
        public List<ShapeInfo> ShapeInfos => registrations.Select(r => r.Info).ToList();

        /// <summary>
        /// The settings of the shape types now shown, sub items left out, sorted by name.
        /// </summary>
        public List<ShapeInfo> UsedShapeInfos
        {
            get
            {
                var used = new HashSet<Type>(Shapes.Select(s => s.GetType()));
                var infos = registrations.Where(r => !r.IsSubItem && used.Contains(r.ShapeType)).Select(r => r.Info).Distinct().ToList();
                infos.Sort();
                return infos;
            }
        }

        /// <summary>
        /// Objects of <paramref name="dataType"/> (or derived types) are drawn by a new
        /// <paramref name="shapeType"/>, which must have a constructor without arguments.
        /// </summary>
        /// <param name="name">Name shown for the shape type; the data type's name by default.</param>
        /// <param name="visible">Forced visibility; null leaves it to the user.</param>
        /// <param name="labelVisible">Forced label visibility; null leaves it to the user.</param>
        /// <param name="allowEdit">Whether the user can move and delete these shapes.</param>
        /// <param name="isSubItem">Sub items are not listed in <see cref="UsedShapeInfos"/>.</param>
        /// <param name="allowSelect">Whether the user can select these shapes.</param>
        public void RegisterShapeType(Type dataType, Type shapeType, string name = null, bool? visible = null,
                                      bool? labelVisible = null, bool allowEdit = true, bool isSubItem = false, bool allowSelect = true)
        {
            var info = GetShapeInfo(shapeType);
            info.Name = name ?? dataType.Name;
            info.Visible = visible;
            info.LabelVisible = labelVisible;
            info.AllowEdit = allowEdit;
            info.AllowDelete = allowEdit;
            info.AllowSelect = allowSelect;
            registrations.RemoveAll(r => r.DataType == dataType || (r.DataType == null && r.ShapeType == shapeType));
            registrations.Add(new Registration { DataType = dataType, ShapeType = shapeType, Info = info, IsSubItem = isSubItem });
        }

        /// <summary>
        /// Gives the settings of a shape type; a type not registered gets default settings.
        /// </summary>
        public ShapeInfo GetShapeInfo(Type shapeType)
        {
            var registration = registrations.FirstOrDefault(r => r.ShapeType == shapeType);
            if (registration != null)
            {
                return registration.Info;
            }
            // Kept without a data type, so the same settings are returned and later registered.
            var info = new ShapeInfo { Name = shapeType.Name, SpatialEditor = this };
            registrations.Add(new Registration { ShapeType = shapeType, Info = info, IsSubItem = true });
            return info;
        }

        /// <summary>
        /// Registers the shape types of this editor, with copies of their settings, in <paramref name="target"/>.
        /// </summary>
        public void CopyShapeInfos(SpatialEditor target)
        {
            foreach (var registration in registrations.Where(r => r.DataType != null))
            {
                target.RegisterShapeType(registration.DataType, registration.ShapeType, registration.Info.Name,
                    registration.Info.Visible, registration.Info.LabelVisible, registration.Info.AllowEdit,
                    registration.IsSubItem, registration.Info.AllowSelect);
                var copy = target.GetShapeInfo(registration.ShapeType);
                copy.AllowHover = registration.Info.AllowHover;
                copy.AllowDelete = registration.Info.AllowDelete;
            }
        }

        /// <summary>
        /// Shows a data object through the shape registered for its type. Returns the shape, the
        /// existing one if the object is shown already, or null if no shape type fits.
        /// </summary>
        public IShape AddObject(object data)
        {
            if (data == null)
            {
                return null;
            }
            var shape = GetShape(data);
            if (shape != null)
            {
                return shape;
            }
            var shapeType = FindShapeType(data.GetType());
            if (shapeType == null)
            {
                return null;
            }
            shape = (IShape) Activator.CreateInstance(shapeType);
            shape.DataObject = data;
            Shapes.Add(shape);
            Invalidate();
            return shape;
        }

        /// <summary>
        /// Adds every item of the list; <see cref="RemoveDataObjectFromList"/> removes an item from it again.
        /// </summary>
        public void AddList(IEnumerable list)
        {
            if (list != null)
            {
                PropertyManager.AddList(list);
            }
        }

        /// <summary>
        /// Removes the data object from the list it was added with by <see cref="AddList"/>.
        /// </summary>
        public void RemoveDataObjectFromList(object data)
        {
            PropertyManager.RemoveFromList(data);
        }

        /// <summary>
        /// Removes the shapes of a data object (or the shape itself) and reports each through <see cref="ShapeRemoved"/>.
        /// </summary>
        public void RemoveObject(object data)
        {
            var removed = Shapes.Where(s => ReferenceEquals(s, data) || (data != null && ReferenceEquals(s.DataObject, data))).ToList();
            foreach (var shape in removed)
            {
                Shapes.Remove(shape);
                SelectedShapes.Remove(shape);
                hoveredShapes.Remove(shape);
                ShapeRemoved?.Invoke(this, new ShapeEventArgs(shape, ShapeAction.Deleted));
            }
            Invalidate();
        }

        /// <summary>
        /// Removes all shapes, without reporting them as removed; <see cref="PropertyManager"/> keeps its lists.
        /// </summary>
        public void Clear()
        {
            Shapes.Clear();
            SelectedShapes.Clear();
            hoveredShapes.Clear();
            Invalidate();
        }

        public IShape GetShape(object data)
        {
            return data == null ? null : Shapes.FirstOrDefault(s => ReferenceEquals(s.DataObject, data));
        }

        /// <summary>
        /// Shapes are added from plain lists, which carry no owning object and property, so no
        /// source property is known for any data object.
        /// </summary>
        public SourceProperty GetSourceProperty(object data)
        {
            return null;
        }

        public IShape[] GetSelectedShapes()
        {
            return SelectedShapes.ToArray();
        }

        public IShape[] GetHoveredShapes()
        {
            return hoveredShapes.ToArray();
        }

        /// <summary>
        /// Makes these shapes the selection, without raising <see cref="SelectionChanged"/>.
        /// </summary>
        public void Select(IShape[] shapes)
        {
            SelectedShapes.Clear();
            SelectedShapes.AddRange(shapes.Where(s => Shapes.Contains(s)));
            Invalidate();
        }

        public void RaiseSelectionEvent(Point position, IShape[] shapes)
        {
            SelectionChanged?.Invoke(this, new ShapesEventArgs(position, CoordinateSystem, shapes));
            Invalidate();
        }

        /// <summary>
        /// The mouse position in world coordinates.
        /// </summary>
        public Point2D GetMousePosition()
        {
            return CoordinateSystem.ConvertToWorld(mousePosition);
        }

        protected void RaiseShapeModified(IShape shape, ShapeAction action, Point2D worldPoint)
        {
            ShapeModified?.Invoke(this, new ShapeEventArgs(shape, action, new PointF((float) worldPoint.X, (float) worldPoint.Y)));
        }

        private Type FindShapeType(Type dataType)
        {
            for (var type = dataType; type != null; type = type.BaseType)
            {
                var registration = registrations.FirstOrDefault(r => r.DataType == type);
                if (registration != null)
                {
                    return registration.ShapeType;
                }
            }
            return registrations.FirstOrDefault(r => r.DataType != null && r.DataType.IsInterface && r.DataType.IsAssignableFrom(dataType))?.ShapeType;
        }

        private ShapeInfo InfoOf(IShape shape)
        {
            return GetShapeInfo(shape.GetType());
        }

        private IEnumerable<IShape> VisibleShapes
        {
            get
            {
                var visible = Shapes.Where(s => InfoOf(s).IsVisible()).ToList();
                visible.Sort(shapeComparer);
                return visible;
            }
        }

        private class Registration
        {
            public Type DataType;
            public Type ShapeType;
            public ShapeInfo Info;
            public bool IsSubItem;
        }
    }
}
