namespace Quarovan.WTIPiping
{
  public class PipingLayer
  {
    /// <summary>
    /// Assigns values from another layer to this one.
    /// </summary>
    /// <param name="layer">Soil layer with which the this layer will be overwritten.</param>
    public void Assign(PipingLayer layer)
    {
      AbovePhreaticLevel = layer.AbovePhreaticLevel;
      BelowPhreaticLevel = layer.BelowPhreaticLevel;
      DryUnitWeight = layer.DryUnitWeight;
      TopLevel = layer.TopLevel;
      IsAquifer = layer.IsAquifer;
      Name = layer.Name;
    }

    #region Properties

    public double AbovePhreaticLevel { get; set; }
    public double BelowPhreaticLevel { get; set; }
    public double DryUnitWeight { get; set; }
    public double TopLevel { get; set; }
    public bool IsAquifer { get; set; }
    public string Name { get; set; }

    #endregion
  }
}
