/*
 * Token strings, each equal to its own field name, that distinguish messages about removing
 * updatable targets and resetting target status.
 */
namespace DriverCommand.Core.Kernel.Parameter
{
    public class MessageTokenParameter
    {
        public static readonly string RemoveUpdatableTargetToken
            = "RemoveUpdatableTargetToken";

        public static readonly string ResetTargetStatusToken
            = "ResetTargetStatusToken";
    }
}
