/*
 * Exclusive-write counterpart of ReaderLock that hands the ReaderWriterLock's acquire and release
 * writer methods to LockBase. Without a timeout it passes -1, the infinite wait.
 */
using System;
using System.Threading;

namespace Quarovan.Standard.State
{
    internal class WriterLock : LockBase
    {
        public WriterLock(ReaderWriterLock rwLock) : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, -1)
        {
        }

        public WriterLock(ReaderWriterLock rwLock, int millisecondsTimeout) : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, millisecondsTimeout)
        {
        }

        public WriterLock(ReaderWriterLock rwLock, TimeSpan timeout) : base(rwLock.AcquireWriterLock, rwLock.ReleaseWriterLock, timeout)
        {
        }
    }
}
