namespace Quarovan.Geotechnics
{
    /// <summary>
    /// Value comparison of a soil parameter object (a curve, a stress point) with another of its
    /// type, where Equals compares identity. Soil uses it to tell whether two soils are alike.
    /// </summary>
    public interface IAreEqual
    {
        bool HasSomeValuesEqualToValuesOf(object other);
    }
}
