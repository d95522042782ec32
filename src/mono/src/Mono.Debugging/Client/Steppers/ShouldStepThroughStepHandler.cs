/*
 * Step handler that leaves frames marked as step-through, whether the state itself or any injected
 * custom handler marks them, and picks the leave result by the kind of step.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using JetBrains.Util.Logging;
using Mono.Debugging.Autofac;

namespace Mono.Debugging.Client.Steppers
{
    /// <summary>
    /// Enter frames with DebuggerStepThroughAttribute on step into,
    /// skip them on step out and step over.
    /// </summary>
    [DebuggerSessionComponent]
    public class ShouldStepThroughStepHandler<TThread, TAfterStepState, TStepContext>
        : IStepHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
        public int Priority => 1000;

        [Injected]
        public IEnumerable<ICustomShouldStepThroughHandler<TThread, TAfterStepState, TStepContext>> CustomHandlers { get; protected internal set; }

        public StepHandleResult TryStepComplete(TAfterStepState state,
                                                ThreadSteppingState threadSteppingState)
        {
            // The state's own check runs first, and Any stops at the first custom handler that
            // answers true, so later handlers are not called. CustomHandlers must be injected
            // before this runs, because Any throws on a null sequence.
            if (state.ShouldStepThrough() ||
                CustomHandlers.Any(handler => handler.ShouldStepThrough(state)))
            {
                // A step into gets LeaveIgnoredFrameWithDebuggerInsideDebuggerHidden; a step over
                // or a step out gets LeaveIgnoredFrame.
                return state.IsStepIn()
                           ? StepHandleResult.LeaveIgnoredFrameWithDebuggerInsideDebuggerHidden
                           : StepHandleResult.LeaveIgnoredFrame;
            }

            return StepHandleResult.ContinueBreaking;
        }
    }
}
