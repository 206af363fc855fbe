namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The dilatancy angle of a soil: equal to the friction angle, zero, or minus the friction angle.
    /// </summary>
    public enum DilatancyType
    {
        Phi,
        Zero,
        MinusPhi
    }
}
