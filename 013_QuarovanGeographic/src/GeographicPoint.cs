using Quarovan.Mathematics;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using System;
using System.ComponentModel;

namespace Quarovan.Geographic
{
	/// <summary>
	/// This class defines a geographic point.
	/// </summary>
	/// <remarks>
	/// The primary and secondary coordinate in this class are defined in such a way that they
	/// match the adjoining point description. This ensures it being compatible with as many
	/// variations of dimensions in the world is possible, why? Because a primary and secondary
	/// coordinate can refer to X,Y in a flat grid (Quarovan grid), Longitude,Latitude in a round grid
	/// (Google grid), Easting and Northing in a UTM grid.
	/// </remarks>
	[TrackChanges]
	[XmlOldName("Quarovan.Standard.GeographicPoint")]
	public class GeographicPoint : Point2D, IGeographicPoint, ICloneable<IGeographicPoint>
	{
		/// <summary>
		/// Event name used for a combined change so listeners can tell it from separate X and Y
		/// changes.
		/// </summary>
		public const string SetCoordinateMemberName = "SetCoordinate";

		public GeographicPoint(double x, double y)
		{
			base.X = x;
			base.Y = y;
		}

		public GeographicPoint()
		{
		}

		private GeographicPoint(GeographicPoint geographicPoint)
		{
			base.X = geographicPoint.X;
			base.Y = geographicPoint.Y;
		}

		/// <summary>
		/// The primary position of the point.
		/// </summary>
		/// <preconditions>
		/// Value must be between -1000000 and 1000000
		/// </preconditions>
		[Unit(UnitType.Length)]
		[Minimum(-1e6, true, 1e-6)]
		[Maximum(1e6, true, 1e-6)]
		[PropertyOrder(1, 1)]
		[Label("X")]
		[Description("Horizontal primary coordinate")]
		[Format("F2")]
		public virtual double X
		{
			get => base.X;
			set
			{
				// Exact comparison here, unlike the tolerant Equals, so any different value is
				// stored and announced.
				if (value != X)
				{
					if (sendEvents)
					{
						DataEventPublisher.BeforeChange(this, "X");
					}
					base.X = value;
					// Marks the cached hash code stale; GetHashCode recomputes it on next use.
					dirty = true;
					if (sendEvents)
					{
						DataEventPublisher.AfterChange(this, "X");
					}
				}
			}
		}

		/// <summary>
		/// The secondary position of the point.
		/// </summary>
		/// <preconditions>
		/// Value must be between -1000000 and 1000000
		/// </preconditions>
		[Unit(UnitType.Length)]
		[Minimum(-1e6, true, 1e-6)]
		[Maximum(1e6, true, 1e-6)]
		[PropertyOrder(1, 2)]
		[Label("Y")]
		[Description("Horizontal secondary coordinate")]
		[Format("F2")]
		public virtual double Y
		{
			get => base.Y;
			set
			{
				if (value != Y)
				{
					if (sendEvents)
					{
						DataEventPublisher.BeforeChange(this, "Y");
					}
					base.Y = value;
					dirty = true;
					if (sendEvents)
					{
						DataEventPublisher.AfterChange(this, "Y");
					}
				}
			}
		}

		/// <summary>
		/// Method to set the X and Y value of this point
		/// </summary>
		/// <param name="newX">the new X</param>
		/// <param name="newY">the new Y</param>
		public virtual void SetCoordinate(double newX, double newY)
		{
			// Wraps both setters, so listeners see this pair of events around the individual X and
			// Y events.
			DataEventPublisher.BeforeChange(this, SetCoordinateMemberName);
			X = newX;
			Y = newY;
			DataEventPublisher.AfterChange(this, SetCoordinateMemberName);
		}

		public override bool Equals(object obj)
		{
			if (obj is IGeographicPoint other)
			{
				// NaN never equals itself, so a NaN coordinate matches only another NaN in the
				// same coordinate.
				if (double.IsNaN(X) || double.IsNaN(other.X) || double.IsNaN(Y) || double.IsNaN(other.Y))
				{
					bool bothXAreNaN = double.IsNaN(X) && double.IsNaN(other.X);
					bool bothYAreNaN = double.IsNaN(Y) && double.IsNaN(other.Y);
					return (bothXAreNaN || X.AlmostEquals(other.X)) && (bothYAreNaN || Y.AlmostEquals(other.Y));
				}

				// Tolerant equality is not consistent with the exact hash below, so equal points
				// may still land in different hash buckets.
				return X.AlmostEquals(other.X) && Y.AlmostEquals(other.Y);
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Only the exact type caches its hash; subclasses fall back to the base
			// implementation.
			if ((GetType() == typeof(GeographicPoint)))
			{
				if (dirty)
				{
					// Cached hash changes after X or Y is set, so a point mutated while in a hash
					// set or dictionary key can no longer be found.
					dirty = false;
					hashCode = 17;
					hashCode = (hashCode * 397) ^ X.GetHashCode();
					hashCode = (hashCode * 397) ^ Y.GetHashCode();
					return hashCode;
				}
				return hashCode;
			}
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return "Point (" + X.ToString() + " " + Y.ToString() + ")";
		}
		/// <summary>
		/// Copies only the coordinates into a plain GeographicPoint, even when called on a
		/// subclass.
		/// </summary>
		public virtual IGeographicPoint Clone()
		{
			return new GeographicPoint(this);
		}

		private int hashCode = 0;
		private readonly bool sendEvents = true;
		private bool dirty = true;
	}
}
