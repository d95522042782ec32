using System.Collections.Generic;
using System.Linq;
using JetBrains.Util;
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Client.Steppers
{
    /// <summary>
    /// Drives a smart step into. BeforeSmartStepInto records the route and the thread. Each later
    /// step completion on that thread then steps into or out until the target call is reached, and
    /// any debugger break cancels it.
    /// </summary>
    public abstract class SmartStepIntoHandler<TThread, TAfterStepState, TStepContext>
        : IStepListener<TThread, TStepContext>,
          IStepHandler<TThread, TAfterStepState, TStepContext>
        where TThread : class
        where TAfterStepState : AfterStepState<TThread, TStepContext>
        where TStepContext : StepContext<TThread>
    {
        #region Constructors

        protected SmartStepIntoHandler(IDebuggerSession session, ILogger logger)
        {
            mySession = session;
            myLogger = logger;
        }

        #endregion

        #region Step listener implementation

        /// <summary>
        /// Ordinary steps neither arm nor reset the handler. Only a smart step into or a debugger
        /// break changes its state.
        /// </summary>
        public void BeforeStepInto(TStepContext stepContext)
        {
        }

        public void BeforeStepOut(TStepContext stepContext)
        {
        }

        public void BeforeStepOver(TStepContext stepContext)
        {
        }

        public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo)
        {
            IThread activeThread = mySession.ActiveThread;

            myMethodTokensRoute = smartStepIntoInfo.Route;
            myRouteDestinationIndex = smartStepIntoInfo.TargetIndex;
            myParentFrameToken = smartStepIntoInfo.CalleeMethodToken;
            myParentFrameIdentifier = smartStepIntoInfo.CalleeMethodIdentifier;
            myParentFrameMaxIlOffset = smartStepIntoInfo.CalleeMethodMaxIlOffset;
            // -1 means no route point has been visited yet, so the route search starts at index 0.
            myCurrentVisitedRoutePoint = -1;

            // Later step events count only when they come from this thread.
            myThreadId = activeThread.Id;
            IsEnabled = true;
        }

        /// <summary>
        /// Any break ends the smart step, so leftover route state cannot steer the next step.
        /// </summary>
        public void OnDebuggerBreak()
        {
            Cancel();
        }

        /// <summary>
        /// Puts the handler back to the disarmed state. TryStepComplete checks IsEnabled before it
        /// reads any of these fields.
        /// </summary>
        private void Cancel()
        {
            myMethodTokensRoute = null;
            myRouteDestinationIndex = -1;
            myParentFrameToken = 0;
            myParentFrameIdentifier = null;
            myParentFrameMaxIlOffset = 0;
            myCurrentVisitedRoutePoint = -1;
            myThreadId = -1;

            IsEnabled = false;
        }

        #endregion

        #region step handling

        private bool IsEnabled { get; set; }

        public int Priority => 150;

        public StepHandleResult TryStepComplete(TAfterStepState state, ThreadSteppingState steppingState)
        {
            if (!IsEnabled)
                return StepHandleResult.ContinueBreaking;

            myLogger.Trace("Smart step into handler is enabled");

            long threadId = state.GetThreadId();
            // An event from another thread means the tracked step is lost. Cancelling keeps the
            // handler from steering an unrelated thread.
            if (myThreadId != threadId)
            {
                myLogger.Trace($"Received event from different thread (started on {myThreadId}, current - {threadId}), break smart step into");
                Cancel();
                return StepHandleResult.ContinueBreaking;
            }

            IEnumerable<CallStackElementShortInfo> callStackElements = state.EnumerateCallStackElements();
            CallStackElementShortInfo topStackElement = callStackElements.FirstOrDefault();
            if (topStackElement == null)
            {
                myLogger.Trace("Call stack doesn't contain managed frames, cancel smart step into");
                Cancel();
                return StepHandleResult.ContinueBreaking;
            }

            // Still in the method where the smart step began: keep stepping into until that
            // frame's IL offset reaches its maximum.
            if (IsParentFrame(topStackElement))
            {
                myLogger.Trace($"Current frame {topStackElement} is parent frame, continue stepping");
                if (ParentFrameHasExpired(topStackElement))
                {
                    OnParentFrameExpired();
                    return StepHandleResult.ContinueBreaking;
                }

                return StepHandleResult.StepInto;
            }

            // Counts depth below the top frame. A value of 1 means the top frame was called
            // directly from the parent frame.
            int frameIndex = 0;
            foreach (CallStackElementShortInfo stackElement in callStackElements.Skip(1))
            {
                frameIndex++;

                if (IsParentFrame(stackElement))
                {
                    myLogger.Trace($"Frame {stackElement} with index {frameIndex} is parent frame");
                    if (ParentFrameHasExpired(stackElement))
                    {
                        OnParentFrameExpired();
                        return StepHandleResult.ContinueBreaking;
                    }

                    // The target can only be a direct callee of the parent frame. Deeper frames
                    // are always stepped out of.
                    if (frameIndex == 1 && CheckVisitedTargetRoutePoint(topStackElement))
                    {
                        myLogger.Trace("Found target frame, stopping");
                        Cancel();
                        return StepHandleResult.ContinueBreaking;
                    }

                    myLogger.Trace($"Parent frame is on depth {frameIndex} > 1, do step out");

                    // Reached at depth 1 when the call is not the target, and at any greater
                    // depth.
                    return StepHandleResult.StepOut;
                }
            }

            // The parent frame is no longer on the stack, so no target call can follow.
            myLogger.Trace("Didn't find the parent frame in stack, stop smart step into");
            Cancel();
            return StepHandleResult.ContinueBreaking;
        }

        private bool IsParentFrame(CallStackElementShortInfo callStackElementShortInfo)
        {
            // Both must match. String == compares by value, and a null identifier matches only
            // null.
            return myParentFrameToken == callStackElementShortInfo.MetadataToken &&
                   myParentFrameIdentifier == callStackElementShortInfo.Identifier;
        }

        private bool ParentFrameHasExpired(CallStackElementShortInfo callStackElementShortInfo)
        {
            // Expired once the offset reaches the maximum: for example, with maximum 0x40 an
            // offset of 0x40 is expired, so the target call can no longer happen in this frame.
            return myParentFrameMaxIlOffset <= callStackElementShortInfo.IlOffset;
        }

        private void OnParentFrameExpired()
        {
            myLogger.Trace("Parent frame is expired, cancel smart step into.");
            Cancel();
        }

        /// <summary>
        /// When we reach the frame from smart step into(current method, in which we've
        /// initiated the step), we can possibly encounter various problems in this method:
        ///  - double call of the target method
        ///    (we need to check whether we visited the target point in the current method);
        ///  - target method isn't executed at all
        ///    (we can check if we have visited all points before this in init/branch)
        /// To prevent this, we save the current parent frame in the stack.
        /// After that, we check the route point passed from the smart step into manager;
        /// After that, if we got call stack with the parent frame from the init/branch with the depth == 1,
        /// it means, we are in the init/branch call and initiated the smart step into in the
        /// same method, so we just did a square and are approaching the branch again. So, we call a step out.
        ///
        /// If everything is fine, we just stop at the target point.
        /// </summary>
        private bool CheckVisitedTargetRoutePoint(CallStackElementShortInfo stackElementShortInfo)
        {
            // For example, with destination index 3 and last visited point 2, this returns true
            // without looking at the current frame.
            if (myCurrentVisitedRoutePoint == myRouteDestinationIndex - 1) // previous index == destination index -1 -> need to stop
                return true;

            // The search resumes after the last visited point, so a route call made twice is not
            // counted again.
            for (int i = myCurrentVisitedRoutePoint + 1; i < myMethodTokensRoute.Count; i++)
            {
                // internal symbols don't have tokens, so we can't check the token equality
                if (myMethodTokensRoute[i].Identifier == stackElementShortInfo.Identifier ||
                    myMethodTokensRoute[i].MetadataToken == stackElementShortInfo.MetadataToken)
                {
                    // Progress is kept even when the match falls short of the destination, so the
                    // next check starts past it.
                    myCurrentVisitedRoutePoint = i;

                    // Matching the destination or any later point counts as arriving.
                    if (i >= myRouteDestinationIndex)
                        return true;

                    return false;
                }
            }

            // A call that matches no remaining route point is not the target, and the caller steps
            // out of it.
            return false;
        }

        #endregion

        #region Fields

        private readonly IDebuggerSession mySession;
        private readonly ILogger myLogger;

        private uint myParentFrameToken;
        private string myParentFrameIdentifier;
        private uint myParentFrameMaxIlOffset;
        private List<SmartStepIntoElement> myMethodTokensRoute;
        private int myRouteDestinationIndex;
        private long myThreadId;
        private int myCurrentVisitedRoutePoint;

        #endregion
    }
}
