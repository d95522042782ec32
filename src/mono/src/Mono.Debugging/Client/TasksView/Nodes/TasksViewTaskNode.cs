/*
 * Task node in the tasks view graph, with optional execution info and nullable task and parent
 * ids, all of them settable.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Mono.Debugging.Client.TasksView.Nodes.Execution;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  public class TasksViewTaskNode : TasksViewGraphNode
  {
    [CanBeNull]
    public ITasksViewNodeExecutionInfo ExecutionInfo { get; set; }

    public int? TaskId { get; set; }
    public int? ParentId { get; set; }
  }
}
