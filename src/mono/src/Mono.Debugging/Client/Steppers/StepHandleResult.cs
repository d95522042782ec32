/*
 * The six outcomes a step handler can return for a finished step.
 */
namespace Mono.Debugging.Client.Steppers
{
    public enum StepHandleResult
    {
        ContinueBreaking,
        ContinueExecution,
        StepInto,
        StepOut,
        LeaveIgnoredFrame,
        LeaveIgnoredFrameWithDebuggerInsideDebuggerHidden
    }
}
