/*
 * Receives a call before each kind of step, with its context or smart step route, and one when the
 * debugger breaks.
 */
namespace Mono.Debugging.Client.Steppers
{
    public interface IStepListener<TThread, TStepContext>
        where TThread : class
        where TStepContext : StepContext<TThread>
    {
        void BeforeStepInto(TStepContext stepContext);
        void BeforeStepOut(TStepContext stepContext);
        void BeforeStepOver(TStepContext stepContext);
        void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo);
        void OnDebuggerBreak();
    }
}
