/*
 * Acquires a lock when constructed and releases it on Dispose, for use in a using block. The
 * acquire and release steps come in as delegates, so ReaderLock and WriterLock share this logic.
 */
using System;

namespace Quarovan.Standard.State
{
    public abstract class LockBase: IDisposable
    {
        private readonly ReleaseMethod release;

        internal LockBase(AcquireIntTimeoutMethod acquire, ReleaseMethod release, int timeout)
        {
            this.release = release;
            try
            {
                acquire(timeout);
            }
            catch (ApplicationException)
            {
                // ReaderWriterLock reports a timeout with ApplicationException. The object is
                // still built, so callers must check TimedOut before touching the guarded data.
                TimedOut = true;
            }
        }

        internal LockBase(AcquireTimeSpanTimeoutMethod acquire, ReleaseMethod release, TimeSpan timeout)
        {
            this.release = release;
            try
            {
                acquire(timeout);
            }
            catch (ApplicationException)
            {
                TimedOut = true;
            }
        }

        public bool TimedOut { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A lock that was never acquired is not released.
            if (disposing && !TimedOut)
            {
                release();
            }
        }
    }
}
