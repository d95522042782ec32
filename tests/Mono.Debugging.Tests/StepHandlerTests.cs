/*
 * Resolves each general step handler from a session container and checks its decision for a
 * one-frame thread after a step of a given kind. CreateSession builds the container as a session
 * would, and SmartStepIntoHandlerTests uses it too; Decide builds the thread and the after-step
 * state and asks one handler. Some handlers read and clear flags in the ThreadSteppingState passed
 * in, so the flags are checked after those calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Autofac;
using Debuggee;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Xunit;
using FrameFilterManager = Mono.Debugging.Client.Steppers.FrameFilterManager<Debuggee.DebuggeeThread, Debuggee.DebuggeeAfterStepState, Debuggee.DebuggeeStepContext>;
using ShouldStepThroughStepHandler = Mono.Debugging.Client.Steppers.ShouldStepThroughStepHandler<Debuggee.DebuggeeThread, Debuggee.DebuggeeAfterStepState, Debuggee.DebuggeeStepContext>;
using ContinueOnStepInStepHandler = Mono.Debugging.Client.Steppers.ContinueOnStepInStepHandler<Debuggee.DebuggeeThread, Debuggee.DebuggeeAfterStepState, Debuggee.DebuggeeStepContext>;
using StepInsideDebuggerHiddenStepHandler = Mono.Debugging.Client.Steppers.StepInsideDebuggerHiddenStepHandler<Debuggee.DebuggeeThread, Debuggee.DebuggeeAfterStepState, Debuggee.DebuggeeStepContext>;
using AutoStepIntoHandler = Mono.Debugging.Client.Steppers.AutoStepIntoHandler<Debuggee.DebuggeeThread, Debuggee.DebuggeeAfterStepState, Debuggee.DebuggeeStepContext>;

namespace Mono.Debugging.Tests
{
    public class StepHandlerTests
    {
        /// <summary>
        /// DebuggeeAfterStepState.ShouldStepThrough reports true when the top frame's method
        /// carries this attribute.
        /// </summary>
        [DebuggerStepThrough]
        private static void StepThroughMethod()
        {
        }

        /// <summary>
        /// Has no DebuggerStepThrough attribute, so it serves as the frame where handlers are
        /// expected to stop.
        /// </summary>
        private static void OrdinaryMethod()
        {
        }

        /// <summary>
        /// Answers true for every state; registered only in a separate container, so the default
        /// session keeps the attribute-based answer.
        /// </summary>
        private class StepThroughOrdinaryMethod : ICustomShouldStepThroughHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext>
        {
            public bool ShouldStepThrough(DebuggeeAfterStepState state) => true;
        }

        /// <summary>
        /// Registers the marked components of the core assembly and of the Debuggee assembly, then
        /// a logger and one shared DebuggeeSession, both taken by DebuggeeSmartStepIntoHandler's
        /// constructor; register adds more before Build.
        /// </summary>
        internal static IContainer CreateSession(Action<ContainerBuilder> register = null)
        {
            var builder = new ContainerBuilder();
            builder.RegisterDebuggerSessionComponents(typeof(StepHandleResult).Assembly, typeof(DebuggeeThread).Assembly);
            builder.RegisterInstance(JetBrains.Util.Logging.Logger.GetLogger<StepHandlerTests>()).As<ILogger>();
            builder.RegisterInstance(new DebuggeeSession()).As<IDebuggerSession>();
            register?.Invoke(builder);
            return builder.Build();
        }

        /// <summary>
        /// Thread 1 holds the method alone at IL offset 0; THandler must be registered as itself,
        /// as RegisterDebuggerSessionComponents does with AsSelf, and a null steppingState becomes
        /// a fresh one.
        /// </summary>
        private static StepHandleResult Decide<THandler>(IContainer session, MethodInfo top, StepKind step,
            ThreadSteppingState steppingState = null, bool notified = false)
            where THandler : IStepHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext>
        {
            var thread = new DebuggeeThread(1, new DebuggeeFrame(top, 0)) { NotifiedCrossThreadDependency = notified };
            return session.Resolve<THandler>().TryStepComplete(new DebuggeeAfterStepState(thread, step),
                steppingState ?? new ThreadSteppingState());
        }

        [Fact]
        public void HandlersDecideThroughTheSessionContainer()
        {
            using var session = CreateSession();
            // The first public implicit operator of ReadOnlySpan<int>, a framework method for the
            // frame filter to act on.
            var spanOperator = typeof(ReadOnlySpan<int>).GetMethods().First(method => method.Name == "op_Implicit");
            var stepThrough = typeof(StepHandlerTests).GetMethod(nameof(StepThroughMethod), BindingFlags.NonPublic | BindingFlags.Static);
            var ordinary = typeof(StepHandlerTests).GetMethod(nameof(OrdinaryMethod), BindingFlags.NonPublic | BindingFlags.Static);

            // A frame in that operator is expected to be passed, deeper on step in and out on step
            // over, while an ordinary frame stops.
            Assert.Equal(StepHandleResult.StepInto, Decide<FrameFilterManager>(session, spanOperator, StepKind.In));
            Assert.Equal(StepHandleResult.StepOut, Decide<FrameFilterManager>(session, spanOperator, StepKind.Over));
            Assert.Equal(StepHandleResult.ContinueBreaking, Decide<FrameFilterManager>(session, ordinary, StepKind.In));

            // The attribute on the top method gives a leave result whose kind differs between step
            // in and step out.
            Assert.Equal(StepHandleResult.LeaveIgnoredFrameWithDebuggerInsideDebuggerHidden, Decide<ShouldStepThroughStepHandler>(session, stepThrough, StepKind.In));
            Assert.Equal(StepHandleResult.LeaveIgnoredFrame, Decide<ShouldStepThroughStepHandler>(session, stepThrough, StepKind.Out));
            Assert.Equal(StepHandleResult.ContinueBreaking, Decide<ShouldStepThroughStepHandler>(session, ordinary, StepKind.In));
            // A separate container with the always-true custom handler added, disposed at the end
            // of this statement.
            using (var customSession = CreateSession(builder => builder.RegisterType<StepThroughOrdinaryMethod>().AsImplementedInterfaces()))
                Assert.Equal(StepHandleResult.LeaveIgnoredFrame, Decide<ShouldStepThroughStepHandler>(customSession, ordinary, StepKind.Over));

            // ContinueOnStepIn comes from NotifiedCrossThreadDependency, so only the notified
            // thread continues.
            Assert.Equal(StepHandleResult.ContinueExecution, Decide<ContinueOnStepInStepHandler>(session, ordinary, StepKind.In, notified: true));
            Assert.Equal(StepHandleResult.ContinueBreaking, Decide<ContinueOnStepInStepHandler>(session, ordinary, StepKind.In));

            // The flag is cleared on both paths: the step out turns into a step in, while the step
            // in just breaks.
            var hidden = new ThreadSteppingState { StepInsideDebuggerHidden = true };
            Assert.Equal(StepHandleResult.StepInto, Decide<StepInsideDebuggerHiddenStepHandler>(session, ordinary, StepKind.Out, hidden));
            Assert.False(hidden.StepInsideDebuggerHidden);
            hidden.StepInsideDebuggerHidden = true;
            Assert.Equal(StepHandleResult.ContinueBreaking, Decide<StepInsideDebuggerHiddenStepHandler>(session, ordinary, StepKind.In, hidden));
            Assert.False(hidden.StepInsideDebuggerHidden);

            // The first step over consumes AutoStepInto, so the same state on the next step gives
            // ContinueBreaking.
            var auto = new ThreadSteppingState { AutoStepInto = true };
            Assert.Equal(StepHandleResult.StepInto, Decide<AutoStepIntoHandler>(session, ordinary, StepKind.Over, auto));
            Assert.False(auto.AutoStepInto);
            Assert.Equal(StepHandleResult.ContinueBreaking, Decide<AutoStepIntoHandler>(session, ordinary, StepKind.Over, auto));
        }
    }
}
