/*
 * Abstract base for geometry objects that keeps a name and a description and pushes changes to
 * either through SetAndNotify2, but only when the new text differs from the stored one. It also
 * supplies defaults that derived types override: no bounds, no contained point, and the object
 * itself as its geometry object.
 */
using System;
using System.ComponentModel;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Mathematics;
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geometry
{
    [Serializable]
    [Impact(Impact.Computation)]
    public abstract class GeometryObject : IGeometryObject, IName
    {
        /// <summary>
        /// Field for <see cref="Description" />
        /// </summary>
        protected string description = string.Empty;

        public virtual string Description
        {
            get { return this.description; }
            set
            {
                if (value != this.description)
                {
                    this.SetAndNotify2(out this.description, value, go => go.Description, true);
                }
            }
        }

        protected string name = "";
        [PropertyOrder(0, 0)]
        [Label("Name")]
        [Description("Textual identification")]
        [Impact(Impact.Descriptive)]
        [ReadOnly(true)]
        public virtual string Name
        {
            get { return this.name; }
            set
            {
                if (value != this.name)
                {
                    this.SetAndNotify2(out this.name, value, go => go.Name, true);
                }
            }
        }

        /// <summary>
        /// Writes the field directly, so unlike the Name setter it sends no change notification,
        /// even when the name changes.
        /// </summary>
        public virtual void SetName(string newName)
        {
            this.name = newName;
        }

        public virtual GeometryObject GetGeometryObject()
        {
            return this;
        }

        public virtual GeometryBounds GetGeometryBounds()
        {
            // Null means this object has no bounds of its own; callers must handle it, and types
            // with coordinates override this.
            return null;
        }

        public virtual bool ContainsPoint(Point3D point, double tolerance)
        {
            return false;
        }

        public void Assign(GeometryObject aGeometryObject)
        {
            Name = aGeometryObject.Name;
        }

        public double RoundValue(double originalValue)
        {
            // Rounds to the nearest multiple of 0.001; for example 1.23456 / 0.001 = 1234.56,
            // which rounds to 1235 and gives about 1.235, subject to floating-point error.
            return Math.Round(originalValue/0.001)*0.001;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
