/*
 * Plain holder for a circle's centre and radius, plus left and right x-limits.
 */
namespace Quarovan.MacroStability.Calculation
{
  public class Circle
  {
    public double Xcentre { get; set; }
    public double Zcentre { get; set; }
    public double Radius { get; set; }
    public double XleftSide { get; set; }
    public double XrightSide { get; set; }
  }
}
