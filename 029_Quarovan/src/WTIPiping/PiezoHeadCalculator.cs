namespace Quarovan.WTIPiping
{
    /// <summary>
    /// Linear interpolation of the head: rExit 0 gives phiPolder and rExit 1 gives hRiver.
    /// </summary>
    public static class PiezoHeadCalculator
    {
        /// <summary>
        /// Calculate the active Phi exit
        /// </summary>
        /// <param name="phiPolder">The polder phi</param>
        /// <param name="rExit">Exit reduction factor</param>
        /// <param name="hRiver">Representative water level of the river</param>
        /// <returns>the phi exit</returns>
        public static double CalculatePhiExit(double phiPolder, double rExit, double hRiver)
        {
      return phiPolder + rExit * (hRiver - phiPolder);
        }
    }
}
