/*
 * Maps string keys to a status with one settable notified flag, which the constructor requires;
 * the map starts empty.
 */
using System.Collections.Generic;

namespace DriverCommand.Core.Models
{
    public class FeedbackRecord
    {
        public Dictionary<string, FeedbackStatus> Records { get; set; } = new ();
    }

    public class FeedbackStatus
    {
        public FeedbackStatus(bool notifiedState)
        {
            NotifiedState = notifiedState;
        }

        public bool NotifiedState { get; set; }
    }
}
