/*
 * A coroutine that needs no component of its own: it runs on a shared runner object, which is
 * kept across scene loads, goes on each frame after the runner's Update and can be killed before
 * it ends.
 */
using System;
using System.Collections;
using elbeRo.Singleton;

namespace elbeRo.General
{
    public sealed class Coroutine
    {
        private readonly UnityEngine.Coroutine running;

        private Coroutine(IEnumerator routine)
        {
            CoroutineRunner runner = CoroutineRunner.Instance;
            UnityEngine.Object.DontDestroyOnLoad(runner);
            running = runner.StartCoroutine(routine);
        }

        /// <summary>Runs routine; with autoStart false it is not started at all.</summary>
        public static Coroutine Create(IEnumerator routine, bool autoStart = true)
        {
            return autoStart ? new Coroutine(routine) : null;
        }

        /// <summary>Calls then once seconds have passed.</summary>
        public static Coroutine WaitForSeconds(float seconds, Action then)
        {
            return new Coroutine(Wait(seconds, then));
        }

        public static implicit operator bool(Coroutine coroutine)
        {
            return !ReferenceEquals(coroutine, null);
        }

        public void KillCoroutine()
        {
            CoroutineRunner.Instance.StopCoroutine(running);
        }

        private static IEnumerator Wait(float seconds, Action then)
        {
            yield return new UnityEngine.WaitForSeconds(seconds);
            then();
        }

        private sealed class CoroutineRunner : MonoBehaviourSingleton<CoroutineRunner>
        {
        }
    }
}
