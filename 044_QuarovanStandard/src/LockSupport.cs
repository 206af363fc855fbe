using System.Runtime.CompilerServices;

namespace Quarovan.Standard
{
    /// <summary>
    /// Gives each object its own lock object, so code can lock on an object without locking the
    /// object itself (which others might lock too).
    /// </summary>
    public static class LockSupport
    {
        private static readonly ConditionalWeakTable<object, object> lockObjects = new ConditionalWeakTable<object, object>();

        public static object GetLockObject(this object owner)
        {
            return lockObjects.GetValue(owner, _ => new object());
        }

        public static object Lock(this object owner)
        {
            return GetLockObject(owner);
        }
    }
}
