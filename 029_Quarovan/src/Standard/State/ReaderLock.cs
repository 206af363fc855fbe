/*
 * Shared-read lock over a ReaderWriterLock that hands its acquire and release reader methods to
 * LockBase. Without a timeout it passes -1, the ReaderWriterLock value for an infinite wait.
 */
using System;
using System.Threading;

namespace Quarovan.Standard.State
{
    internal class ReaderLock : LockBase
    {
        public ReaderLock(ReaderWriterLock rwLock) : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, -1)
        {
        }

        public ReaderLock(ReaderWriterLock rwLock, int millisecondsTimeout) : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, millisecondsTimeout)
        {
        }

        public ReaderLock(ReaderWriterLock rwLock, TimeSpan timeout) : base(rwLock.AcquireReaderLock, rwLock.ReleaseReaderLock, timeout)
        {
        }
    }
}
