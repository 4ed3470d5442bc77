/*
 * Adapts a parameterless delegate to IAction. Call runs the delegate given to the constructor each
 * time it is invoked.
 */
using System;

namespace DriverCommand.Core.Models.CTA
{
    public class CheckUpdateAction : IAction
    {
        private readonly Action _retry;

        public CheckUpdateAction(Action retry)
        {
            _retry = retry;
        }

        public void Call()
        {
            _retry();
        }
    }
}
