/*
 * Pair of double coordinates, laid out sequentially and marshalled as 8-byte reals so it matches a
 * native point struct.
 */
namespace Quarovan.Stability.Calculation.Inner {
    using System.Runtime.InteropServices;
    
    
    [StructLayout(LayoutKind.Sequential)]
    public struct PolyPoint {
        [MarshalAs(UnmanagedType.R8)]
        public double X;
        [MarshalAs(UnmanagedType.R8)]
        public double Y;
    }
}
