/*
 * Defines the abstract snapshot of a thread after a step completes, which step handlers query to
 * choose their result. Subclasses supply the thread id, the call stack as short frame infos, the
 * kind of step that was made, and flags such as step-through and continue-on-step-in. The wrapped
 * thread is fixed at construction.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.Threads;

namespace Mono.Debugging.Client.Steppers
{
    public abstract class AfterStepState<TThread, TStepContext> where TThread : class
                                                                where TStepContext : StepContext<TThread>
    {
        protected static readonly ILogger Logger = JetBrains.Util.Logging.Logger.GetLogger<AfterStepState<TThread, TStepContext>>();
        /// <summary>
        /// Set once by the constructor; FrameFilterManager reads the top frame of this thread's
        /// call stack.
        /// </summary>
        [NotNull]
        public readonly IThread<TThread> Thread;

        protected AfterStepState([NotNull] IThread<TThread> thread)
        {
            Thread = thread;
        }

        public abstract bool HasQueuedCallbacks(TThread thread);
        public abstract bool IsValid();
        public abstract bool ContinueOnStepIn();
        public abstract bool ShouldStepThrough();
        public abstract long GetThreadId();
        public abstract IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements();
        public abstract bool IsStepOut();
        public abstract bool IsStepIn();
        public abstract TStepContext CreateStepContext();
        [NotNull]
        public abstract string GetMethodPositionPresentation();
    }
}
