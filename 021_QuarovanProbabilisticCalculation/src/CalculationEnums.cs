namespace Quarovan.Probabilistic.Calculation
{
    /// <summary>
    /// Whether a response fails when it is above or below the resistance.
    /// </summary>
    public enum FailureEnum
    {
        TooLow,
        TooHigh
    }

    /// <summary>
    /// How the Z-values of the limit state functions of a combined limit state function are combined.
    /// </summary>
    public enum LimitStateCombineMethod
    {
        MinimumValue,
        Minimum
    }

    /// <summary>
    /// How design points of several limit state functions are combined.
    /// </summary>
    public enum DesignPointCombineMethod
    {
        SeparateDesignPoints,
        Normalize
    }

    /// <summary>
    /// Kind of model that runs the user's calculation.
    /// </summary>
    public enum RunModelType
    {
        Compiled,
        Python,
        Assembly,
        Executable,
        Manual
    }

    /// <summary>
    /// Kind of point in an X/Y scatter plot.
    /// </summary>
    public enum XYValueType
    {
        Realization,
        Failed,
        NotFailed,
        Excluded,
        FailureRealization,
        NonFailureRealization
    }

    /// <summary>
    /// How the scenarios of a calculation are made: one, from a table of values or by searching a value.
    /// </summary>
    public enum ScenarioType
    {
        Single,
        Table,
        Search
    }

    /// <summary>
    /// Method by which a search scenario finds its value.
    /// </summary>
    public enum FindValueMethod
    {
        Bisection
    }

    /// <summary>
    /// Whether the model itself or an approximation (proxy) of it is calculated.
    /// </summary>
    public enum ApproximationMethod
    {
        None,
        Proxy
    }

    /// <summary>
    /// Order of the proxy model.
    /// </summary>
    public enum ProxyOrder
    {
        FirstOrder,
        SecondOrder
    }

    /// <summary>
    /// Side of a first order proxy: around the 10% or 90% value, or both.
    /// </summary>
    public enum ProxySide
    {
        Both,
        P10,
        P90
    }

    /// <summary>
    /// How a single sided first order proxy is initialized.
    /// </summary>
    public enum ProxyInitializationMethod
    {
        Default
    }

    /// <summary>
    /// The proxy model a request builds.
    /// </summary>
    public enum ProxyType
    {
        FirstOrder,
        FirstOrderDouble,
        SecondOrder,
        ExperimentalDesign
    }

    /// <summary>
    /// Whether the model is monotone along a direction or may vary.
    /// </summary>
    public enum ModelVaryingType
    {
        Monotone,
        Varying
    }

    /// <summary>
    /// What a probabilistic project calculates.
    /// </summary>
    public enum ProbabilisticTask
    {
        RunModel,
        Sensitivity,
        Failure,
        BandWidth
    }

    /// <summary>
    /// What a request asks the <see cref="Controller"/> to do.
    /// </summary>
    public enum RequestType
    {
        RunEngine,
        BuildScenario,
        BuildProxy,
        RunProxy
    }
}
