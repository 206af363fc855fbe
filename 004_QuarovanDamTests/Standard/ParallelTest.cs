/*
 * Checks that a task throwing inside a threaded parallel run makes Parallel.Run throw an Exception
 * and that the task's message is logged as an error.
 */
using System;
using NUnit.Framework;
using Quarovan.Standard;
using Quarovan.Standard.Logging;

namespace Quarovan.Dam.Tests.Standard
{
    [TestFixture]
    public class ParallelTest
    {
        [Test]
        public void ExceptionOfATaskInAThreadedRunIsLoggedAsError()
        {
            LogManager.Clear();
            bool limit = Parallel.LimitToAvailableProcessors;
            // Static setting, so it is restored in finally; turned off so the run is not capped by
            // the processor count.
            Parallel.LimitToAvailableProcessors = false;
            try
            {
                Assert.Throws<Exception>(() => Parallel.Run(new[] { 1, 2 }, item => throw new InvalidOperationException("task failed"), 2));
            }
            finally
            {
                Parallel.LimitToAvailableProcessors = limit;
            }

            Assert.IsTrue(LogManager.Messages.Exists(m => m.MessageType == LogMessageType.Error && m.Message.Contains("task failed")));
        }
    }
}
