namespace Quarovan.Maps
{
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Class for managing the culture information
    /// </summary>
    public static class CultureHelper
    {
        /// <summary>
        /// Evaluates the specified action with the Dutch culture set as the default culture.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void InvokeWithDutchCulture(Action action)
        {
            // This uses a new culture object on each call, which is set only on the calling
            // thread.
            InvokeWithCulture(new CultureInfo("nl-NL"), action);
        }

        /// <summary>
        /// Evaluates the specified action with US culture set as the default culture.
        /// </summary>
        /// <param name="action">The action.</param>
        public static void InvokeWithUSCulture(Action action)
        {
            InvokeWithCulture(new CultureInfo("en-US"), action);
        }

        /// <summary>
        /// Evaluates the specified function with Dutch culture set as the default culture.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <typeparam name="T"> Type of the object to evaluate.  </typeparam>
        /// <returns> The result of evaluating the function.  </returns>
        public static T InvokeWithDutchCulture<T>(Func<T> func)
        {
            return InvokeWithCulture(new CultureInfo("nl-NL"), func);
        }

        /// <summary>
        /// Evaluates the specified function with US culture set as the default culture.
        /// </summary>
        /// <param name="func">The function.</param>
        /// <typeparam name="T"> Type of the object to evaluate.  </typeparam>
        /// <returns> The result of evaluating the function.  </returns>
        public static T InvokeWithUSCulture<T>(Func<T> func)
        {
            return InvokeWithCulture(new CultureInfo("en-US"), func);
        }

        /// <summary>
        /// Invokes the specified test with the specified culture.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="targetCulture">The target culture.</param>
        /// <param name="func">The object under test.</param>
        public static T InvokeWithCulture<T>(CultureInfo targetCulture, Func<T> func)
        {
            // The culture is saved before the switch so that the finally block can put it back
            // even when the function throws.
            var saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Only CurrentCulture is changed; CurrentUICulture is left as it was. Code that
                // runs on other threads or after an await may not see this culture.
                Thread.CurrentThread.CurrentCulture = targetCulture;
                return func.Invoke();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        /// <summary>
        /// Invokes the specified test with the specified culture.
        /// </summary>
        /// <param name="targetCulture">The target culture.</param>
        /// <param name="testAction">The object under test.</param>
        public static void InvokeWithCulture(CultureInfo targetCulture, Action testAction)
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = targetCulture;
                testAction.Invoke();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }
    }
}
