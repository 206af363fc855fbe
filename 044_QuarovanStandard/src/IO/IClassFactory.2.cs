namespace Quarovan.Standard.IO;

public interface IClassFactory
{
    /// <summary>
    /// This creates an instance of the requested type.
    /// </summary>
    object Create(Type type);
}
