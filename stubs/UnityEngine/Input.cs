// Stand-in for the Unity engine's Input, Time and coroutines: only the members this project calls.
// The host feeds them: it releases keys and buttons for the frame and sets the frame time. A
// coroutine runs to its first yield when started and goes on after its behaviour's Update.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public static class Input
    {
        private static readonly HashSet<string> released = new HashSet<string>();

        public static bool GetKeyUp(KeyCode key) => released.Contains(key.ToString());

        public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);

        /// <summary>Host: the key or button (by name) goes up in this frame.</summary>
        public static void Release(string keyOrButton) => released.Add(keyOrButton);

        /// <summary>Host: the frame is over, so nothing counts as released any more.</summary>
        public static void EndFrame() => released.Clear();
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60f;
        public static float unscaledDeltaTime => deltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator routine;
        private float waitLeft;

        internal Coroutine(IEnumerator routine) { this.routine = routine; }

        /// <summary>One frame of dt seconds; false once the routine has ended.</summary>
        internal bool Step(float dt)
        {
            waitLeft -= dt;
            if (waitLeft > 0)
                return true;
            if (!routine.MoveNext())
                return false;
            waitLeft = routine.Current is WaitForSeconds wait ? wait.seconds : routine.Current is WaitForSecondsRealtime real ? real.seconds : 0;
            return true;
        }
    }
}
