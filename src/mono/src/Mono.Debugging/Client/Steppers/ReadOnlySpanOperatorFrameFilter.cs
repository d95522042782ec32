using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.Steppers
{
    /// <summary>
    /// implicit operator to convert array to ReadOnlySpan calculates at order of
    /// 1ms of non-optimized code, skip it.
    /// </summary>
    [DebuggerSessionComponent]
    public class ReadOnlySpanOperatorFrameFilter : IFrameFilter
    {
        private const string ReadOnlySpanTypeShortName = "ReadOnlySpan`1";
        private const string ReadOnlySpanOperatorName = "op_Implicit";

        public bool SkipFrame(IStackFrame frame)
        {
            IMetadataMethodLite metadataMethodLite = frame.GetMetadataMethodLite();
            if (metadataMethodLite == null)
                return false;

            // Matches by name only, so every op_Implicit declared on ReadOnlySpan`1 is skipped
            // whatever its parameter type. Frames without method metadata are never skipped.
            return metadataMethodLite.Name == ReadOnlySpanOperatorName && metadataMethodLite.DeclaringType.ShortName == ReadOnlySpanTypeShortName;
        }
    }
}
