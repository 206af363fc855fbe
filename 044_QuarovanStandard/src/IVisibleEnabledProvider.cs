/*
 * Works like IVisibleEnabled, but the source object is passed to each query.
 */
namespace Quarovan.Standard;

public interface IVisibleEnabledProvider
{
    bool IsVisible(object source, string property);
    bool IsEnabled(object source, string property);
}
