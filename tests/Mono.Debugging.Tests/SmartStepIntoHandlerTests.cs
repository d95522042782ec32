/*
 * Drives the smart step into handler through a scripted series of stops on one thread and checks
 * its answer at each. The constructor builds a session container, makes its own thread the active
 * one and arms the handler through its listener role with a route of calls A, B and C made from P,
 * C being the target. Each Step call replaces the thread's frames, top first, and asks the handler
 * about a step in ending there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Debuggee;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Xunit;

namespace Mono.Debugging.Tests
{
    public class SmartStepIntoHandlerTests
    {
        /// <summary>
        /// Empty methods used only for their MethodInfo and metadata token: P makes the calls, and
        /// A, B and C are the calls on the route.
        /// </summary>
        private static void P() { }
        private static void A() { }
        private static void B() { }
        private static void C() { }

        /// <summary>
        /// Passed as the callee's last IL offset; a stop in P at this offset is expected to cancel
        /// the smart step.
        /// </summary>
        private const uint MaxIlOffset = 40;

        /// <summary>
        /// Thread 1, made the session's active thread; it starts without frames, which each Step
        /// sets.
        /// </summary>
        private readonly DebuggeeThread myThread = new DebuggeeThread(1);
        private readonly IStepListener<DebuggeeThread, DebuggeeStepContext> myListener;
        private readonly IStepHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext> myHandler;

        private static MethodInfo Method(string name) =>
            typeof(SmartStepIntoHandlerTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);

        private static SmartStepIntoElement Element(string name) =>
            new SmartStepIntoElement { MetadataToken = (uint) Method(name).MetadataToken, Identifier = name };

        /// <summary>
        /// The handler is picked out of all registered step handlers, and Assert.Same checks that
        /// the listener resolves to that very instance, so the route given below is the one
        /// TryStepComplete reads.
        /// </summary>
        public SmartStepIntoHandlerTests()
        {
            var session = StepHandlerTests.CreateSession();
            ((DebuggeeSession) session.Resolve<IDebuggerSession>()).ActiveThread = myThread;
            myListener = session.Resolve<IStepListener<DebuggeeThread, DebuggeeStepContext>>();
            myHandler = session.Resolve<IEnumerable<IStepHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext>>>()
                .OfType<DebuggeeSmartStepIntoHandler>().Single();
            Assert.Same(myListener, myHandler);

            // TargetIndex 2 picks C, so A and B are to be stepped out of and C broken in.
            myListener.BeforeSmartStepInto(new SmartStepIntoInfo
            {
                Route = new List<SmartStepIntoElement> { Element("A"), Element("B"), Element("C") },
                TargetIndex = 2,
                CalleeMethodToken = (uint) Method("P").MetadataToken,
                CalleeMethodIdentifier = "P",
                CalleeMethodMaxIlOffset = MaxIlOffset
            });
        }

        /// <summary>
        /// Each call gets a fresh ThreadSteppingState and a step-in state, so only the handler's
        /// own state carries over from stop to stop.
        /// </summary>
        private StepHandleResult Step(DebuggeeThread thread, params (string Method, uint IlOffset)[] frames)
        {
            thread.Frames = frames.Select(frame => new DebuggeeFrame(Method(frame.Method), frame.IlOffset)).ToArray();
            return myHandler.TryStepComplete(new DebuggeeAfterStepState(thread, StepKind.In), new ThreadSteppingState());
        }

        private StepHandleResult Step(params (string Method, uint IlOffset)[] frames) => Step(myThread, frames);

        /// <summary>
        /// Trace: P:5 steps in; A over P:10 is an earlier call, so step out; B the same; C over
        /// P:20 is the target, so break; the later stop at P:22 also gets ContinueBreaking, the
        /// handler being done.
        /// </summary>
        [Fact]
        public void StepsOutOfEarlierCallsAndBreaksInTheTarget()
        {
            Assert.Equal(StepHandleResult.StepInto, Step(("P", 5)));
            Assert.Equal(StepHandleResult.StepOut, Step(("A", 0), ("P", 10)));
            Assert.Equal(StepHandleResult.StepInto, Step(("P", 12)));
            Assert.Equal(StepHandleResult.StepOut, Step(("B", 0), ("P", 14)));
            Assert.Equal(StepHandleResult.StepInto, Step(("P", 16)));
            Assert.Equal(StepHandleResult.ContinueBreaking, Step(("C", 0), ("P", 20)));
            Assert.Equal(StepHandleResult.ContinueBreaking, Step(("P", 22)));
        }

        /// <summary>
        /// Each path arms the handler at P:5, then cancels it: a stop on thread 2 instead of active
        /// thread 1, a stop in P at MaxIlOffset, a stack with A but no P beneath, or a debugger
        /// break. P:8, which would give StepInto while armed, then gives ContinueBreaking.
        /// </summary>
        [Theory]
        [InlineData("another thread")]
        [InlineData("parent frame expired")]
        [InlineData("parent frame not in stack")]
        [InlineData("debugger break")]
        public void CancellingPathsBreakAndTurnTheHandlerOff(string path)
        {
            Assert.Equal(StepHandleResult.StepInto, Step(("P", 5)));
            switch (path)
            {
                case "another thread":
                    Assert.Equal(StepHandleResult.ContinueBreaking, Step(new DebuggeeThread(2), ("P", 6)));
                    break;
                case "parent frame expired":
                    Assert.Equal(StepHandleResult.ContinueBreaking, Step(("P", MaxIlOffset)));
                    break;
                case "parent frame not in stack":
                    Assert.Equal(StepHandleResult.ContinueBreaking, Step(("A", 0)));
                    break;
                default:
                    myListener.OnDebuggerBreak();
                    break;
            }

            Assert.Equal(StepHandleResult.ContinueBreaking, Step(("P", 8)));
        }
    }
}
