using System;

namespace Quarovan.Standard.EventPublisher
{
    /// <summary>
    /// The publisher whose subscriptions last for the whole session. Refresh is another name
    /// for its RefreshView event.
    /// </summary>
    public class PermanentPublisher : ThreadPublisher
    {
        public event EventHandler<PublishEventArgs> Refresh
        {
            add { RefreshView += value; }
            remove { RefreshView -= value; }
        }
    }
}
