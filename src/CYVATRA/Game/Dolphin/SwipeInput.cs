/*
 * Holds the swipe tuning values used by the dolphin controls and keeps them in step with the
 * global config. Initialize loads the config, copies each value into the public fields and
 * subscribes to GlobalsChangedEvent so later changes are copied again; until then the fields keep
 * their serialized values.
 */
using System;
using elbeRo.EventSystems;
using elbeRo.Extensions;
using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.Events;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CYVATRA.Game.Dolphin
{
    [Serializable]
    public sealed class SwipeInput
    {
        public float swipePower;
        public float swipeLength;
        public float swipeAirForce;
        public float swipeAirDrag;
        public float swipeWaterForce;
        public float swipeWaterDrag;
        /// <summary>
        /// UpdateConfig overwrites this, so the 11 lasts only until Initialize runs.
        /// </summary>
        public float swipeForceModifier = 11;

        public void Initialize()
        {
            ConfigGlobals.Init();
            UpdateConfig();
            // A second call to Initialize replaces the listener instead of adding one more.
            EventSystem.Instance.RemoveListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
            EventSystem.Instance.AddListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
        }

        private void HandleGlobalsChangedEvent(GlobalsChangedEvent e)
        {
            UpdateConfig();
        }

        private void UpdateConfig()
        {
            this.swipePower = ConfigGlobals.GetFloat(ControlGlobals.SwipePower);
            this.swipeLength = ConfigGlobals.GetFloat(ControlGlobals.SwipeLength);
            this.swipeAirForce = ConfigGlobals.GetFloat(ControlGlobals.AirForce);
            this.swipeAirDrag = ConfigGlobals.GetFloat(ControlGlobals.AirDrag);
            this.swipeWaterForce = ConfigGlobals.GetFloat(ControlGlobals.WaterForce);
            this.swipeWaterDrag = ConfigGlobals.GetFloat(ControlGlobals.WaterDrag);
            this.swipeForceModifier = ConfigGlobals.GetFloat(ControlGlobals.ForceModifier);
        }
    }
}
