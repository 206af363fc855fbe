namespace Quarovan.Standard.Forms.DExpress.ComponentWrappers
{
    /// <summary>
    /// Handle type definition, defined when a control receives the focus.
    /// </summary>
    public enum HandleType
    {
        /// <summary>
        /// Update control with value from datasource immediately
        /// </summary>
        Immediate,
        /// <summary>
        /// Update control with value from datasource when a timer has expired
        /// </summary>
        Timer,
        /// <summary>
        /// Update control with value from datasource when it leaves another control
        /// </summary>
        LeftControl,
        /// <summary>
        /// Not handled delayed at all
        /// </summary>
        None
    }

}
