/*
 * An empty interface with no members.
 */
namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  public interface ITasksViewNodeExecutionInfo
  {
  }
}
