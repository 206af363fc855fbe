namespace Quarovan.DSoilModel.Forms
{
    using System;
    using Quarovan.Geotechnics.Soils;
    using Quarovan.Standard.Forms;

    public partial class DSoilModelSegmentGeometryEditor
    {
        /// <summary>
        /// Shows the segment as a length profile: a flat geometry from 0 to the segment length with the
        /// segment's CPTs and borings at their offsets, its bottom lowered to the deepest of them. The same
        /// segment is drawn again only when forceUpdate is set.
        /// </summary>
        private void ShowSoilProfile2DInternal(SoilSegment segment, bool forceUpdate)
        {
            if (!forceUpdate && this.selectedProfile2D != null && this.selectedSegment == segment)
            {
                return;
            }
            this.Clear();
            var profile = new SoilProfile2D { Name = segment.Name, Geometry = this.CreateGeometryForSegment(segment) };
            var bottom = this.AddCptAndBoringLookUpsFromSegment(segment, profile);
            if (bottom != double.MaxValue)
            {
                profile.Geometry.Bottom = Math.Min(profile.Geometry.Bottom, bottom);
            }
            this.AddSoilProfile2D(profile);
            this.spatialEditor.EmptySelection = new EmptyShape(profile);
            this.spatialEditor.Refresh();
            this.spatialEditor.ZoomToExtents(true);
        }
    }
}
