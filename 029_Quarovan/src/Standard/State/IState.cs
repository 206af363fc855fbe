namespace Quarovan.Standard.State
{
    /// <summary>
    /// Definition of an object of which the state can be retrieved and restored.
    /// </summary>
    internal interface IState
    {
        /// <summary>
        /// The properties listed choose which part of the state is saved and restored.
        /// </summary>
        object GetState(params string[] aProperties);

        void SetState(object aState, params string[] aProperties);
    }
}
