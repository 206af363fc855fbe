using Quarovan.Standard.EventPublisher.Enum;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// An event as the publisher would send it: sender, kind and arguments.
    /// </summary>
    public class DataEvent
    {
        public DataEvent(object sender, EventType eventType, PublishEventArgs arguments)
        {
            Sender = sender;
            EventType = eventType;
            Arguments = arguments;
        }

        public object Sender { get; }

        public EventType EventType { get; }

        public PublishEventArgs Arguments { get; }
    }
}
