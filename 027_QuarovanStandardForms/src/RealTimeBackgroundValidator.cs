/*
 * Runs validation of a registered set of objects on a background thread and publishes the
 * collected results. The source list, the results list and the current worker are static, so all
 * instances share them. Register replaces the objects and starts a run. After that, every
 * completed data action starts a new run when the validator is in use, Active is true and no
 * worker is alive. Starting a run first cancels any running worker and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.Validation;
using System.Threading;

namespace Quarovan.Standard.Forms
{
    public class RealTimeBackgroundValidator : IDisposable
    {
        private static readonly List<object> Source = new List<object>();
        
        public static readonly List<IValidationResult> ValidationResults = new List<IValidationResult>();
        public static RealTimeBackgroundValidator Instance = new RealTimeBackgroundValidator();

        private static RealTimeBackgroundValidatorThread validationThread;
        /// <summary>
        /// Each constructed instance subscribes to completed actions, including the static
        /// Instance; Dispose removes the subscription.
        /// </summary>
        public RealTimeBackgroundValidator()
        {
            DataEventPublisher.OnActionCompleted += Instance_SequenceComplete;
        }

        public static bool IsValidating { get; private set; }

        /// <summary>
        /// While false, completed actions start no validation (for example while an edit dialog is open).
        /// </summary>
        public static bool Active { get; set; } = true;
        public bool IsUsed { get; private set; }

        public void Register(params object[] source)
        {
            Source.Clear();
            if (source != null)
                Source.AddRange(source);
            // A null argument leaves the list empty and marks the validator unused, so completed
            // actions stop triggering runs; a run still starts here.
            IsUsed = (source != null); // in that way you can disable the Validator if needed
            StartValidation();
        }

        public void Start()
        {
            if(!IsValidating)
                StartValidation();
        }

        public void Stop()
        {
            CancelRunningValidationThread();
        }

        public void Dispose()
        {
            DataEventPublisher.OnActionCompleted -= Instance_SequenceComplete;
        }

        /// <summary>
        /// Cancellation is cooperative: the worker checks the flag only between items, so the
        /// current Validate call finishes first. The wait pumps Windows Forms messages every 50 ms
        /// so the calling thread keeps processing messages.
        /// </summary>
        private void CancelRunningValidationThread()
        {
            if (validationThread != null)
            {
                validationThread.Abort();
                while(!validationThread.Join(50))
                    System.Windows.Forms.Application.DoEvents();
            }
        }

        private void Instance_SequenceComplete(object sender, System.EventArgs e)
        {
            if(IsUsed && Active)
                if(!validationThread.IsAlive)
                    StartValidation();
        }

        private void StartValidation()
        {
            if (validationThread != null && validationThread.IsAlive)
                CancelRunningValidationThread();

            // The worker gets the shared list itself and the caller's context, which it installs
            // on its own thread.
            validationThread = new RealTimeBackgroundValidatorThread(Source, Context.CurrentContext);
            validationThread.Start();
        }

        private class RealTimeBackgroundValidatorThread
        {
            private readonly Thread thread;
            private readonly List<object> source;
            private readonly IContext context;
            private bool abortValidation;

            public RealTimeBackgroundValidatorThread(List<object> source, IContext context)
            {
                thread = new Thread(RunThread);
                this.source = source;
                this.context = context;
            }

            public bool IsAlive
            {
                get { return thread.IsAlive; }
            }

            public void Abort()
            {
                abortValidation = true;
            }

            public bool Join(int i)
            {
                return thread.Join(i);
            }

            public void Start()
            {
                thread.Start();
            }

            private void RunThread()
            {
                // Publishing of data events is suspended for the whole run and re-enabled in the
                // finally block even if validation throws.
                DataEventPublisher.IsDataEventPublishStopped = true;
                ValidationResults.Clear();

                try
                {
                    Context.CurrentContext = context;
                    IsValidating = true;

                    // Iterates a snapshot so changes to the shared list during the run do not
                    // disturb the loop.
                    foreach (var item in source.ToArray())
                    {
                        if (abortValidation)
                            break;
                        
                        ValidationResults.AddRange(Validator.Validate(item));
                    }

                    // If Validate throws, IsValidating stays true, and Start then starts no new
                    // validation.
                    IsValidating = false;
                }
                finally
                {
                    DataEventPublisher.IsDataEventPublishStopped = false;
                }

                // Only a run that was not cancelled publishes its results.
                if (!abortValidation)
                    DataEventPublisher.DataListModified(ValidationResults);
            }
        }
    }
}
