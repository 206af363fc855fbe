namespace Quarovan.Standard.Forms.DExpress
{
    /// <summary>
    /// Delegate definition for delegates that create an instance of an IPropertyControl
    /// </summary>
    public delegate IPropertyControl CreatePropertyControlDelegate();
}
