/*
 * Base shape that keeps a world location and size and derives the screen Location and Size from
 * them through its projection. Setting WorldLocation or WorldSize converts immediately. A
 * projection assigned through CoordinateSystem is watched so that its Apply recomputes both.
 * Subclasses store the outline they draw in the protected path, which hit testing and extents then
 * use; until something is drawn, neither finds anything. The remaining members are no-op defaults
 * for subclasses to override.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Quarovan.Mathematics;

namespace Quarovan.Standard.Forms
{
    public class Shape : IShape
    {
        /// <summary>
        /// Screen-space outline from the last Draw; null until a subclass draws.
        /// </summary>
        protected GraphicsPath path;
        #region IShape Members

        public Point Location { get; set; } = new Point(0, 0);
        public Size Size { get; set; } = new Size(40, 40);

        public Color ForeColor { get; set; } = Color.Black;

        public Color BackColor { get; set; } = Color.Transparent;

        /// <summary>
        /// The default projection set here is not subscribed; only one assigned through the
        /// property updates Location and Size on Apply.
        /// </summary>
        private IProjection coordinateSystem = new Projection();
        /// <summary>
        /// Sets the projection to be used for converting the world coordinates to screen coordinates at the same time subscribing to its 
        /// changes, so the screen locations can also be updated accordingly.
        /// </summary>
        public IProjection CoordinateSystem
        {
            get
            {
                return coordinateSystem;
            }
            set
            {
                coordinateSystem = value;
                coordinateSystem.CoordinateSystemChanged += coordinateSystem_CoordinateSystemChanged;
            }
        }

        private Point2D worldLocation = new Point2D(0, 0);
        public Point2D WorldLocation 
        {
            get 
            {
                return worldLocation;
            }
            set 
            {
                worldLocation = value;
                // Converted with whichever projection is current, so assign CoordinateSystem
                // before the world values.
                Location = coordinateSystem.ConvertToScreen(worldLocation); 
            }
        }

        private SizeF worldSize = new SizeF(40, 40);
        public SizeF WorldSize
        {
            get
            {
                return worldSize;
            }
            set
            {
                worldSize = value;
                Size = coordinateSystem.ConvertToScreen(worldSize);
            }
        }

        public Shape()
        {
            // Field initializers have run by now, so the default projection converts this to
            // 400×-400 screen pixels.
            WorldSize = new SizeF(40, 40);
            ForeColor = Color.Black;
            BackColor = Color.Transparent;
        }

        public virtual bool CanResize 
        { 
            get { return true; }
        }

        /// <summary>
        /// The Layer setting can be used to set to which level a shape belongs, for instance if a shape is selected
        /// that covers multiple levels 
        /// </summary>
        public virtual int Layer { get; set; }

        #endregion

        #region IShape Members


        public virtual object DataObject { get; set; }

        public virtual void AddPoint(Point2D point)
        {
            
        }

        /// <summary>
        /// Base shapes expose no data items and refuse drops.
        /// </summary>
        public virtual IEnumerable<object> DataItemAt(Point point, Projection projection)
        {
            return null;
        }

        public virtual bool AllowDrop(object data)
        {
            return false;
        }

        public virtual void Drop(object data)
        {
        }

        #endregion

        #region IDrawable Members

        public virtual bool ContainsPoint(IProjection projection, Point point)
        {
            // Only points on the outline drawn with a 3-pixel pen count as hits; the filled
            // interior does not.
            return path != null && path.IsOutlineVisible(point, new Pen(Color.Black, 3));
        }


        public virtual Rectangle? GetExtents(IProjection projection)
        {
            if (path != null)
            {
                var bounds = path.GetBounds();
                // Bounds are rounded to whole pixels.
                return new Rectangle(Convert.ToInt32(bounds.Left), Convert.ToInt32(bounds.Top),
                                     Convert.ToInt32(bounds.Width), Convert.ToInt32(bounds.Height));
            }

            return null;
        }

        public virtual void Draw(GraphicsInfo info)
        {
        }

        public virtual void DrawLabel(GraphicsInfo info)
        {
        }

        #endregion

        #region IMovable Members

        public virtual void Move(IProjection projection, Point2D startPosition, SizeF worldSize)
        {
            // Shifts the world location by the world delta, which re-derives Location: (1, 2)
            // moved by (0.5, -1) becomes (1.5, 1).
            WorldLocation = new Point2D(WorldLocation.X + worldSize.Width, WorldLocation.Y + worldSize.Height);
        }

        public virtual void BeginMove(IProjection projection, Point2D startPosition)
        {
        }
        
        public virtual CardinalDirection GetCardinalDirectionOnEdgeContainingPoint(Point point)
        {
            return CardinalDirection.None;
        }

        public virtual void EndMove(IProjection projection, Point2D startPosition, SizeF worldSize)
        {
        }

        #endregion

        #region Event Handlers

        void coordinateSystem_CoordinateSystemChanged(object sender, EventArgs e)
        {
            // Uses the stored world values, so screen values follow any change of scale or offset.
            Location = coordinateSystem.ConvertToScreen(worldLocation);
            Size = coordinateSystem.ConvertToScreen(worldSize);
        }

        #endregion
    }
}
