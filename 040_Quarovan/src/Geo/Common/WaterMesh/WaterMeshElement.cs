using System;

namespace Quarovan.Geo.Common.WaterMesh
{
    /// <summary>
    /// Triangle of the water mesh; pore pressure inside it is interpolated linearly from its three
    /// nodes.
    /// </summary>
    public class WaterMeshElement
    {
        public WaterMeshPoint Node1 { get; set; }
        public WaterMeshPoint Node2 { get; set; }
        public WaterMeshPoint Node3 { get; set; }

        /// <summary>
        /// Triangle must not collapse onto a line
        /// </summary>
        public bool HasArea()
        {
            var sideLength12 = SideLength(Node1, Node2);
            if (Math.Abs(sideLength12) < double.Epsilon)
            {
                return false;
            }

            var sideLength13 = SideLength(Node1, Node3);
            if (Math.Abs(sideLength13) < double.Epsilon)
            {
                return false;
            }

            var sideLength23 = SideLength(Node2, Node3);
            if (Math.Abs(sideLength23) < double.Epsilon)
            {
                return false;
            }

            // Compute the semi-perimeter
            double perimeter = 0.5 * (sideLength12 + sideLength13 + sideLength23);

            // A triangle has area only if every side is shorter than the semi-perimeter; e.g.
            // sides 1, 2, 3 give semi-perimeter 3, so 3 - 3 = 0 and the triangle collapses onto a
            // line.
            bool hasArea = perimeter - sideLength12 > 0 && perimeter - sideLength13 > 0 && perimeter - sideLength23 > 0;

            return hasArea;
        }

        /// <summary>
        /// Points within accuracy of a corner count as inside, so a point shared by several
        /// triangles is claimed by the first that is tested.
        /// </summary>
        public bool IsPointInElement(double x, double z, double accuracy = WaterMeshModel.MeshAccuracy)
        {
            // Problem with points directly on line. Eventhough the routine can handle slight offcenters,
            // the routine will fail on corner points, or points on the line. Safety acts. Walk around to check these two options.
            if (IsElementPoint(x, z, accuracy))
            {
                return true;
            }

            // Compute the cross products
            var z1 = (Node1.X - Node3.X) * (z - Node3.Z) - (Node1.Z - Node3.Z) * (x - Node3.X);
            // Each cross product gives the side of an edge the point lies on; a zero value means
            // the point is on that edge.
            var z2 = (Node2.X - Node1.X) * (z - Node1.Z) - (Node2.Z - Node1.Z) * (x - Node1.X);

            // If the sign is inequal, then the point is situated ouside the element
            if (z1 >= 0 == z2 >= 0 || Math.Abs(z1) <= double.Epsilon || Math.Abs(z2) <= double.Epsilon)
            {
                // If the total sum is 0, and the third cross product is equal then the point is on the boundary
                var z3 = (Node3.X - Node2.X) * (z - Node2.Z) - (Node3.Z - Node2.Z) * (x - Node2.X);
                // Inside when the third edge agrees in sign with the first two, or when the point
                // lies on the third edge.
                return Math.Abs(z3) < double.Epsilon || z3 < 0 == z1 + z2 <= 0;
            }

            return false;
        }

        /// <summary>
        /// Barycentric interpolation; only meaningful for a point inside the triangle. A triangle
        /// without area makes the divisor zero.
        /// </summary>
        public double GetTotalPorePressureAt(double x, double z)
        {
            // Points
            var x1 = Node1.X;
            var x2 = Node2.X;
            var x3 = Node3.X;
            var z1 = Node1.Z;
            var z2 = Node2.Z;
            var z3 = Node3.Z;

            // Compute the sum of the areas of the three sub triangles
            var area = (z2 - z3) * (x1 - x3) + (x3 - x2) * (z1 - z3);

            // Compute the weight of the first triangle 
            var weight1 = (z2 - z3) * (x - x3) + (x3 - x2) * (z - z3);
            // Weight is 1 at Node1 and 0 at Node2 and Node3; e.g. the centroid gets 1/3 for each
            // node.
            weight1 /= area;
            // Compute the weight of the second triangle 
            var weight2 = (z3 - z1) * (x - x3) + (x1 - x3) * (z - z3);
            weight2 /= area;
            // Compute the weight of the third triangle 
            var weight3 = 1 - weight1 - weight2;

            // Add up the weights to the target x, z location
            return Node1.TotalPorePressure * weight1 + Node2.TotalPorePressure * weight2 + Node3.TotalPorePressure * weight3;
        }

        /// <summary>
        /// Returns 0 for coincident nodes so HasArea can reject them before the semi-perimeter
        /// test.
        /// </summary>
        private double SideLength(WaterMeshPoint point1, WaterMeshPoint point2)
        {
            var x = Math.Pow(point2.X - point1.X, 2.0);
            var z = Math.Pow(point2.Z - point1.Z, 2.0);
            if (x + z > 0)
            {
                return Math.Sqrt(x + z);
            }

            return 0;
        }

        private bool IsElementPoint(double x, double z, double accuracy = WaterMeshModel.MeshAccuracy)
        {
            if (Math.Abs(Node1.X - x) < accuracy && Math.Abs(Node1.Z - z) < accuracy)
            {
                return true;
            }

            if (Math.Abs(Node2.X - x) < accuracy && Math.Abs(Node2.Z - z) < accuracy)
            {
                return true;
            }

            if (Math.Abs(Node3.X - x) < accuracy && Math.Abs(Node3.Z - z) < accuracy)
            {
                return true;
            }

            return false;
        }
    }
}
