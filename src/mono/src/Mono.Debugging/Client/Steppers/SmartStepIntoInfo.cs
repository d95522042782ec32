using System.Collections.Generic;

namespace Mono.Debugging.Client.Steppers
{
    /// <summary>
    /// The calls of a line up to the one to step into (<see cref="TargetIndex"/> in <see cref="Route"/>),
    /// and the method that makes them.
    /// </summary>
    public class SmartStepIntoInfo
    {
        public List<SmartStepIntoElement> Route { get; set; }
        /// <summary>
        /// Index in Route: for A, B, C and 2, A and B are stepped out of.
        /// </summary>
        public int TargetIndex { get; set; }
        public uint CalleeMethodToken { get; set; }
        public string CalleeMethodIdentifier { get; set; }
        public uint CalleeMethodMaxIlOffset { get; set; }
    }
}
