/*
 * Lets added code answer whether to step through a state; StepHandlerTests registers one that
 * makes the step-through handler leave an ordinary frame.
 */
namespace Mono.Debugging.Client.Steppers
{
    public interface ICustomShouldStepThroughHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
        bool ShouldStepThrough(TAfterStepState state);
    }
}
