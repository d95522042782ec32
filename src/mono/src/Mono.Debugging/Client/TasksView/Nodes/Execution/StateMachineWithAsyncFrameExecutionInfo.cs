using JetBrains.Annotations;
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  /// <summary>
  /// Describes task created from async method
  /// that has frame in thread stacktrace
  /// </summary>
  public class StateMachineWithAsyncFrameExecutionInfo : ITasksViewNodeExecutionInfo
  {
    public StateMachineWithAsyncFrameExecutionInfo([NotNull] IStackFrame asyncStackFrame)
    {
      AsyncStackFrame = asyncStackFrame;
    }

    /// <summary>
    /// Required. Unlike the no-frame variants, this node points at a frame on a thread's stack.
    /// </summary>
    [NotNull]
    public IStackFrame AsyncStackFrame { get; }
  }
}
