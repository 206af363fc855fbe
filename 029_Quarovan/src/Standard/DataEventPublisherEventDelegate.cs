using Quarovan.Standard.EventPublisher;

namespace Quarovan.Standard
{
    /// <summary>
    /// Delegate for events published by the data event publisher.
    /// </summary>
    public delegate void DataEventPublisherEventDelegate(object sender, PublishEventArgs e);
}
