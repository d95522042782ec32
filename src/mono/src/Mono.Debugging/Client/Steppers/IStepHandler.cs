/*
 * Takes the state after a step and the thread's stepping state and returns what to do next,
 * alongside an integer Priority.
 */
namespace Mono.Debugging.Client.Steppers
{
    public interface IStepHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
        int Priority { get; }

        StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState threadSteppingState);
    }
}
