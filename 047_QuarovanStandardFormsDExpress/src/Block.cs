namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// A rectangular block of cells: columns X1 to X2 and rows (node ids) Y1 to Y2, both ends
    /// included, in either order.
    /// </summary>
    public class Block
    {
        public Block(int x1, int y1, int x2, int y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        public int X1 { get; }
        public int Y1 { get; }
        public int X2 { get; }
        public int Y2 { get; }

        /// <summary>
        /// Whether value lies between the two ends, in whatever order they are given.
        /// </summary>
        public bool Between(int end1, int end2, int value)
        {
            return value >= System.Math.Min(end1, end2) && value <= System.Math.Max(end1, end2);
        }

        public bool Contains(int x, int y)
        {
            return Between(X1, X2, x) && Between(Y1, Y2, y);
        }
    }
}
