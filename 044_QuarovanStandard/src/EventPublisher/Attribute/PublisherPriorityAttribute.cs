namespace Quarovan.Standard.EventPublisher.Attribute
{
    /// <summary>
    /// Handlers declared in a class with this attribute run after the other handlers of an event.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, Inherited = true)]
    public class PublisherPriorityAttribute : System.Attribute
    {
    }
}
