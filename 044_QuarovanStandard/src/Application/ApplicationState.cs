/*
 * Tracks the application's current activity for each thread, plus a batch flag. Setting State to
 * anything other than None also stops data event publishing. InvokeWithState runs one action under
 * a given state and then restores the earlier state, even if the action throws, so nested calls
 * unwind in order.
 */
using System;

namespace Quarovan.Standard.Application
{
    public static class ApplicationState
    {
        /// <summary>
        /// Each thread keeps its own copy.
        /// </summary>
        [ThreadStatic]
        private static ApplicationStateType state;

        [ThreadStatic]
        private static bool initialized;

        public static ApplicationStateType State
        {
            get
            {
                if (!initialized)
                {
                    initialized = true;
                    state = ApplicationStateType.None;
                }

                return state;
            }
            set 
            { 
                state = value;
                initialized = true;
                EventPublisher.DataEventPublisher.IsDataEventPublishStopped = (state != ApplicationStateType.None);
            }
        }

        /// <summary>
        /// Unlike the state fields, this is not thread-static, so every thread shares the same
        /// value.
        /// </summary>
        private static bool batch;

        public static bool Batch
        {
            get
            {
                return batch;
            }
            set
            {
                batch = value;
            }
        }

        public static void InvokeWithState(ApplicationStateType invokeState, System.Action action)
        {
            var tempState = State;
            
            try
            {
                State = invokeState;
                action.Invoke();
            }
            finally
            {
                State = tempState;
            }
        }

        public static bool ShouldInitialize() => State == ApplicationStateType.None;
        
        public static bool IsLoading() => State == ApplicationStateType.Loading;
    }
}
