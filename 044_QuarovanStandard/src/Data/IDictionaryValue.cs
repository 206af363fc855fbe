/*
 * Declares an interface that reads and writes one value by an object key.
 */
namespace Quarovan.Standard.Data;

public interface IDictionaryValue
{
    object GetValue(object key);
    void SetValue(object key, object value);
}
