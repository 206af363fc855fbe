/*
 * Event data that holds a pixel point, a world-space point and a list of shapes, all fixed in the
 * constructor and exposed only through read-only properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms.DExpress
{
    public class GeometryEditorEventArgs : EventArgs
    {
        private readonly Point mousePosition;
        private readonly Point2D worldPosition;
        private readonly List<IShape> objects;

        public GeometryEditorEventArgs(Point mousePosition, Point2D worldPosition, List<IShape> objects)
        {
            this.mousePosition = mousePosition;
            this.worldPosition = worldPosition;
            this.objects = objects;
        }

        public Point MousePosition
        {
            get { return mousePosition; }
        }

        public Point2D WorldPosition
        {
            get { return worldPosition; }
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, so any handler that adds or removes shapes
        /// changes the list that the sender passed in.
        /// </summary>
        public List<IShape> Objects
        {
            get { return objects; }
        }
    }
}
