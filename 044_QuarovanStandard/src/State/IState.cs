/*
 * Gets or sets a state object for a list of property names.
 */
namespace Quarovan.Standard.State;

public interface IState
{
    object GetState(params string[] aProperties);
    void SetState(object aState, params string[] aProperties);
}
