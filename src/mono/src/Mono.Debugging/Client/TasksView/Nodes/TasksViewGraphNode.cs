/*
 * Base node of the tasks view graph, holding a settable status and the nodes that this one waits
 * for.
 */
using System.Collections.Generic;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  public abstract class TasksViewGraphNode : ITasksViewGraphNode
  {
    public TasksViewNodeStatus Status { get; set; }

    public IReadOnlyCollection<ITasksViewGraphNode> WaitsFor { get; set; }
  }
}
