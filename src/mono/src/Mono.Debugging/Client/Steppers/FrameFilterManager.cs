/*
 * Step handler that runs the injected frame filters over the thread's top stack frame and, when
 * any filter asks to skip that frame, steps onward instead of stopping. The direction follows the
 * step that just completed: a step into keeps stepping in, and any other step steps out.
 */
using System.Collections.Generic;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Steppers
{
    [DebuggerSessionComponent]
    public class FrameFilterManager<TThread, TAfterStepState, TStepContext> : IStepHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
        private IEnumerable<IFrameFilter> myStackFrameFilters;
        private ILogger myLogger;

        public FrameFilterManager(IEnumerable<IFrameFilter> frameFilters, ILogger logger)
        {
            myStackFrameFilters = frameFilters;
            myLogger = logger;
        }

        public int Priority => 200;

        public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState steppingState)
        {
            IStackFrame callFrame = state.Thread.CallStack.TopFrame; // frame that is not returned yet
            // With no top frame, no filter is consulted and the handler returns ContinueBreaking.
            if (callFrame == null)
                return StepHandleResult.ContinueBreaking;


            // Filters are tried in enumeration order, and the first one that skips the frame
            // decides the result; later filters are not asked.
            foreach (IFrameFilter frameFilter in myStackFrameFilters)
            {
                myLogger.Trace($"Try frame filter {frameFilter.GetType()}");

                if (frameFilter.SkipFrame(callFrame))
                {
                    myLogger.Trace($"Skipped frame due to {frameFilter.GetType()}");
                    // For example, a step into that lands in a skipped frame returns StepInto,
                    // while a step over or a step out returns StepOut.
                    return state.IsStepIn() ? StepHandleResult.StepInto : StepHandleResult.StepOut;
                }
            }

            return StepHandleResult.ContinueBreaking;
        }
    }
}
