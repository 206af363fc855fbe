/*
 * A segment between two points of type T that can compute where it crosses another segment; the
 * new() constraint lets the crossing point be created as a new T.
 */
using System;

namespace Quarovan.Geo.Common.Geometry
{
    public class Line<T> where T : Point2D, new()
    {        
        #region Constructor
        /// <summary>
        /// default(T) is null because T is a Point2D class, so Start and End stay null until
        /// assigned.
        /// </summary>
        public Line()
            : this(default(T), default(T))
        {
        }
        public Line(T start, T end)
        {
            Start = start;
            End = end;
        }
        #endregion

        #region Properties

        public T Start { get; set; }

        public T End { get; set; }

        #endregion

        #region Public Methods

        #region IntersectsXZ

        public bool IntersectsZ(Line<T> line, out T intersectionPoint)
        {
            return Intersects(line, out intersectionPoint);
        }

        #endregion

        #endregion

        #region Private Methods

        #region Intersects
        /// <summary>
        /// Solves Start + u1·d1 = line.Start + u2·d2, and both u1 and u2 must lie from 0 to 1, so
        /// touching at an end point counts. Parallel or collinear segments give d = 0 and return
        /// false. Example: (0,0)-(2,2) against (0,2)-(2,0) gives d = -8, u1 = u2 = 0.5 and the
        /// point (1,1).
        /// </summary>
        private bool Intersects(Line<T> line, out T intersectionPoint)
        {
            intersectionPoint = default(T);
            double d1X = End.X - Start.X;
            double d2X = line.End.X - line.Start.X;
            double d1Z = End.Z - Start.Z;
            double d2Z = line.End.Z - line.Start.Z;
            double z1 = Start.Z;
            double z2 = line.Start.Z;
            double d = (d1X * d2Z) - (d1Z * d2X);
            if (Math.Abs(d) > 0.0)
            {
                double u1 = (d2X * (z1 - z2) - d2Z * (Start.X - line.Start.X)) / d;
                if ((u1 >= 0.0) && (u1 <= 1.0))
                {
                    double u2 = (d1X * (z1 - z2) - d1Z * (Start.X - line.Start.X)) / d;
                    if ((u2 >= 0.0) && (u2 <= 1.0))
                    {
                        intersectionPoint = new T {X = Start.X + u1 * d1X, Z = z1 + u1 * d1Z};
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion


        #endregion
    }
}
