/*
 * An enum with no named values.
 */
namespace Mono.Debugging.Client.TasksView.Nodes
{
  public enum TasksViewNodeStatus
  {
  }
}
