using Io = Quarovan.MacroStability.Io;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// A wrapper class for the corresponding mesh point defined in the Fortran Common code.
    /// </summary>
    public class MeshPoint
    {
        /// <summary>
        /// Creates an instance of <see cref="MeshPoint"/>.
        /// </summary>
        public MeshPoint(double x, double z, double totalPorePressure)
        {
            // Coordinates and pressure are stored as given, with no range or NaN checks.
            X = x;
            Z = z;
            TotalPorePressure = totalPorePressure;
        }

        /// <summary>
        /// The horizontal coordinate of the mesh point.
        /// </summary>
        public double X
        {
            get;
        }

        /// <summary>
        /// The vertical coordinate of the mesh point.
        /// </summary>
        public double Z
        {
            get;
        }

        /// <summary>
        /// The total pore pressure at the mesh point.
        /// </summary>
        public double TotalPorePressure
        {
            get;
        }
    }
}
