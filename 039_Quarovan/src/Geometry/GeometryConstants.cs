namespace Quarovan.Geometry
{
#region Constants
    /// <summary>
    /// Contains all constants for the geometry component
    /// </summary>
    public static class GeometryConstants
    {
        /// <summary>
        /// Left most bounding limit for the geometry (starting point)
        /// </summary>
        public const double DefaultLeftLimitGeometry = 0.0;

        /// <summary>
        /// Right most bounding limit for the geometry
        /// </summary>
        public const double DefaultRightLimitGeometry = 50.0;

        /// <summary>
        /// Bottom most bounding limit for the geometry
        /// </summary>
        public const double DefaultBottomLimitGeometry = -10.0;

        /// <summary>
        /// General geometry numeric accuracy constant.
        /// </summary>
        public const double Accuracy = 1e-3;

        /// <summary>
        /// Specific numeric accuracy in case of comparison of values.
        /// </summary>
        public const double AccuracyForComparison = 0.5e-3;

        /// <summary>
        /// Selection of points, dependent on the DefaultMouseSelectionAccuracy in ParameterSetting.
        /// </summary>
        public const double SelectionAccuracy = 0.25;

        /// <summary>
        /// Numeric accuracy for an angle expressed in radians.
        /// </summary>
        public const double AccuracyAngle = 5e-12;
    }
#endregion
}
