/*
 * Tracks time from a start moment in steps of a fixed interval in seconds.
 */
using System;

namespace elbeRo.General
{
    public class TimeTracker
    {
        public TimeTracker(DateTime startTime, float interval)
        {
            StartTime = startTime;
            Interval = interval;
        }

        public DateTime StartTime { get; private set; }

        public float Interval { get; private set; }
    }
}
