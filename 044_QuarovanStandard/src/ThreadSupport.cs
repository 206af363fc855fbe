using System;
using System.Threading;

namespace Quarovan.Standard
{
    /// <summary>
    /// Class containing methods like <see cref="Wait"/> and <see cref="Resume"/>.
    /// </summary>
    public static class ThreadSupport
    {
        /// <summary>
        /// Lets the thread that calls this function wait untill <see cref="Resume"/>
        /// is called afterwards.
        /// </summary>
        /// <param name="monitorObject">The object used by <see cref="Resume"/>
        /// to let the thread continue.</param>
        /// <exception cref="ArgumentNullException"><paramref name="monitorObject"/>
        /// is <c>null</c></exception>
        public static void Wait(object monitorObject)
        {
            if (monitorObject == null)
            {
                throw new ArgumentNullException("monitorObject");
            }

            // Monitor.Wait and Monitor.PulseAll must be called while holding the lock on the same
            // object, otherwise they throw SynchronizationLockException.
            lock (monitorObject)
            {
                try
                {
                    // Releases the lock while waiting and takes it back before returning. A
                    // PulseAll that happens before this call is not remembered, so a Resume issued
                    // too early is lost.
                    Monitor.Wait(monitorObject);
                }
                catch (Exception)
                {
                    // Any failure while waiting, including an interrupt, ends the calling thread
                    // instead of returning to the caller.
                    Thread.CurrentThread.Abort();
                }
            }
        }

        /// <summary>
        /// Resumes (wakes up, continues) a thread that is waiting for this monitor object.
        /// </summary>
        /// <param name="monitorObject">The object that was used by <see cref="Wait"/>
        /// to let the thread wait.</param>
        /// <exception cref="ArgumentNullException"><paramref name="monitorObject"/>
        /// is <c>null</c></exception>
        public static void Resume(object monitorObject)
        {
            if (monitorObject == null)
            {
                throw new ArgumentNullException("monitorObject");
            }

            lock (monitorObject)
            {
                try
                {
                    // Wakes every thread waiting on this object, not just one. Each woken thread
                    // runs on only after this lock is released.
                    Monitor.PulseAll(monitorObject);
                }
                catch (Exception)
                {
                    // A failure here ends the thread that called Resume, not the waiting thread.
                    Thread.CurrentThread.Abort();
                }
            }
        }

        /// <summary>
        /// Invokes a given action and provides it with the invariant <see cref="System.Globalization.CultureInfo"/>.
        /// </summary>
        /// <param name="action">The action that needs to be performed.</param>
        public static void InvokeWithInvariantCulture(Action action)
        {
            var oldThreadCulture = Thread.CurrentThread.CurrentCulture;

            // When the thread already uses the invariant culture, the action runs directly and the
            // culture is not touched.
            if (oldThreadCulture != System.Globalization.CultureInfo.InvariantCulture)
            {
                try
                {
                    Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                    action();
                }
                finally
                {
                    // Restored in finally so that an exception from the action does not leave the
                    // thread on the invariant culture.
                    Thread.CurrentThread.CurrentCulture = oldThreadCulture;
                }
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Performs a given action after a given amount of time.
        /// </summary>
        /// <param name="sleepingTime">The sleeping time to wait before calling the action, expressed in milliseconds.</param>
        /// <param name="action">The action to perform.</param>
        public static void InvokeDelayed(int sleepingTime, Action action)
        {
            // Each call starts a new foreground thread. A pending delayed action keeps the process
            // alive until it has run. An exception from the action is not caught and ends the
            // process.
            var thread = new Thread(() =>
                                    {
                                        Thread.Sleep(sleepingTime);
                                        action();
                                    });
            thread.Start();
        }
    }
}
