/*
 * A graph node with a status and the nodes listed in WaitsFor.
 */
using System.Collections.Generic;

namespace Mono.Debugging.Client.TasksView.Nodes
{
  public interface ITasksViewGraphNode
  {
    TasksViewNodeStatus Status { get; }

    IReadOnlyCollection<ITasksViewGraphNode> WaitsFor { get; }
  }
}
