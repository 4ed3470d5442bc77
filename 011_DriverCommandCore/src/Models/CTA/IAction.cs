/*
 * Contract for an action triggered by one parameterless Call.
 */
namespace DriverCommand.Core.Models.CTA
{
    public interface IAction
    {
        void Call();
    }
}
