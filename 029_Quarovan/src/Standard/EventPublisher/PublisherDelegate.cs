namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// Delegate invoked by the publisher.
    /// </summary>
    internal delegate void PublisherDelegate(object argument, params object[] property);
}
