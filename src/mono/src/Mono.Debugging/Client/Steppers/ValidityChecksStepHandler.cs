/*
 * An empty generic class, constrained like the step handlers but with no members.
 */
namespace Mono.Debugging.Client.Steppers
{
    public class ValidityChecksStepHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
    }
}
