namespace Quarovan.Standard;

/// <summary>
/// Values are converted on each get and set, so the owner's property keeps the untransformed value.
/// </summary>
public interface ITransformer
{
    /// <summary>
    /// Looks for an owner's property and stores the property's value
    /// after transformation has been applied.  If the property does
    /// not exist, the default value is used.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="property"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    double GetTransformedValue(object owner, string property, double defaultValue);

    /// <summary>
    /// The double returned by this set call is defined by each implementation.
    /// </summary>
    double SetTransformedValue(object owner, string property, double transformedValue);
}
