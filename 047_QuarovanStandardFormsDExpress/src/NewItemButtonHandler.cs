namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Delegate used to set the new item button event
    /// </summary>
    public delegate void NewItemButtonHandler();

}
