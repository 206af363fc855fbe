using Io = Quarovan.MacroStability.Io;

namespace Quarovan.MacroStability.CSharpWrapper.Water
{
    /// <summary>
    /// A wrapper class for the corresponding mesh element defined in the Fortran Common code.
    /// </summary>
    public class MeshElement
    {
        /// <summary>
        /// Creates an instance of <see cref="MeshElement"/>.
        /// </summary>
        public MeshElement(MeshPoint meshPoint1, MeshPoint meshPoint2, MeshPoint meshPoint3)
        {
            // The points are kept in the given order, which sets the index reported by each
            // property.
            MeshPoint1 = meshPoint1;
            MeshPoint2 = meshPoint2;
            MeshPoint3 = meshPoint3;
        }

        /// <summary>
        /// The mesh point at index 1.
        /// </summary>
        public MeshPoint MeshPoint1
        {
            get;
        }

        /// <summary>
        /// The mesh point at index 2.
        /// </summary>
        public MeshPoint MeshPoint2
        {
            get;
        }

        /// <summary>
        /// The mesh point at index 3.
        /// </summary>
        public MeshPoint MeshPoint3
        {
            get;
        }
    }
}
