/*
 * Abstract base for the data of a step request, tied to one thread that is fixed at construction;
 * subclasses supply the thread id.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Steppers
{
  public abstract class StepContext<TThread>
    where TThread : class
  {
    [NotNull]
    public TThread Thread { get; }

    protected StepContext([NotNull] TThread thread)
    {
      Thread = thread;
    }

    public abstract long GetThreadId();
  }
}
