/*
 * Wraps the writer side of a ReaderWriterLock in a LockBase, so a using block holds the exclusive
 * write lock.
 */
using System;
using System.Threading;

namespace Quarovan.Standard.State
{
    public class WriterLock: LockBase
    {
        /// <summary>
        /// A timeout of -1 waits without limit.
        /// </summary>
        public WriterLock(ReaderWriterLock rwLock) : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, -1)
        {
        }

        public WriterLock(ReaderWriterLock rwLock, int millisecondsTimeout)
            : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, millisecondsTimeout)
        {
        }

        public WriterLock(ReaderWriterLock rwLock, TimeSpan timeout)
            : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, timeout)
        {
        }
    }
}
