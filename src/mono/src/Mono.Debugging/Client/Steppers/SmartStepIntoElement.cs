/*
 * One call on a smart step into route: a metadata token and an identifier.
 */
namespace Mono.Debugging.Client.Steppers
{
    public class SmartStepIntoElement
    {
        public uint MetadataToken { get; set; }
        public string Identifier { get; set; }
    }
}
