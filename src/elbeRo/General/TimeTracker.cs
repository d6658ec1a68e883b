/*
 * Tracks time from a start moment in steps of a fixed interval in seconds: OnTimerInterval is
 * raised after each interval.
 */
using System;
using System.Collections;

namespace elbeRo.General
{
    public class TimeTracker
    {
        public TimeTracker(DateTime startTime, float interval)
        {
            StartTime = startTime;
            Interval = interval;
            Coroutine.Create(Tick(), true);
        }

        public event Action OnTimerInterval;

        public DateTime StartTime { get; private set; }

        public float Interval { get; private set; }

        private IEnumerator Tick()
        {
            while (true)
            {
                yield return new UnityEngine.WaitForSeconds(Interval);
                if (OnTimerInterval != null)
                    OnTimerInterval();
            }
        }
    }
}
