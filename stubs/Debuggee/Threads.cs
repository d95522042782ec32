// Stands in for a runtime's debugger backend (see README): threads, frames, step states and the session,
// with this very process as the debuggee. A test or example sets a thread's frames as a stopped thread would show them.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Threads;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.MetadataLite.API;

namespace Debuggee
{
    public class DebuggeeFrame : IStackFrame
    {
        public DebuggeeFrame(MethodInfo method, uint ilOffset)
        {
            Method = method;
            IlOffset = ilOffset;
        }

        public MethodInfo Method { get; }
        public uint IlOffset { get; }

        public IMetadataMethodLite GetMetadataMethodLite() => new ReflectionMethod(Method);
    }

    public class DebuggeeThread : IThread<DebuggeeThread>, ICallStack
    {
        public DebuggeeThread(long id, params DebuggeeFrame[] frames)
        {
            Id = id;
            Frames = frames;
        }

        public long Id { get; }

        /// <summary>The call stack, top frame first.</summary>
        public DebuggeeFrame[] Frames { get; set; }

        /// <summary>Set when the thread called Debugger.NotifyOfCrossThreadDependency after the break.</summary>
        public bool NotifiedCrossThreadDependency { get; set; }

        public ICallStack CallStack => this;

        public IStackFrame TopFrame => Frames.FirstOrDefault();
    }

    public class DebuggeeStepContext : StepContext<DebuggeeThread>
    {
        public DebuggeeStepContext(DebuggeeThread thread) : base(thread)
        {
        }

        public override long GetThreadId() => Thread.Id;
    }

    public enum StepKind
    {
        In,
        Over,
        Out
    }

    /// <summary>The thread as it stands after a step of the given kind.</summary>
    public class DebuggeeAfterStepState : AfterStepState<DebuggeeThread, DebuggeeStepContext>
    {
        private readonly DebuggeeThread myThread;
        private readonly StepKind myStep;

        public DebuggeeAfterStepState(DebuggeeThread thread, StepKind step) : base(thread)
        {
            myThread = thread;
            myStep = step;
        }

        public override bool HasQueuedCallbacks(DebuggeeThread thread) => false;
        public override bool IsValid() => true;
        public override bool ContinueOnStepIn() => myThread.NotifiedCrossThreadDependency;

        public override bool ShouldStepThrough() =>
            myThread.Frames.FirstOrDefault() is DebuggeeFrame top && top.Method.IsDefined(typeof(DebuggerStepThroughAttribute), false);

        public override long GetThreadId() => myThread.Id;

        public override IEnumerable<CallStackElementShortInfo> EnumerateCallStackElements() =>
            myThread.Frames.Select(frame =>
                new CallStackElementShortInfo((uint) frame.Method.MetadataToken, frame.IlOffset, frame.Method.Name));

        public override bool IsStepOut() => myStep == StepKind.Out;
        public override bool IsStepIn() => myStep == StepKind.In;
        public override DebuggeeStepContext CreateStepContext() => new DebuggeeStepContext(myThread);

        public override string GetMethodPositionPresentation() =>
            myThread.Frames.FirstOrDefault() is DebuggeeFrame top
                ? $"{top.Method.DeclaringType?.Name}.{top.Method.Name}:IL_{top.IlOffset:X4}"
                : "<no frames>";
    }

    public class DebuggeeSession : IDebuggerSession
    {
        public Mono.Debugging.Client.Threads.IThread ActiveThread { get; set; }
    }

    /// <summary>The backend's smart step into, closed over its own types.</summary>
    [DebuggerSessionComponent]
    public class DebuggeeSmartStepIntoHandler : SmartStepIntoHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext>
    {
        public DebuggeeSmartStepIntoHandler(IDebuggerSession session, ILogger logger) : base(session, logger)
        {
        }
    }
}
