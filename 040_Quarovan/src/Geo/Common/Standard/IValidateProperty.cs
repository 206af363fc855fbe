namespace Quarovan.Geo.Common.Standard
{
    /// <summary>
    /// Lets an object switch off the validation of single properties marked with <see cref="ValidateAttribute"/>.
    /// </summary>
    public interface IValidateProperty
    {
        bool ShouldValidate(string property);
    }
}
