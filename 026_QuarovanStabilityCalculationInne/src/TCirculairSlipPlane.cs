/*
 * Describes a circular slip surface by its centre and radius and divides it into slices. The base
 * class first prepares the shared slice divider from the interface data, then this class adds the
 * circle and copies each resulting slice into the plane's own array.
 */
namespace Quarovan.Stability.Calculation.Inner
{
  public class TCirculairSlipPlane : TSlipPlane
  {

    protected double FRadius;
    protected double FXCenterPoint;
    protected double FZCenterPoint;

    public TCirculairSlipPlane() : base()
    {
    }

    public double XCenterPoint
    {
      get
      {
        return FXCenterPoint;
      }
      set
      {
        FXCenterPoint = value;
      }
    }

    public double ZCenterPoint
    {
      get
      {
        return FZCenterPoint;
      }
      set
      {
        FZCenterPoint = value;
      }
    }

    public double Radius
    {
      get
      {
        return FRadius;
      }
      set
      {
        FRadius = value;
      }
    }

    public override void CreateSlices()
    {
        base.CreateSlices();

      FSliceDivision.XMidActive = FXCenterPoint;
      FSliceDivision.ZMidActive = FZCenterPoint;
      FSliceDivision.Radius = FRadius;
      // The tangent level is the circle's lowest point; for example, centre Z 10 and radius 4 give
      // 6.
      FSliceDivision.ZTangent = FZCenterPoint - FRadius;

      FSliceDivision.DivideFailureSurfaceInSlices();

      FNSlices = FSliceDivision.NSlices;
      FSlices = new Tslice[FNSlices];
      for (int i = 0; i < FNSlices; ++i)
      {
          FSlices[i] = new Tslice(FSliceDivision.Slices[i]);
      }
    }

  }

}
