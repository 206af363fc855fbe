using Quarovan.Dam.Data;

namespace Quarovan.Dam.TestHelper
{
    /// <summary>
    /// PL-lines for the tests on the tutorial dike (see FactoryForSurfaceLineTests): a river level
    /// of 4 and a polder level of -0.25.
    /// </summary>
    public static class PLLinesFactoryForTests
    {
        /// <summary>
        /// PL1 from the river level through the dike (3.5 under the crest at river, 2.5 under the
        /// crest at polder, -0.1 under the toe) to the polder level; PL2 left empty; PL3 at the
        /// river level 4 up to the toe at river, damped to 3 at the end; PL4 level at 4.
        /// </summary>
        public static PLLines CreatePLLinesForUpliftLocationDeterminatorTests()
        {
            var plLines = new PLLines();
            AddPoints(plLines.Lines[PLLineType.PL1], 0, 4, 29.6, 4, 34.5, 3.5, 40.5, 2.5, 50.5, -0.1, 58.625, -0.25, 75, -0.25);
            AddPoints(plLines.Lines[PLLineType.PL3], 0, 4, 10, 4, 75, 3);
            AddPoints(plLines.Lines[PLLineType.PL4], 0, 4, 75, 4);
            return plLines;
        }

        private static void AddPoints(PLLine line, params double[] xz)
        {
            for (int i = 0; i + 1 < xz.Length; i += 2)
            {
                line.Points.Add(new PLLinePoint(xz[i], xz[i + 1]));
            }
        }
    }
}
