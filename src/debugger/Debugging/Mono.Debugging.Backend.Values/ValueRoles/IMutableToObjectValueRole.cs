/*
 * Declares one member, ToObject, which yields an IObjectValueRole.
 */
namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public interface IMutableToObjectValueRole
    {
        IObjectValueRole ToObject();
    }
}
