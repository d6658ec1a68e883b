/*
 * Checks the player-pref getter actions and the active-scene-name action, each on a state run
 * through Host's frames. Host clears the prefs and loads a fresh scene for every test.
 */
using elbeRo.StateMachine.Actions.PlayerPrefs;
using elbeRo.StateMachine.Actions.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Elbero
{
    public class PlayerPrefsAndSceneActionsTests : Host
    {
        [Fact]
        public void PrefGettersReadStoredKeysAndFallBackToTheDefault()
        {
            PlayerPrefs.SetInt("Jumps", 7);
            PlayerPrefs.SetFloat("Speed", 2.5f);
            PlayerPrefs.SetInt("Muted", 1);
            var owner = NewState();
            var jumps = owner.AddComponent<GetPlayerPrefInt>();
            Set(jumps, "key.value", "Jumps");
            var speed = owner.AddComponent<GetPlayerPrefFloat>();
            Set(speed, "key.value", "Speed");
            var muted = owner.AddComponent<GetPlayerPrefBool>();
            Set(muted, "key.value", "Muted");
            var missing = owner.AddComponent<GetPlayerPrefInt>();
            Set(missing, "key.value", "Never stored");
            Set(missing, "defaultValue.value", 42);
            // With no key set, this getter is expected to give its default of 5.
            var unset = owner.AddComponent<GetPlayerPrefInt>();
            Set(unset, "defaultValue.value", 5);
            // Jumps was stored as an int, so reading it as a float is expected to give the default
            // 9 rather than 7.
            var otherType = owner.AddComponent<GetPlayerPrefFloat>();
            Set(otherType, "key.value", "Jumps");
            Set(otherType, "defaultValue.value", 9f);

            Frame(owner, first: true);

            Assert.Equal(7, Get(jumps, "result.value"));
            Assert.Equal(2.5f, Get(speed, "result.value"));
            Assert.Equal(true, Get(muted, "result.value"));
            Assert.Equal(42, Get(missing, "result.value"));
            Assert.Equal(5, Get(unset, "result.value"));
            Assert.Equal(9f, Get(otherType, "result.value"));
        }

        [Fact]
        public void SceneNameIsReadOnEntryAndFollowedOnlyWhileEveryFrameIsSet()
        {
            var owner = NewState();
            var once = owner.AddComponent<GetActiveSceneName>();
            var following = owner.AddComponent<GetActiveSceneName>();
            // Only this action has everyFrame set, so only it is expected to take the new scene
            // name.
            Set(following, "everyFrame.value", true);

            Frame(owner, first: true);
            Assert.Equal("Test", Get(once, "scene.value"));
            // Host starts each test in the scene named Test. Loading Shop between frames shows
            // which action reads the name again.
            SceneManager.LoadScene("Shop");
            Frame(owner);

            Assert.Equal("Test", Get(once, "scene.value"));
            Assert.Equal("Shop", Get(following, "scene.value"));
        }
    }
}
