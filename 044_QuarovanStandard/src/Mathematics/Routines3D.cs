using System;

namespace Quarovan.Mathematics
{
    public static class Routines3D
    {
        /// <summary>
        /// The angle in degrees, 0 up to 360, turned anticlockwise in the X/Z plane from the
        /// direction point1 to point2 to the direction point3 to point4.
        /// </summary>
        public static double FindAngle(Point3D point1, Point3D point2, Point3D point3, Point3D point4)
        {
            var angle1 = Math.Atan2(point2.Z - point1.Z, point2.X - point1.X);
            var angle2 = Math.Atan2(point4.Z - point3.Z, point4.X - point3.X);
            var angle = (angle2 - angle1) * 180.0 / Math.PI;
            while (angle < 0)
            {
                angle += 360.0;
            }
            return angle >= 360.0 ? angle - 360.0 : angle;
        }
    }
}
