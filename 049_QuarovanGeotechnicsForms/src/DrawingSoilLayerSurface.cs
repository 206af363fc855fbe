/*
 * Draws one soil layer of a soil profile and lets the user drag it vertically. A drag can move the
 * layer's top level, its bottom level or the whole layer. OnBeginDrag compares the pointer's
 * screen height with the layer's top and bottom levels and sets one of three drag flags.
 * UpdateDataDragDrop then turns the vertical drag distance into a new level and passes it to
 * SetLayerTopLevel or SetLayerBottomLevel. Those two methods apply the change with data publishing
 * suspended, either pushing neighbouring layers along (maintained order) or exchanging levels with
 * the layer below (free order). Draw3D draws the base surface and then, when the profile's flags
 * ask for it, a lighter fill running from the surface line's end to a far x coordinate.
 */
using Quarovan.Geometry;
using Quarovan.Geometry.Forms;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Forms;
using Quarovan.Standard.Logging;
using Quarovan.Standard.Reflection;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Quarovan.Geotechnics.Forms;

public class DrawingSoilLayerSurface : DrawingSoilSurface
{
    /// <summary>
    /// Additional margin to be used for hovering and dragging mouse events
    /// </summary>
    private const int BorderMargin = 8;

    private const bool IsDrawingHoveredGraphics = false;

    /// <summary>
    /// Describes the SoilLayer property of SoilLayerSurface, and CanDragDrop asks it whether that
    /// property is enabled before any drag changes data.
    /// </summary>
    private readonly BindPropertyInfo soilLayerProperty = PropertyInfoSupport.GetPropertyInfo(typeof(SoilLayerSurface),
        nameof(SoilLayerSurface.SoilLayer));

    /// <summary>
    /// OnBeginDrag sets at most one of the three drag flags, and OnEndDrag clears all of them.
    /// UpdateDataDragDrop swaps the top and bottom flags when a boundary is dragged past the
    /// opposite one.
    /// </summary>
    private bool draggingBottom;

    private bool draggingTop;
    private bool draggingWhole;

    /// <summary>
    /// Set by SetDataObject, and null when the data object is not a SoilLayerSurface. Every drag
    /// and draw path dereferences it.
    /// </summary>
    private SoilLayerSurface soilLayerSurface;

    #region IDataSelectionObject Members

    public void SetLayerTopLevel(double value)
    {
        // Publishing is suspended while the level changes, so the possibly many neighbouring layer
        // and profile updates below are published together once the delegate has run.
        DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
        {
            // Which of the two strategies runs depends on the profile-wide MaintainLayerOrder
            // setting.
            if (SoilProfile1D.MaintainLayerOrder)
            {
                SetLayerTopLevelMaintainLayerOrder(value);
            }
            else
            {
                SetLayerTopLevelFreeLayerOrder(value);
            }
        });
    }

    public void SetLayerBottomLevel(double value)
    {
        DataEventPublisher.SuspendThenInvokeAndResumeDataPublishing(() =>
        {
            if(SoilProfile1D.MaintainLayerOrder)
            {
                SetLayerBottomLevelMaintainLayerOrder(value);
            }
            else
            {
                SetLayerBottomLevelFreeLayerOrder(value);
            }
        });    }

    #endregion

    #region IDrawingBase Members

    public override void OnBeginDrag(IProjection projection, Point3D aBeginDragDropPoint, bool isIndividualDrag)
    {
        // All three flags are cleared first, so a leftover state from an earlier drag cannot
        // combine with the new one.
        draggingTop = draggingBottom = draggingWhole = false;
        // The top is tested before the bottom. When both borders are within the margin on screen,
        // as for a very thin layer, the drag picks the top. A press on neither border drags the
        // whole layer.
        if (IsPointTop(projection, aBeginDragDropPoint))
        {
            draggingTop = true;
            return;
        }

        if (IsPointBottom(projection, aBeginDragDropPoint))
        {
            draggingBottom = true;
            return;
        }

        draggingWhole = true;
    }

    public override void OnEndDrag(IProjection projection, Point3D aCurrentDragPoint, Vector3D aVect3D)
    {
        draggingTop = draggingBottom = draggingWhole = false;
    }

    public override void UpdateDataDragDrop(Point3D beginDragPoint, Vector3D vector)
    {
        if (CanDragDrop())
        {
            // Only the vertical component of the drag is used, and nothing happens while it is
            // zero or once HasBeenUpdated is set.
            var z = vector.Z;
            if (!HasBeenUpdated && z != 0)
            {
                var layer = soilLayerSurface.SoilLayer;
                if (draggingTop)
                {
                    var bottomLevel = layer.BottomLevel;
                    var maxLevel = layer.TopLevel + z;
                    // The top is being dragged below the bottom. Example: top 10, bottom 5 and z =
                    // -7 give maxLevel 3. With maintained order the bottom becomes 3 and the top
                    // becomes 5, and the drag then continues as a bottom drag.
                    if (maxLevel < bottomLevel)
                    {
                        if(layer.MaintainLayerOrder)
                        {
                            SetLayerBottomLevel(maxLevel);
                            SetLayerTopLevel(bottomLevel);
                        }
                        else
                        {
                            SetLayerTopLevel(maxLevel);
                        }
                        draggingTop = false;
                        draggingBottom = true;
                    }
                    else
                    {
                        SetLayerTopLevel(maxLevel);
                    }
                }
                else if (draggingBottom)
                {
                    var layerBottom = layer.BottomLevel;
                    var layerTop = layer.TopLevel;
                    var minLevel = layerBottom + z;

                    // This mirrors the top case. Example: bottom 5, top 10 and z = 8 give minLevel
                    // 13, so with maintained order the top becomes 13 and the bottom becomes 10,
                    // and the drag continues as a top drag.
                    if (minLevel > layerTop)
                    {
                        if(layer.MaintainLayerOrder)
                        {
                            SetLayerTopLevel(minLevel);
                            SetLayerBottomLevel(layerTop);
                        }
                        else
                        {
                            SetLayerBottomLevel(minLevel);
                        }
                        draggingTop = true;
                        draggingBottom = false;
                    }
                    else
                    {
                        SetLayerBottomLevel(minLevel);
                    }
                }
                else if (draggingWhole)
                {
                    layer.Translate(z);
                }
            }
        }
    }

    public override void SetDataObject(object aDataObject)
    {
        base.SetDataObject(aDataObject);
        // The base class receives the object first. The `as` cast leaves soilLayerSurface null for
        // any other type.
        soilLayerSurface = aDataObject as SoilLayerSurface;
    }

    public override void Draw3D(GraphicsInfo info)
    {
        base.Draw3D(info);

        DrawExtendedSoilLayer(info);

        DrawHoveredGraphics(info);
    }

    #endregion

    private void SetLayerTopLevelMaintainLayerOrder(double value)
    {
        var soilLayer = soilLayerSurface.SoilLayer;

        // A layer outside any profile has no neighbours to adjust, so only its own top is set.
        if(soilLayer.SoilProfile == null)
        {
            soilLayer.TopLevel = value;
            return;
        }

        var changesUp = value > soilLayer.TopLevel;

        var prevLayer = soilLayer.LayerAbove();
        var originalBottom = soilLayer.BottomLevel;

        // A raised top is covered when it goes above the top of the layer above. A lowered top is
        // covered when it goes below this layer's own bottom.
        var getsCovered = changesUp
            ? prevLayer is not null && value > prevLayer.TopLevel
            : value < originalBottom;

        if (!getsCovered)
        {
            soilLayer.TopLevel = value;
            return;
        }

        if (changesUp)
        {
            // Every layer above whose top lies below the new value has its top lifted to that
            // value. Example: the layer above has top 10 and this layer moves from 8 to 12, so
            // both tops become 12.
            foreach (var layer in soilLayer.AllLayersAbove().Where(l => l.TopLevel < value))
            {
                DataEventPublisher.BeforeChange(layer, "TopLevel");
                layer.TopLevel = value;
            }
            soilLayer.TopLevel = value;
        }
        else
        {
            // Lowering works the same way downward. Each layer below whose top is above the new
            // value is lowered to it, and BeforeChange is raised for it first.
            foreach (var layer in soilLayer.AllLayersBelow().Where(lay => lay.TopLevel > value))
            {
                DataEventPublisher.BeforeChange(layer, "TopLevel");
                layer.TopLevel = value;
            }

            // When there is no layer above, the top takes the bottom recorded before the loop
            // rather than the requested value.
            soilLayer.TopLevel = prevLayer is null ? originalBottom : value;

            var profile1D = soilLayer.SoilProfile;
            // The profile bottom is only ever lowered here, so that it stays at or below the new
            // value.
            if (profile1D.BottomLevel > value)
            {
                profile1D.BottomLevel = value;
            }
        }
    }

    private void SetLayerTopLevelFreeLayerOrder(double value)
    {
        var soilLayer = soilLayerSurface.SoilLayer;

        if (soilLayer.SoilProfile is null)
        {
            soilLayer.TopLevel = value;
            return;
        }

        var layersBelow = soilLayer.AllLayersBelow();

        var newTop = value;
        var newBot = soilLayer.BottomLevel;
        // Overlap means the new top lies below the layer's current bottom. Any other value is
        // simply assigned.
        var wouldOverlap = newTop < newBot;

        if (!wouldOverlap)
        {
            soilLayer.TopLevel = value;
            return;
        }

        // With no layers below, the layer's top drops to the old profile bottom and the profile
        // bottom becomes the requested value.
        if (!layersBelow.Any())
        {
            soilLayer.TopLevel = soilLayer.SoilProfile.BottomLevel;
            soilLayer.SoilProfile.BottomLevel = value;
            return;
        }

       

        // If there are layers below, find the next one and insert

        var lowestLayer = layersBelow[0];

        // The layer exchanges top levels with the first entry of AllLayersBelow.
        var originalTop = lowestLayer.TopLevel;
        lowestLayer.TopLevel = soilLayer.TopLevel;
        soilLayer.TopLevel = originalTop;

        // The second entry's top, or otherwise the profile bottom, then takes the requested value.
        if (layersBelow.Count >= 2)
        {
            var secondLowestLayer = layersBelow[1];
            secondLowestLayer.TopLevel = value;
        }
        else
        {
            soilLayer.SoilProfile.BottomLevel = value;
        }

    }

    private void SetLayerBottomLevelMaintainLayerOrder(double value)
    {
        var soilLayer = soilLayerSurface.SoilLayer;
        // The top is captured before BottomLevel is assigned, because the branch with no layers
        // below uses the old value.
        var oldTop = soilLayer.TopLevel;

        if (soilLayer.SoilProfile is null)
        {
            return;
        }

        // The list of layers below is taken before the bottom changes.
        var layersBelow = soilLayer.AllLayersBelow();

        soilLayer.BottomLevel = value;

        if (layersBelow.Any())
        {
            // Each layer below whose top lies above the new bottom is lowered to it. ToList fixes
            // the selection before the tops are modified.
            foreach (var layer in layersBelow.Where(l => l.TopLevel > value).ToList())
            {
                layer.TopLevel = value;
            }
        }
        else if (value > oldTop)
        {
            foreach (var layer in soilLayer.AllLayersAbove().Where(l => value > l.TopLevel))
            {
                layer.TopLevel = value;
            }

            soilLayer.TopLevel = value;

            soilLayer.SoilProfile.BottomLevel = oldTop;

            return;
        }
        else
        {
            // Otherwise the lowest layer's bottom is the profile bottom, so that is what moves.
            soilLayer.SoilProfile.BottomLevel = value;
        }

    }

    private void SetLayerBottomLevelFreeLayerOrder(double value)
    {
        var soilLayer = soilLayerSurface.SoilLayer;

        if (soilLayer.SoilProfile is null)
        {
            return;
        }

        var layerBelow = soilLayer.LayerBelow();
        if (layerBelow is not null)
        {
            // In free order the bottom is expressed as the top of the next layer down.
            layerBelow.TopLevel = value;
        }
        else if (value > soilLayer.TopLevel)
        {
            // If there is no layer below, push original bottom
            soilLayer.SoilProfile.BottomLevel = soilLayer.TopLevel;
            soilLayer.TopLevel = value;
        }
        else
        {
            soilLayer.SoilProfile.BottomLevel = value;
        }
    }

    /// <summary>
    /// Is the given point within the top border of this soil layer?
    /// </summary>
    /// <param name="projection"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    private bool IsPointTop(IProjection projection, Point3D point)
    {
        return IsPointWithinVerticalMargin(projection, point, soilLayerSurface.SoilLayer.TopLevel);
    }

    /// <summary>
    /// Is the given point within the bottom border of this soil layer?
    /// </summary>
    /// <param name="projection"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    private bool IsPointBottom(IProjection projection, Point3D point)
    {
        return IsPointWithinVerticalMargin(projection, point, soilLayerSurface.SoilLayer.BottomLevel);
    }

    private static bool IsPointWithinVerticalMargin(IProjection projection, Point3D point1, double height)
    {
        // Both points are mapped to the screen. Only their Y values are compared, so x does not
        // matter and the level is projected at x = 0.
        var p1 = projection.ConvertToScreen(point1.GetPointXZ());
        var p2 = projection.ConvertToScreen(new Point2D(0, height));
        var distance = Math.Abs(p1.Y - p2.Y);
        // The test is strict: a distance of exactly 8 pixels is outside the margin.
        return distance < BorderMargin;
    }

    #region Hovered mouse graphics

    private void DrawHoveredGraphics(GraphicsInfo info)
    {
        var hovered = info.Hovered;
    }

    /// <summary>
    /// Gets x coordinates of the points where the <paramref name="line"/> intersects with
    /// a <paramref name="height"/>.
    /// </summary>
    /// <param name="line"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    private static List<double> GetSurfaceLineBoundaryIntersectionsXs(GeometryPointString line, double height)
    {
        var result = new List<double>();
        // The search starts at double.MinValue. Each x found becomes the start of the next search,
        // and the loop ends only when GetXAtZ returns NaN.
        var xS = double.MinValue;
        double x;
        // This finds all intersections
        while (!double.IsNaN(x = line.GetXAtZ(height, xS)))
        {
            result.Add(x);
            xS = x;
        }

        return result;
    }

    private static List<double> GetBoundaryLineSectionsWithinLayer(GeometryPointString line, double height)
    {
        // The end points of the line are added to the crossings when the line lies at or above the
        // height there. The min x is put at the front, and the max x is then put at the front
        // before it.
        var xs = GetSurfaceLineBoundaryIntersectionsXs(line, height);

        var minX = line.GetMinX();
        if (line.GetZAtX(minX) >= height)
        {
            xs.Insert(0, minX);
        }

        var maxX = line.GetMaxX();
        if (line.GetZAtX(maxX) >= height)
        {
            xs.Insert(0, maxX);
        }

        return xs;

    }


    private void DrawLineAtSurfaceBoundary(GraphicsInfo info, bool top)
    {
        var geometry = soilLayerSurface.SoilSurfaceProfile.SurfaceLine;
        if(geometry is null)
        {
            return;
        }

        // The dashed line is drawn at the layer's top or bottom level, depending on which border
        // is meant.
        var height = top ? soilLayerSurface.SoilLayer.TopLevel : soilLayerSurface.SoilLayer.BottomLevel;
        var xs = GetBoundaryLineSectionsWithinLayer(geometry, height);

        DrawingSupport.Pen3D(DashStyle.Dash, GetThickness(info), Color.Black);

        // The x values are used in pairs (0–1, 2–3, …) to form segments, and an unpaired last
        // value is not drawn.
        for (var i = 0 ; i + 1 < xs.Count; i+=2)
        {
            var x1 = xs[i];
            var x2 = xs[i+1];

            var p1 = GetScaled3DPoint(info.Projection, new Point3D(x1, 0, height));
            var p2 = GetScaled3DPoint(info.Projection, new Point3D(x2, 0, height));

            DrawingSupport.Line3D(p1, p2);
        }
    }

    private void DrawBottomHoveredGraphics(GraphicsInfo info)
    {
        DrawLineAtSurfaceBoundary(info, false);
    }

    private void DrawTopHoveredGraphics(GraphicsInfo info)
    {
        DrawLineAtSurfaceBoundary(info, true);
    }

    private void DrawWholeHoveredGraphics(GraphicsInfo info)
    {
        DrawBottomHoveredGraphics(info);
        DrawTopHoveredGraphics(info);
    }
    #endregion

    private void DrawExtendedSoilLayer(GraphicsInfo info)
    {
        // Nothing is extended without a surface line, and the extension also needs SurfaceLine2
        // with GeometryMustContainPoint set.
        if (soilLayerSurface.SoilSurfaceProfile is null || soilLayerSurface.SoilSurfaceProfile.SurfaceLine is null)
        {
            return;
        }
        
        var surfaceline2 = soilLayerSurface.SoilSurfaceProfile.SurfaceLine2;
        if(surfaceline2 is not null && surfaceline2.CharacteristicPoints.GeometryMustContainPoint)
        {

            if (DrawingSurfaceLine2.DrawToPositiveInfinity)
            {
                DrawToPositiveInfinity(info);
            }

            if (DrawingSurfaceLine2.DrawToNegativeInfinity)
            {
                DrawToNegativeInfinity(info);
            }
        }

    }

    private void DrawToPositiveInfinity(GraphicsInfo info)
    {
        DrawFromExtremumToInfinity(info, true);
    }

    private void DrawToNegativeInfinity(GraphicsInfo info)
    {
        DrawFromExtremumToInfinity(info, false);
    }

    private void DrawFromExtremumToInfinity(GraphicsInfo info, bool toPositive)
    {
        // The fill uses a lighter shade of the layer colour, which sets it apart from the layer
        // itself.
        var fillingColor = DrawingSupport.GetLighterColor(GetColor(info));
        SetDrawingProperties(info, fillingColor);

        // The extension starts at the surface line's largest x when extending to the right, or its
        // smallest x when extending to the left.
        var xCoordinate = toPositive ? soilLayerSurface.SoilSurfaceProfile.SurfaceLine.GetMaxX() : soilLayerSurface.SoilSurfaceProfile.SurfaceLine.GetMinX();

        var verticalCoordinates = GetPointsAtX(xCoordinate);
        // At least two outline points must lie exactly at that x to give a vertical edge.
        if (verticalCoordinates.Count < 2)
        {
            return;
        }

        // Sorting by ascending Z puts the point with the smaller Z first. The rectangle spans the
        // Z of the two lowest points at that x.
        var parallel = verticalCoordinates.OrderBy(p => p.Z).Take(2).ToArray();
        
        var higherPoint = parallel[0].GetPoint3D(); 
        var lowerPoint = parallel[1].GetPoint3D();
        // The far edge is placed at x = ±4E7, so that it lies far beyond the drawn geometry.
        var farX = new Point3D( toPositive ? 4E7 : -4E7 , higherPoint.Y, higherPoint.Z);


        var y1 = lowerPoint.Z;
        var y2 = higherPoint.Z;
        var x1 = toPositive ? higherPoint.X : farX.X;
        var x2 = toPositive ? farX.X : higherPoint.X;
        var p1 = new Point3D(x1, 0, y1);
        var p2 = new Point3D(x2, 0, y2);

        // Example to the right: points at x = 100 with Z -5 and 2 give a rectangle from (100, 2)
        // to (4E7, -5) before scaling.
        var p1Scaled = GetScaled3DPoint(info.Projection, p1);
        var p2Scaled = GetScaled3DPoint(info.Projection, p2);
        // After scaling, the screen x is clamped to the range from −Width to 2·Width. This keeps
        // the huge far coordinate within drawable pixel values.
        p1Scaled.X = Math.Max(p1Scaled.X, -info.Width);
        p2Scaled.X = Math.Min(p2Scaled.X, 2 * info.Width);


        DrawingSupport.Rectangle3D(p1Scaled, p2Scaled);
    }

    private List<GeometryPoint> GetPointsAtX(double x)
    {
        var result = new List<GeometryPoint>();

        var obj = GetDataObject();
        if(obj is not SoilLayer2D layerSurface)
        {
            return result;
        }
        if(layerSurface.GeometricObject is not GeometrySurface surface)
        {
            return result;
        }

        // X is compared for exact equality, so only outline points at precisely the surface line's
        // end x are returned.
        return surface.OuterLoop.Points.Where(p => p.X == x).ToList();
    }

    private bool CanDragDrop()
    {
        // Drags are ignored when the SoilLayer property of the current surface is disabled.
        return soilLayerProperty.IsEnabled(soilLayerSurface);
    }
}
