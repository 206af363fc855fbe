using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NUnit.Framework;

namespace Quarovan.Standard.TestUtils
{
    /// <summary>
    /// Base of the memory leak tests: an object (with the children the callback attaches to it)
    /// must be collected once the test lets go of it (after Dispose when it is disposable).
    /// </summary>
    public abstract class MemoryLeakTestBase
    {
        protected void MonitorMemoryLeakage<T>(Func<T, IEnumerable<object>> getChildrenToMonitor = null) where T : new()
        {
            var references = CreateAndRelease(getChildrenToMonitor);
            for (int i = 0; i < 3 && references.Any(r => r.IsAlive); i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            var alive = references.Where(r => r.IsAlive).Select(r => r.Target?.GetType().Name).ToList();
            Assert.IsEmpty(alive, "Objects still referenced: " + string.Join(", ", alive));
        }

        // Not inlined, so no local of this frame keeps the objects alive.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<WeakReference> CreateAndRelease<T>(Func<T, IEnumerable<object>> getChildrenToMonitor) where T : new()
        {
            var monitored = new T();
            var references = new List<WeakReference> { new WeakReference(monitored) };
            if (getChildrenToMonitor != null)
            {
                references.AddRange(getChildrenToMonitor(monitored).Select(child => new WeakReference(child)));
            }
            (monitored as IDisposable)?.Dispose();
            return references;
        }
    }
}
