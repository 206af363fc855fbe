namespace Quarovan.Standard.Forms.DExpress.Interfaces
{
    /// <summary>
    /// Interface that defines ILateBindable Components with support for lazy binding of expensive composite components.
    /// </summary>
    public interface ILateBinding
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not to use late binding for all
        /// sub components of this ICompositeBindableComponent. If setting this
        /// property to false, DoLateBinding() will also called automatically.
        /// </summary>
        bool UseLateBinding { get; set;}

        /// <summary>
        /// Bind all sub components to a data source if late binding has been selected.
        /// </summary>
        void DoLateBinding();

        /// <summary>
        /// Remove late bindings. Essentially this function will undo the work done by BindToAll.
        /// </summary>
        void RemoveLateBinding();
    }
}
