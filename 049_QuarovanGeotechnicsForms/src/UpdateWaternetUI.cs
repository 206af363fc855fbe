namespace Quarovan.Geotechnics.Forms
{
    /// <summary>
    /// gui update
    /// </summary>
    public delegate void UpdateWaternetUI();
}
