/*
 * Tasks-view execution info for an asynchronous delegate, adding optional delegate source
 * information to the method identity held by NoFrameExecutionInfo.
 */
using System;
using JetBrains.Annotations;
using Mono.Debugging.Client.Values.DelegateSubscribers;

namespace Mono.Debugging.Client.TasksView.Nodes.Execution
{
  public class AsyncDelegateExecutionInfo : NoFrameExecutionInfo
  {
    public AsyncDelegateExecutionInfo(
      Guid? mvid,
      uint? methodToken,
      [NotNull] string methodQualifiedName,
      bool isUserCode,
      DelegateSourceInfo? delegateSourceInfo)
      : base(mvid, methodToken, methodQualifiedName, isUserCode)
    {
      DelegateSourceInfo = delegateSourceInfo;
    }

    /// <summary>
    /// May be null, since the constructor accepts null.
    /// </summary>
    public DelegateSourceInfo? DelegateSourceInfo { get; }
  }
}
