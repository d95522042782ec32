/*
 * Thread node in the tasks view graph, carrying the thread id and its synchronous execution info.
 */
using System.Diagnostics.CodeAnalysis;
using Mono.Debugging.Client.TasksView.Nodes.Execution;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  public class TasksViewThreadNode : TasksViewGraphNode
  {
    [NotNull]
    public SyncExecutionInfo ExecutionInfo { get; set; }

    public long ThreadId { get; set; }
  }
}
