using Quarovan.Standard.Attributes;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Units;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Quarovan.Geographic
{
	// named "GeographicString" rather than "GeographicLineString"
	// in order to prevent conflicts with the class Quarovan.Mathematics.Geometrics.LineString

	/// <summary>
	/// A list of points representing an arbitrary shape in a geographically type way
	/// </summary>
	public class GeographicString : IGeographicString
	{
		private double length;
		private readonly List<IGeographicPoint> points = new List<IGeographicPoint>();

		public GeographicString()
		{
		}

		/// <summary>
		/// Adds the given points themselves to the list, not copies of them.
		/// </summary>
		public GeographicString(IEnumerable<IGeographicPoint> points)
			: this()
		{
			Points.AddRange(points);
		}

		/// <summary>
		/// Read/Write access to the points as a WKT string
		/// </summary>
		[Browsable(false)]
		[XmlElement("Points")]
		[XmlOldName("WKT")]
		public virtual string PointsWKT
		{
			get => WKTSupport.GetWKT(this);
			// Setting appends to the existing points instead of replacing them, so assigning twice
			// duplicates them.
			set => Points.AddRange(WKTSupport.GetGeographic(value));
		}

		[Unit(UnitType.Length)]
		[Format("F2")]
		public double Length
		{
			get
			{
				// Zero also means "not computed", so a real zero-length string is summed again on
				// every call; points added after the first read never update the cached value.
				if (length == 0 && Points.Count > 1)
				{
					for (int i = 1; i < Points.Count; i++)
					{
						var dx = Points[i].X - Points[i - 1].X;
						var dy = Points[i].Y - Points[i - 1].Y;
						length += Math.Sqrt((dx * dx) + (dy * dy));
					}
				}

				return length;
			}
		}

		/// <summary>
		/// Use <see cref="Points"/> to add geographic points.
		/// </summary>
		[XmlIgnore]
		public virtual IList<IGeographicPoint> Points
		{
			get { return points; }
		}

		public IGeographicPoint GetPointAtOffset(double offset)
		{
			// Goes through the shared helper instance, which must be set first.
			return GeographicHelper.Instance.FindGeographicPointByOffsetOnLine(offset, this);
		}

		public IEnumerable<IGeographicPoint> GetPointBetweenOffsets(double beginOffset, double endOffset)
		{
			return GeographicHelper.Instance.GetPointsBetweenOffsets(beginOffset, endOffset, this);
		}

		public double GetOffset(IGeographicPoint point)
		{
			return GeographicHelper.Instance.GetOffsetOnGeographicLineString(point, this);
		}
	}
}
