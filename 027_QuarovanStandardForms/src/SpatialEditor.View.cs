/*
 * Maps world to screen through CoordinateSystem as screen = offset + factor × world, with a
 * negative Y factor so world Y grows upwards. Zoom, fit and pan change those factors and offsets,
 * and each change is followed by CoordinateSystem.Apply. Mouse events share the state held in
 * mousePosition, mouseDownPosition, mouseDownButton, panning, zoomingRectangle, dragging,
 * dragStart, dragLast and insertShape. A press sets that state, each move acts on it, and the
 * release clears it. Painting draws the grid, then the shapes, the labels, the shape being
 * inserted and the zoom rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    /// <summary>
    /// Zooming, painting and mouse handling of the spatial editor.
    /// </summary>
    public partial class SpatialEditor
    {
        /// <summary>
        /// One zoom step multiplies or divides the scale by 1.25; zoomLevel counts the steps,
        /// within ZoomInLevels and ZoomOutLevels.
        /// </summary>
        private const double ZoomStep = 1.25;

        /// <summary>
        /// Fits all visible shapes in the view, inside the margins, with independent horizontal
        /// and vertical scales.
        /// </summary>
        public void ZoomToExtents()
        {
            ZoomToExtents(false);
        }

        /// <summary>
        /// Fits all visible shapes in the view, inside the margins; with
        /// <paramref name="maintainAspectRatio"/> both directions get the same scale. Without
        /// visible extents the view does not change.
        /// </summary>
        public void ZoomToExtents(bool maintainAspectRatio)
        {
            var extents = GetWorldExtents();
            if (extents == null)
            {
                return;
            }
            var (minX, minY, maxX, maxY) = extents.Value;
            // The usable area is kept at least 1 pixel wide and high, even when the margins are
            // larger than the control.
            double width = Math.Max(ClientSize.Width - MarginLeft - MarginRight, 1);
            double height = Math.Max(ClientSize.Height - MarginTop - MarginBottom, 1);
            // GetWorldExtents never returns a zero width or height, so these divisions are by a
            // positive span. Example: 400 usable pixels over x 0..100 gives xFactor 4, and 300
            // pixels over y 0..50 gives yFactor 6; keeping the aspect ratio makes both 4.
            double xFactor = width / (maxX - minX);
            double yFactor = height / (maxY - minY);
            if (maintainAspectRatio)
            {
                xFactor = yFactor = Math.Min(xFactor, yFactor);
            }
            CoordinateSystem.XFactor = (float) xFactor;
            CoordinateSystem.YFactor = (float) -yFactor;
            // The extents are centred in the area inside the margins; world Y grows upwards.
            CoordinateSystem.XOffset = (float) (MarginLeft + (width - (maxX - minX) * xFactor) / 2 - minX * xFactor);
            // Continuing the example with MarginTop 10 and factor 4: the slack is 300 − 200 = 100,
            // so YOffset = 10 + 50 + 50 × 4 = 260. World y 50 then lands on screen 60 and y 0 on
            // 260, centred within 10..310.
            CoordinateSystem.YOffset = (float) (MarginTop + (height - (maxY - minY) * yFactor) / 2 + maxY * yFactor);
            CurrentMaintainAspectRatio = maintainAspectRatio;
            // The fitted view becomes the reference level for the zoom step limits.
            zoomLevel = 0;
            CoordinateSystem.Apply();
            Invalidate();
        }

        /// <summary>
        /// Gives both directions the smaller of the two scales, keeping the centre of the view.
        /// </summary>
        public void MakeProportional()
        {
            // The absolute values are needed because YFactor is negative; dividing by them keeps
            // each sign. Example: X 4 and Y −6 give multipliers 1 and 4/6, so YFactor becomes −4.
            var factor = Math.Min(Math.Abs(CoordinateSystem.XFactor), Math.Abs(CoordinateSystem.YFactor));
            SetScale(factor / Math.Abs(CoordinateSystem.XFactor), factor / Math.Abs(CoordinateSystem.YFactor), ViewCenter);
            CurrentMaintainAspectRatio = true;
        }

        /// <summary>
        /// Moves the view so that the visible shapes are centred, keeping the scales.
        /// </summary>
        public void CenterExtents()
        {
            var extents = GetWorldExtents();
            if (extents == null)
            {
                return;
            }
            var (minX, minY, maxX, maxY) = extents.Value;
            var center = new Point2D((minX + maxX) / 2, (minY + maxY) / 2);
            // The clamp in MoveWorldPointTo can keep the centre of the extents from reaching the
            // view centre.
            MoveWorldPointTo(center, ViewCenter);
        }

        /// <summary>
        /// Zooms in or out by one step around the centre of the view, in the chosen directions.
        /// </summary>
        public void Zoom(bool zoomIn, bool horizontal, bool vertical)
        {
            ZoomAt(zoomIn, horizontal, vertical, ViewCenter);
        }

        /// <summary>
        /// Draws the view on a new image of the given size, fitting the shapes as the last zoom did.
        /// </summary>
        public Image GetImage(int width, int height)
        {
            var oldSize = Size;
            // The view is resized and refitted for the image, so the current scales and offsets
            // are saved first.
            float xFactor = CoordinateSystem.XFactor, yFactor = CoordinateSystem.YFactor;
            float xOffset = CoordinateSystem.XOffset, yOffset = CoordinateSystem.YOffset;
            var image = new Bitmap(width, height);
            try
            {
                Size = new Size(width, height);
                ZoomToExtents(CurrentMaintainAspectRatio);
                using (var graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(BackColor);
                    DrawContents(graphics, width, height);
                }
            }
            finally
            {
                // The size is restored before the factors, so any refit that the restored size
                // triggers in OnResize is overwritten by the saved view. This also happens when
                // drawing throws.
                Size = oldSize;
                CoordinateSystem.XFactor = xFactor;
                CoordinateSystem.YFactor = yFactor;
                CoordinateSystem.XOffset = xOffset;
                CoordinateSystem.YOffset = yOffset;
                CoordinateSystem.Apply();
            }
            return image;
        }

        /// <summary>
        /// Stores the grid and snap settings and the user's choices of shown shapes and labels.
        /// </summary>
        public void SaveUserValues()
        {
            // Only registrations with a DataType are stored. A null UserLabelVisible is written as
            // an empty string, which ReadUserValues turns back into null.
            var root = new XElement("SpatialEditor",
                new XAttribute(nameof(ViewGrid), ViewGrid), new XAttribute(nameof(SnapGrid), SnapGrid),
                new XAttribute(nameof(SnapAngle), SnapAngle), new XAttribute(nameof(SnapDistance), SnapDistance),
                registrations.Where(r => r.DataType != null).Select(r => new XElement("Shape",
                    new XAttribute("Type", r.ShapeType.FullName),
                    new XAttribute(nameof(ShapeInfo.UserVisible), r.Info.UserVisible),
                    new XAttribute(nameof(ShapeInfo.UserLabelVisible), r.Info.UserLabelVisible?.ToString() ?? ""))));
            Directory.CreateDirectory(Path.GetDirectoryName(UserValuesFile));
            root.Save(UserValuesFile);
        }

        /// <summary>
        /// Reads what <see cref="SaveUserValues"/> stored; does nothing when nothing was stored.
        /// </summary>
        public void ReadUserValues()
        {
            if (!File.Exists(UserValuesFile))
            {
                return;
            }
            var root = XElement.Load(UserValuesFile);
            // A missing attribute keeps the current value.
            ViewGrid = (bool?) root.Attribute(nameof(ViewGrid)) ?? ViewGrid;
            SnapGrid = (bool?) root.Attribute(nameof(SnapGrid)) ?? SnapGrid;
            SnapAngle = (bool?) root.Attribute(nameof(SnapAngle)) ?? SnapAngle;
            SnapDistance = (float?) root.Attribute(nameof(SnapDistance)) ?? SnapDistance;
            foreach (var element in root.Elements("Shape"))
            {
                // Shapes are matched by the full name of their type; stored types that are no
                // longer registered are skipped.
                var registration = registrations.FirstOrDefault(r => r.ShapeType.FullName == (string) element.Attribute("Type"));
                if (registration != null)
                {
                    // Set through the fields' setters, which also refresh this view.
                    registration.Info.UserVisible = (bool?) element.Attribute(nameof(ShapeInfo.UserVisible)) ?? true;
                    var labelVisible = (string) element.Attribute(nameof(ShapeInfo.UserLabelVisible));
                    registration.Info.UserLabelVisible = string.IsNullOrEmpty(labelVisible) ? (bool?) null : bool.Parse(labelVisible);
                }
            }
            Invalidate();
        }

        private static string UserValuesFile =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), About.Company ?? "Quarovan", About.Product ?? "Quarovan", "SpatialEditor.xml");

        /// <summary>
        /// Integer division, so an odd width rounds the centre down.
        /// </summary>
        private Point ViewCenter => new Point(ClientSize.Width / 2, ClientSize.Height / 2);

        /// <summary>
        /// World extents of the visible shapes as (minX, minY, maxX, maxY), never of zero size;
        /// null when no shape has extents.
        /// </summary>
        private (double, double, double, double)? GetWorldExtents()
        {
            // The bounds start at opposite extremes, so the first corner sets all four. If no
            // shape gives extents, minX stays above maxX and null is returned.
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (var shape in VisibleShapes)
            {
                var rectangle = shape.GetExtents(CoordinateSystem);
                if (rectangle == null)
                {
                    continue;
                }
                // The extents are screen rectangles. Two opposite corners are enough because the
                // mapping only scales and shifts each axis; Min and Max absorb the flipped Y.
                foreach (var corner in new[] { rectangle.Value.Location, new Point(rectangle.Value.Right, rectangle.Value.Bottom) })
                {
                    var world = CoordinateSystem.ConvertToWorld(corner);
                    minX = Math.Min(minX, world.X);
                    maxX = Math.Max(maxX, world.X);
                    minY = Math.Min(minY, world.Y);
                    maxY = Math.Max(maxY, world.Y);
                }
            }
            if (minX > maxX)
            {
                return null;
            }
            // A single point or a line along an axis gets one world unit around it.
            if (maxX - minX < 1e-9)
            {
                minX -= 0.5;
                maxX += 0.5;
            }
            if (maxY - minY < 1e-9)
            {
                minY -= 0.5;
                maxY += 0.5;
            }
            return (minX, minY, maxX, maxY);
        }

        private void ZoomAt(bool zoomIn, bool horizontal, bool vertical, Point screenPoint)
        {
            // Zooming is refused past the limits, so the level never leaves the range
            // −ZoomOutLevels..ZoomInLevels.
            if (!AllowZooming || (zoomIn && zoomLevel >= ZoomInLevels) || (!zoomIn && zoomLevel <= -ZoomOutLevels))
            {
                return;
            }
            zoomLevel += zoomIn ? 1 : -1;
            var factor = zoomIn ? ZoomStep : 1 / ZoomStep;
            SetScale(horizontal ? factor : 1, vertical ? factor : 1, screenPoint);
            // A step in only one direction makes the scales differ, so the aspect ratio is no
            // longer kept.
            if (horizontal != vertical)
            {
                CurrentMaintainAspectRatio = false;
            }
        }

        /// <summary>
        /// Multiplies the scales, keeping the world point under <paramref name="screenPoint"/> in place.
        /// </summary>
        private void SetScale(double xMultiplier, double yMultiplier, Point screenPoint)
        {
            // The world point under the cursor is taken before the factors change;
            // MoveWorldPointTo then puts it back under the cursor.
            var world = CoordinateSystem.ConvertToWorld(screenPoint);
            CoordinateSystem.XFactor = (float) (CoordinateSystem.XFactor * xMultiplier);
            CoordinateSystem.YFactor = (float) (CoordinateSystem.YFactor * yMultiplier);
            MoveWorldPointTo(world, screenPoint);
        }

        /// <summary>
        /// Shifts the view so that the world point shows at the screen point, as far as the centre
        /// of the view stays inside <see cref="WorldBounds"/>.
        /// </summary>
        private void MoveWorldPointTo(Point2D world, Point screenPoint)
        {
            CoordinateSystem.XOffset = (float) (screenPoint.X - CoordinateSystem.XFactor * world.X);
            CoordinateSystem.YOffset = (float) (screenPoint.Y - CoordinateSystem.YFactor * world.Y);
            // If the new view centre lies outside WorldBounds (Top as lowest and Bottom as highest
            // Y), the offsets shift it back onto the edge. Example: centre x 120 with a right
            // bound of 100 adds XFactor × 20 to XOffset, so the centre becomes x 100, and the
            // world point no longer sits exactly on the screen point.
            var center = CoordinateSystem.ConvertToWorld(ViewCenter);
            var clamped = new Point2D(Math.Min(Math.Max(center.X, WorldBounds.Left), WorldBounds.Right),
                                      Math.Min(Math.Max(center.Y, WorldBounds.Top), WorldBounds.Bottom));
            CoordinateSystem.XOffset += (float) (CoordinateSystem.XFactor * (center.X - clamped.X));
            CoordinateSystem.YOffset += (float) (CoordinateSystem.YFactor * (center.Y - clamped.Y));
            CoordinateSystem.Apply();
            Invalidate();
        }

        /// <summary>
        /// The world point for a screen point, snapped to the grid node within the hit distance
        /// when <see cref="SnapGrid"/> is set.
        /// </summary>
        private Point2D SnapToGrid(Point screenPoint)
        {
            var world = CoordinateSystem.ConvertToWorld(screenPoint);
            if (SnapGrid && SnapDistance > 0)
            {
                // Example: SnapDistance 0.5 and world (1.26, 3.9) give node (1.5, 4.0). The node
                // is used only if it lies within HitDistance pixels on screen in both directions;
                // otherwise the raw world point is used.
                var node = new Point2D(Math.Round(world.X / SnapDistance) * SnapDistance, Math.Round(world.Y / SnapDistance) * SnapDistance);
                var nodeOnScreen = CoordinateSystem.ConvertToScreen(node);
                if (Math.Abs(nodeOnScreen.X - screenPoint.X) <= HitDistance && Math.Abs(nodeOnScreen.Y - screenPoint.Y) <= HitDistance)
                {
                    return node;
                }
            }
            return world;
        }

        /// <summary>
        /// The next point to insert: snapped to the grid, to a multiple of 45 degrees from the
        /// previous point when within 5 degrees of it (<see cref="SnapAngle"/>), and to the right of
        /// the previous point (<see cref="InsertIncrease"/>).
        /// </summary>
        private Point2D GetInsertPoint(Point screenPoint)
        {
            var point = SnapToGrid(screenPoint);
            // The first point of a shape has no previous point, so only the grid snap applies.
            var previous = insertShape?.Points.LastOrDefault();
            if (previous == null)
            {
                return point;
            }
            if (SnapAngle)
            {
                double dx = point.X - previous.X, dy = point.Y - previous.Y;
                var length = Math.Sqrt(dx * dx + dy * dy);
                var angle = Math.Atan2(dy, dx);
                // The angle is rounded to the nearest multiple of 45 degrees, and the snap applies
                // within π/36, 5 degrees. Example: 42 degrees rounds to 45, only 3 degrees away,
                // so the point is rotated onto 45 degrees at the same distance.
                var snapped = Math.Round(angle / (Math.PI / 4)) * (Math.PI / 4);
                if (length > 0 && Math.Abs(angle - snapped) <= Math.PI / 36)
                {
                    point = new Point2D(previous.X + length * Math.Cos(snapped), previous.Y + length * Math.Sin(snapped));
                }
            }
            // This runs after the angle snap and moves only X, so it can undo a snapped direction.
            // Example: previous X 10, offset 0.1 and point X 9 give X 10.1 with Y unchanged.
            if (InsertIncrease && point.X < previous.X + InsertIncreaseOffset)
            {
                point = new Point2D(previous.X + InsertIncreaseOffset, point.Y);
            }
            return point;
        }

        private void AddInsertPoint(Point screenPoint)
        {
            if (insertShape == null)
            {
                insertShape = new InsertShape();
            }
            var point = GetInsertPoint(screenPoint);
            insertShape.Points.Add(point);
            RaiseShapeModified(insertShape, ShapeAction.PointAdded, point);
            // Point mode finishes on every click and Line mode on the second point. Other modes
            // finish through a right click, a double click or Enter. In Connect repeat mode the
            // new shape already holds the last point, so the next Line needs only one more click.
            var complete = InsertMode == ShapeInsertMode.Point ||
                           (InsertMode == ShapeInsertMode.Line && insertShape.Points.Count == 2);
            if (complete)
            {
                FinishInsert();
            }
            Invalidate();
        }

        /// <summary>
        /// Hands on the inserted points; then inserts again (Repeat), continues from the last
        /// point (Connect) or returns to the normal mode.
        /// </summary>
        private void FinishInsert()
        {
            var finished = insertShape;
            // Without points there is nothing to hand on, and the editor mode stays as it is.
            if (finished == null || finished.Points.Count == 0)
            {
                return;
            }
            var last = finished.Points.Last();
            RaiseShapeModified(finished, ShapeAction.Insert, last);
            switch (InsertRepeatMode)
            {
                case ShapeInsertRepeatMode.Repeat:
                    insertShape = new InsertShape();
                    break;
                case ShapeInsertRepeatMode.Connect:
                    insertShape = new InsertShape();
                    insertShape.Points.Add(last);
                    break;
                default:
                    EditorMode = EditorMode.Normal;
                    break;
            }
            Invalidate();
        }

        private void DrawContents(Graphics graphics, int width, int height)
        {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            if (ViewGrid)
            {
                DrawGrid(graphics, width, height);
            }
            DrawingSupport.SetIEPDraw3D(graphics);
            var unsnapped = mousePosition;
            // The mouse position is snapped the way a click would be, so the cursor drawn and the
            // insert line's end show where a point would land.
            var worldMouse = EditorMode == EditorMode.Insert ? GetInsertPoint(unsnapped) : SnapToGrid(unsnapped);
            var info = new GraphicsInfo
            {
                Graphics = graphics,
                Width = width,
                Height = height,
                Projection = CoordinateSystem,
                UnsnappedMousePosition = unsnapped,
                MousePosition = CoordinateSystem.ConvertToScreen(worldMouse),
                WorldMousePosition = worldMouse
            };
            var shapes = VisibleShapes.ToList();
            foreach (var shape in shapes)
            {
                info.Hovered = hoveredShapes.Contains(shape);
                info.Selected = SelectedShapes.Contains(shape);
                shape.Draw(info);
            }
            // Labels get a second pass so that every label lies on top of every shape. One
            // GraphicsInfo is reused, with its hover and selection flags reset for each shape.
            foreach (var shape in shapes)
            {
                info.Hovered = hoveredShapes.Contains(shape);
                info.Selected = SelectedShapes.Contains(shape);
                if (InfoOf(shape).IsLabelVisible(info.Selected))
                {
                    shape.DrawLabel(info);
                }
            }
            if (EditorMode == EditorMode.Insert && insertShape != null)
            {
                insertShape.Draw(info);
            }
            if (zoomingRectangle)
            {
                using (var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
                {
                    graphics.DrawRectangle(pen, GetRectangle(mouseDownPosition, mousePosition));
                }
            }
        }

        /// <summary>
        /// Grid lines at 1, 2 or 5 times a power of ten world units, at least 40 pixels apart.
        /// </summary>
        private void DrawGrid(Graphics graphics, int width, int height)
        {
            // Both corners are converted and sorted with Min and Max, because screen Y runs
            // opposite to world Y.
            var topLeft = CoordinateSystem.ConvertToWorld(new Point(0, 0));
            var bottomRight = CoordinateSystem.ConvertToWorld(new Point(width, height));
            using (var pen = new Pen(Color.Gainsboro))
            {
                // The 40 pixel spacing is expressed in world units. Example: 3 pixels per unit
                // needs 13.33 units, and GridStep rounds that up to 20.
                var stepX = GridStep(40 / Math.Abs(CoordinateSystem.XFactor));
                // The first line is placed at the first multiple of the step inside the view, so
                // grid lines stay on fixed world values while panning.
                for (var x = Math.Ceiling(Math.Min(topLeft.X, bottomRight.X) / stepX) * stepX; x <= Math.Max(topLeft.X, bottomRight.X); x += stepX)
                {
                    var screenX = CoordinateSystem.ConvertToScreen(new Point2D(x, 0)).X;
                    graphics.DrawLine(pen, screenX, 0, screenX, height);
                }
                var stepY = GridStep(40 / Math.Abs(CoordinateSystem.YFactor));
                for (var y = Math.Ceiling(Math.Min(topLeft.Y, bottomRight.Y) / stepY) * stepY; y <= Math.Max(topLeft.Y, bottomRight.Y); y += stepY)
                {
                    var screenY = CoordinateSystem.ConvertToScreen(new Point2D(0, y)).Y;
                    graphics.DrawLine(pen, 0, screenY, width, screenY);
                }
            }
        }

        private static double GridStep(double minimum)
        {
            // Returns the smallest of 1, 2, 5 or 10 times the power of ten at or below the minimum
            // that reaches it. Example: 13.33 gives power 10, then 10 is too small and 20 is
            // chosen.
            var power = Math.Pow(10, Math.Floor(Math.Log10(minimum)));
            foreach (var multiple in new[] { 1.0, 2.0, 5.0, 10.0 })
            {
                if (multiple * power >= minimum)
                {
                    return multiple * power;
                }
            }
            return 10 * power;
        }

        private static Rectangle GetRectangle(Point a, Point b)
        {
            // The two corners may be given in any order.
            return new Rectangle(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Abs(a.X - b.X), Math.Abs(a.Y - b.Y));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawContents(e.Graphics, ClientSize.Width, ClientSize.Height);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // When both options are set, refitting on resize takes precedence over making the
            // scales proportional.
            if (ZoomOnResize)
            {
                ZoomToExtents(CurrentMaintainAspectRatio);
            }
            else if (MakeProportionalOnResize)
            {
                MakeProportional();
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            CursorOnControl = true;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            CursorOnControl = false;
            // Leaving the control clears the hover highlight, because no move inside will update
            // it any more.
            hoveredShapes.Clear();
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking the focus lets Escape and Enter reach OnKeyDown.
            Focus();
            mousePosition = e.Location;
            mouseDownPosition = e.Location;
            mouseDownButton = e.Button;
            // The middle button always pans, when panning is allowed. In Pan mode the left button
            // pans too, ahead of insertion, Alt zooming and selection.
            if (e.Button == MouseButtons.Middle || (e.Button == MouseButtons.Left && EditorMode == EditorMode.Pan))
            {
                panning = AllowPanning;
            }
            else if (e.Button == MouseButtons.Left && EditorMode == EditorMode.Insert)
            {
                AddInsertPoint(e.Location);
            }
            else if (e.Button == MouseButtons.Left && (EditorMode == EditorMode.ZoomRectangle || ModifierKeys.HasFlag(Keys.Alt)))
            {
                zoomingRectangle = AllowZooming;
            }
            else if (e.Button == MouseButtons.Left)
            {
                // Control toggles the clicked shape in the selection. The drag start is snapped to
                // the grid, so a drag moves shapes in grid steps.
                SelectAt(e.Location, ModifierKeys.HasFlag(Keys.Control));
                dragStart = SnapToGrid(e.Location);
                dragLast = dragStart;
            }
            else if (e.Button == MouseButtons.Right && EditorMode == EditorMode.Insert)
            {
                FinishInsert();
            }
            else if (e.Button == MouseButtons.Right && hoveredShapes.Count > 1)
            {
                // With overlapping shapes under the cursor, a menu lets the user pick one of them.
                multipleObjectContextMenu.ShowMultipleObjectContextMenu(hoveredShapes.ToList(), PointToScreen(e.Location));
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The previous position gives the pixel distance that panning moves.
            var previous = mousePosition;
            mousePosition = e.Location;
            if (panning)
            {
                CoordinateSystem.XOffset += e.X - previous.X;
                CoordinateSystem.YOffset += e.Y - previous.Y;
                // The offsets were already moved by the mouse delta; moving the centre's own world
                // point onto the centre only applies the WorldBounds clamp and Apply.
                MoveWorldPointTo(CoordinateSystem.ConvertToWorld(ViewCenter), ViewCenter);
            }
            else if (mouseDownButton == MouseButtons.Left && !zoomingRectangle && EditorMode != EditorMode.Insert)
            {
                DragSelection(e.Location);
            }
            else if (mouseDownButton == MouseButtons.None)
            {
                UpdateHoveredShapes(e.Location);
            }
            Invalidate();
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mousePosition = e.Location;
            if (zoomingRectangle)
            {
                zoomingRectangle = false;
                ZoomToRectangle(mouseDownPosition, e.Location);
            }
            if (dragging)
            {
                dragging = false;
                // The end point is snapped like every dragging step.
                var end = SnapToGrid(e.Location);
                // The moves reached dragLast already; the end hands on only the rest from there
                // (shapes such as points move by it, and would move twice by the total).
                var rest = new SizeF((float) (end.X - dragLast.X), (float) (end.Y - dragLast.Y));
                foreach (var shape in SelectedShapes.ToList())
                {
                    shape.EndMove(CoordinateSystem, dragLast, rest);
                    RaiseShapeModified(shape, ShapeAction.DragDropEnd, end);
                }
            }
            // Releasing any button ends panning and the press, so the next move updates hover
            // again.
            panning = false;
            mouseDownButton = MouseButtons.None;
            UpdateHoveredShapes(e.Location);
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (EditorMode == EditorMode.Insert)
            {
                FinishInsert();
            }
            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// The wheel zooms around the mouse; with Alt only vertically, with Shift and Alt only horizontally.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            var alt = ModifierKeys.HasFlag(Keys.Alt);
            var shift = ModifierKeys.HasFlag(Keys.Shift);
            // Example: Alt alone zooms only vertically, Shift with Alt only horizontally, and no
            // modifier or Shift alone zooms both ways. A positive delta zooms in around the mouse.
            ZoomAt(e.Delta > 0, !alt || shift, !(alt && shift), e.Location);
            base.OnMouseWheel(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                EditorMode = EditorMode.Normal;
            }
            else if (e.KeyCode == Keys.Enter && EditorMode == EditorMode.Insert)
            {
                FinishInsert();
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A rectangle drawn to the lower right zooms in on it, one drawn to the upper left zooms
        /// out so that the view shrinks to it.
        /// </summary>
        private void ZoomToRectangle(Point from, Point to)
        {
            var rectangle = GetRectangle(from, to);
            // A rectangle narrower or lower than HitDistance is taken as a click and ignored.
            if (rectangle.Width < HitDistance || rectangle.Height < HitDistance)
            {
                return;
            }
            // The centre is taken in world coordinates before the factors change.
            var center = CoordinateSystem.ConvertToWorld(new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2));
            // Example: an 800 × 600 view and a 200 × 100 rectangle give multipliers 4 and 6;
            // keeping the aspect ratio makes both 4, and drawing up-left makes both 1/4.
            double xMultiplier = (double) ClientSize.Width / rectangle.Width;
            double yMultiplier = (double) ClientSize.Height / rectangle.Height;
            if (CurrentMaintainAspectRatio)
            {
                xMultiplier = yMultiplier = Math.Min(xMultiplier, yMultiplier);
            }
            // Only a rectangle drawn up and to the left zooms out; drawing in any other direction
            // zooms in.
            if (to.X < from.X && to.Y < from.Y)
            {
                xMultiplier = 1 / xMultiplier;
                yMultiplier = 1 / yMultiplier;
            }
            CoordinateSystem.XFactor = (float) (CoordinateSystem.XFactor * xMultiplier);
            CoordinateSystem.YFactor = (float) (CoordinateSystem.YFactor * yMultiplier);
            MoveWorldPointTo(center, ViewCenter);
        }

        private void UpdateHoveredShapes(Point point)
        {
            hoveredShapes.Clear();
            // Shapes stay in the order of VisibleShapes, which is also their drawing order, so the
            // last one is drawn on top.
            hoveredShapes.AddRange(VisibleShapes.Where(s => InfoOf(s).AllowHover && s.ContainsPoint(CoordinateSystem, point)));
        }

        /// <summary>
        /// Selects the topmost selectable shape at the point (with Control: adds or removes it), or
        /// clears the selection, and reports the selection; an empty selection is reported as
        /// <see cref="EmptySelection"/> when that is set.
        /// </summary>
        private void SelectAt(Point point, bool toggle)
        {
            if (!AllowSelecting)
            {
                return;
            }
            UpdateHoveredShapes(point);
            // The topmost selectable shape under the point wins.
            var shape = hoveredShapes.LastOrDefault(s => InfoOf(s).AllowSelect);
            if (shape == null)
            {
                if (!toggle)
                {
                    SelectedShapes.Clear();
                }
            }
            else if (toggle && SelectedShapes.Contains(shape))
            {
                SelectedShapes.Remove(shape);
            }
            else if (toggle)
            {
                SelectedShapes.Add(shape);
            }
            else if (!SelectedShapes.Contains(shape))
            {
                SelectedShapes.Clear();
                SelectedShapes.Add(shape);
            }
            var reported = SelectedShapes.Count == 0 && EmptySelection != null ? new[] { EmptySelection } : SelectedShapes.ToArray();
            RaiseSelectionEvent(point, reported);
        }

        /// <summary>
        /// Moves the selected, editable shapes with the mouse once it has moved more than the hit
        /// distance; the first step raises DragDropBegin.
        /// </summary>
        private void DragSelection(Point point)
        {
            // One selected shape that does not allow editing blocks the drag of all of them.
            if (!AllowEditing || SelectedShapes.Count == 0 || SelectedShapes.Any(s => !InfoOf(s).AllowEdit))
            {
                return;
            }
            if (!dragging)
            {
                // The mouse must leave the HitDistance square around the press before a drag
                // starts, so the jitter of a plain click moves nothing.
                if (Math.Abs(point.X - mouseDownPosition.X) <= HitDistance && Math.Abs(point.Y - mouseDownPosition.Y) <= HitDistance)
                {
                    return;
                }
                dragging = true;
                foreach (var shape in SelectedShapes.ToList())
                {
                    // Moves begin at the snapped press point, and dragLast still equals that
                    // point, so the first step covers all the way to the mouse.
                    RaiseShapeModified(shape, ShapeAction.DragDropBegin, dragStart);
                    shape.BeginMove(CoordinateSystem, dragStart);
                }
            }
            var current = SnapToGrid(point);
            // Each move hands on only the step since the last one. Example: from (0, 0) to (1, 0)
            // and then to (3, 0) gives steps 1 and 2; a release at (3.5, 0) then hands on the
            // remaining 0.5.
            var step = new SizeF((float) (current.X - dragLast.X), (float) (current.Y - dragLast.Y));
            foreach (var shape in SelectedShapes.ToList())
            {
                shape.Move(CoordinateSystem, dragLast, step);
                RaiseShapeModified(shape, ShapeAction.Dragging, current);
            }
            dragLast = current;
        }
    }
}
