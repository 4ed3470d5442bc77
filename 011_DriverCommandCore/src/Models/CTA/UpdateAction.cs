/*
 * An IAction built from a list of updatable drivers.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models.CTA
{
    public class UpdateAction : IAction
    {
        public UpdateAction(IList<UpdatableDriver> updatableDrivers) { }

        public void Call() { }
    }
}
