// How a backend's session owner uses the library, on the debuggee stand-in (stubs/Debuggee).
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Debuggee;
using JetBrains.Util;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;

class Vehicle
{
    /// <summary>
    /// Protected and declared on Vehicle, so reading it through a Car below finds a field that Car
    /// itself does not declare.
    /// </summary>
    protected int Wheels = 4;
    /// <summary>
    /// With the default of 4 wheels, Describe(3) gives 4 * 10 + 3 = 43, the value printed for the
    /// invocation below.
    /// </summary>
    public int Describe(int passengers) => Wheels * 10 + passengers;
}

class Car : Vehicle
{
    public string Model { get; } = "roadster";
}

static class Program
{
    static void Main()
    {
        var builder = new ContainerBuilder();
        builder.RegisterDebuggerSessionComponents(typeof(StepHandleResult).Assembly, typeof(DebuggeeThread).Assembly);
        builder.RegisterInstance(JetBrains.Util.Logging.Logger.GetLogger<Car>()).As<ILogger>();
        var thread = new DebuggeeThread(1);
        // The same thread object is kept in a local so its frames can still be set after the
        // container is built.
        builder.RegisterInstance(new DebuggeeSession { ActiveThread = thread }).As<IDebuggerSession>();
        using var session = builder.Build();

        // The thread has stepped into the implicit conversion of an array to a ReadOnlySpan.
        var spanOperator = typeof(ReadOnlySpan<int>).GetMethods().First(method => method.Name == "op_Implicit");
        // One frame at offset 0 inside ReadOnlySpan's implicit conversion; the after-step state
        // below is built over this thread.
        thread.Frames = new[] { new DebuggeeFrame(spanOperator, 0) };
        var state = new DebuggeeAfterStepState(thread, StepKind.In);
        Console.WriteLine($"Stopped at {state.GetMethodPositionPresentation()} after a step in:");
        // Handlers are tried in ascending Priority order, each with the same state and a fresh
        // stepping state; splitting the type name at the backtick drops the generic arity suffix.
        foreach (var handler in session.Resolve<IEnumerable<IStepHandler<DebuggeeThread, DebuggeeAfterStepState, DebuggeeStepContext>>>()
                     .OrderBy(handler => handler.Priority))
            Console.WriteLine($"  {handler.GetType().Name.Split('`')[0],-36} {handler.TryStepComplete(state, new ThreadSteppingState())}");

        var services = new DebuggeeValueServices();
        var car = services.ObjectRole(new Car());
        Console.WriteLine($"Car.Wheels (declared on Vehicle): {DebuggeeValueReference.Read(car.GetInstanceFieldReferenceOrThrow("Wheels", true))}");
        Console.WriteLine($"Car.Model: {DebuggeeValueReference.Read(car.GetInstancePropertyReference("Model"))}");
        Console.WriteLine($"Car.Describe(3): {DebuggeeValueReference.Read(car.GetInstanceMethodInvocationReference(method => method.Name == "Describe", new DebuggeeValueReference(() => 3)))}");

        // A 2 by 3 char array with six elements; each child reference's Indices locate one
        // element, such as [1, 2] = f.
        var array = services.ArrayRole(new[,] { { 'a', 'b', 'c' }, { 'd', 'e', 'f' } });
        Console.WriteLine("Array children:");
        foreach (var element in array.GetChildReferences().Cast<IArrayElementValueReference<object>>())
            Console.WriteLine($"  [{string.Join(", ", element.Indices)}] = {array.GetElement(element.Indices)}");
    }
}
