/*
 * Wraps the reader side of a ReaderWriterLock in a LockBase, so a using block holds a shared read
 * lock.
 */
using System;
using System.Threading;

namespace Quarovan.Standard.State
{
    public class ReaderLock: LockBase
    {
        /// <summary>
        /// A timeout of -1 waits without limit.
        /// </summary>
        public ReaderLock(ReaderWriterLock rwLock) : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, -1)
        {
        }

        public ReaderLock(ReaderWriterLock rwLock, int millisecondsTimeout)
            : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, millisecondsTimeout)
        {
        }

        public ReaderLock(ReaderWriterLock rwLock, TimeSpan timeout)
            : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, timeout)
        {
        }
    }
}
