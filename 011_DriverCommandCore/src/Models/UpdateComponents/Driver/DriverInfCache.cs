/*
 * Holds a list of driver information together with the time it was cached.
 */
using DalneLia.Infrastructure;
using System;
using System.Collections.Generic;

namespace DriverCommand.Core.Models.UpdateComponents.Driver
{
    public class DriverInfCache
    {
        public DateTime CacheTime { get; set; }
        public List<DriverInformation> DriverInfs { get; set; } = new List<DriverInformation>();
    }
}
