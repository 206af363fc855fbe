namespace Quarovan.Geometry.Forms
{
    /// <summary>
    /// Layers of drawing objects used by more than one drawing; a lower layer is drawn later, on
    /// top, and is hit first.
    /// </summary>
    public enum DrawingObjectLayerIndex
    {
        SurfaceLine = -20,
        SoilSurface = 10
    }
}
