namespace Mono.Debugging.Client.Steppers
{
    /// <summary>
    /// Stores flags found during step complete processing.
    /// </summary>
    public class ThreadSteppingState
    {
        /// <summary>
        /// Each flag is cleared by the handler that acts on it.
        /// </summary>
        public bool AutoStepInto;
        public bool StepInsideDebuggerHidden;
    }
}
