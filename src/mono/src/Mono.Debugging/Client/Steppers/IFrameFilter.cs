/*
 * Decides for one stack frame whether stepping should skip it.
 */
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.Steppers
{
    public interface IFrameFilter
    {
        bool SkipFrame(IStackFrame frame);
    }
}
