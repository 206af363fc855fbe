/*
 * Answers, for each property name, whether it is visible and whether it is enabled.
 */
namespace Quarovan.Standard;

public interface IVisibleEnabled
{
    bool IsVisible(string property);

    bool IsEnabled(string property);
}
