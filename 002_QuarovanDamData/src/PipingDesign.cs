/*
 * Holds a piping design result: a piping length and a shoulder height, both measured from the dike
 * toe.
 */
namespace Quarovan.Dam.Data
{
    public class PipingDesign
    {
        public double PipingLengthFromToe { get; set; }
        public double ShoulderHeightFromToe { get; set; }

        public PipingDesign(double pipingLengthFromToe, double shoulderHeight)
        {
            PipingLengthFromToe = pipingLengthFromToe;
            ShoulderHeightFromToe = shoulderHeight;
        }
    }
}
