namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// How a property change is published: a change of the property alone, or a cascading change,
    /// after which the object as a whole is announced as changed too.
    /// </summary>
    public enum DataEventType
    {
        Change,
        CascadingChange
    }
}
