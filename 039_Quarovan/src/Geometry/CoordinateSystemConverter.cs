using System;

namespace Quarovan.Geometry
{
    public class CoordinateSystemConverterException : Exception
    {
        public CoordinateSystemConverterException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Maps global XY map coordinates onto the local X of a reference line and back. Nearly every
    /// member throws until a reference has been defined.
    /// </summary>
    public class CoordinateSystemConverter
    {
        private double cosAlpha;
        private double endX;
        private double endY;

        private bool isGlobalXYZDefined;
        private double length;

        private double sinAlpha;
        private double startX;
        private double startY;

        public double CosAlpha
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return cosAlpha;
            }
        }

        public double SinAlpha
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return sinAlpha;
            }
        }

        public double XStart
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return startX;
            }
        }

        public double YStart
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return startY;
            }
        }

        public double XEnd
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return endX;
            }
        }

        public double YEnd
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return endY;
            }
        }

        public double Length
        {
            get
            {
                ThrowIfGlobalXYZNotDefined();
                return length;
            }
        }

        public bool ConvertedToLocal { get; private set; }

        /// <summary>
        ///     Call this function to set the global reference of the local reference system debased on its begin and end of a linr.
        ///     This line is usally the bottom line of the soil or structure.
        /// </summary>
        public void DefineGlobalXYZBasedOnLine(GeometryPointString globalLine)
        {
            // The reference runs from the first to the last point of the line. An empty line
            // throws, and intermediate points are ignored.
            var begin = globalLine.Points[0];
            var end = globalLine.Points[globalLine.Points.Count - 1];

            var dx = end.X - begin.X;
            var dy = end.Y - begin.Y;

            // Example: begin (0,0), end (3,4) gives length 5, cos 0.6 and sin 0.8. If begin and
            // end coincide, length is 0 and both become NaN.
            length = Math.Sqrt(dx * dx + dy * dy);
            cosAlpha = dx / length;
            sinAlpha = dy / length;
            startX = begin.X;
            startY = begin.Y;
            endX = end.X;
            endY = end.Y;
            isGlobalXYZDefined = true;
        }

        /// <summary>
        ///     When global x, y and angle are saved from exchange, you can use those geometry properties to ffine the
        ///     CoordinateSystemConverter
        /// </summary>
        [Obsolete]
        public void DefineLocalXZBasedOnSavedProperties(double originalX, double originalY, double angle)
        {
            // The angle is in radians, as Math.Cos expects. End and length are left unchanged by
            // this overload.
            cosAlpha = Math.Cos(angle);
            sinAlpha = Math.Sin(angle);
            startX = originalX;
            startY = originalY;
            isGlobalXYZDefined = true;
        }

        /// <summary>
        ///     Call this funxtion to modify global point.
        ///     The modified point will be in the local reference system belong to the soil or structure.
        ///     This local reference system based on the global line defining the reference
        /// </summary>
        public void ConvertGlobalXYZToLocalXZ(GeometryPoint globalPoint)
        {
            ThrowIfGlobalXYZNotDefined();
            // Only X is replaced, and Y is zeroed, so the point's Z is kept as the local height.
            globalPoint.X = GetLocalXForGlobalPoint(globalPoint);
            globalPoint.Y = 0;
        }

        /// <summary>
        ///     Call this function to modify the global line. The moydified line will be in the local reference system of the
        ///     soil or structure.
        ///     This local reference system based on the global line used in the converter.
        /// </summary>
        public void ConvertGlobalXYZToLocalXZ(GeometryPointString globalLine)
        {
            // The first line converted becomes the reference itself. Later lines reuse the
            // existing reference, so call order matters.
            if (!isGlobalXYZDefined)
            {
                DefineGlobalXYZBasedOnLine(globalLine);
            }
            else
            {
                ThrowIfGlobalXYZNotDefined();
            }

            foreach (var point in globalLine.Points)
            {
                ConvertGlobalXYZToLocalXZ(point);
            }

            // The flag is set only after every point has been converted. An exception partway
            // through leaves the line partly converted.
            ConvertedToLocal = true;
        }

        /// <summary>
        ///     Convert local points to gobal points by using global reference as base
        /// </summary>
        public void ConvertLocalXZToGlobalXYZ(GeometryPoint localPoint)
        {
            ThrowIfGlobalXYZNotDefined();
            // Projects along the reference direction from its start. Example: local X 5 with cos
            // 0.6 and sin 0.8 from (0,0) gives (3,4).
            var xAbs = localPoint.X * cosAlpha + startX;
            var yAbs = localPoint.X * sinAlpha + startY;
            localPoint.X = xAbs;
            localPoint.Y = yAbs;
        }

        public void ConvertLocalXZToGlobalXYZ(GeometryPointString localLine)
        {
            ThrowIfGlobalXYZNotDefined();
            foreach (var localPoint in localLine.Points)
            {
                ConvertLocalXZToGlobalXYZ(localPoint);
            }
        }

        private double GetLocalXForGlobalPoint(GeometryPoint globalPoint)
        {
            var dXabs = globalPoint.X - startX;
            var dYabs = globalPoint.Y - startY;
            // Dividing by a small cos or sin amplifies error, so the formula with the larger
            // component is preferred. When both components are at least 0.4, the two estimates are
            // averaged. A point off the reference line yields the averaged estimate rather than an
            // exact projection.
            var xLocalByXAbs = dXabs / cosAlpha;
            if (Math.Abs(sinAlpha) < 0.4)
            {
                return xLocalByXAbs;
            }

            var xLocalByYAbs = dYabs / sinAlpha;
            if (Math.Abs(cosAlpha) < 0.4)
            {
                return xLocalByYAbs;
            }

            return (xLocalByXAbs + xLocalByYAbs) / 2;
        }

        private void ThrowIfGlobalXYZNotDefined()
        {
            if (!isGlobalXYZDefined)
            {
                throw new CoordinateSystemConverterException("Global reference coordinate system is not defined");
            }
        }
    }
}
