/*
 * Decides persistence per property, or per item within a collection property.
 */
namespace Quarovan.Standard
{
    public interface IPersistent
    {
        bool IsPersistent(string property);
        bool IsPersistent(string collectionProperty, object collectionItem);
    }
}
