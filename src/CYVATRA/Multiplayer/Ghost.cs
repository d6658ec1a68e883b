/*
 * Provides a recorded rival dolphin that exposes the same IPlayerAgent surface as a player, with
 * its PlayerData read from GhostManager rather than held locally. OnAwake caches the sibling and
 * child components. Initialize must run afterwards to apply the costume and let GhostControls
 * compute its limits. On trigger contact with another agent, when ghost collision is enabled, one
 * side is bounced away based on their speeds. ToggleAllTweens pauses or resumes GoKit tweens on
 * its transform.
 */
using CYVATRA.Physics;
using UnityEngine;
using CYVATRA.Game;
using elbeRo.Singleton;
using elbeRo.Pooling;
using CYVATRA.Game.Dolphin;

namespace CYVATRA.Multiplayer
{
    [AddComponentMenu("CYVATRA/Multiplayer/Ghost"), RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(Buoyancy))]
    [RequireComponent(typeof(DolphinCostume))]
    [RequireComponent(typeof(GhostControls))]
    [RequireComponent(typeof(DolphinBendController))]
    [RequireComponent(typeof(DolphinBend))]
    public class Ghost : WeakMonoBehaviourSingleton<Ghost>, IPlayerAgent
    {
        /// <summary>
        /// Reads GhostManager on every access, so it always reflects the current ghost data.
        /// </summary>
        public PlayerData Player
        {
            get
            {
                return GhostManager.CurrentGhostPlayerData;
            }
        }

        public GhostSpawner Spawner { get; private set; }
        public Buoyancy Buoyancy { get; private set; }
        public GhostControls Controls { get; private set; }

        public DolphinCostume Costume { get; set; }
        public DolphinBend Bend { get; private set; }
        public DolphinBendController BendController { get; private set; }

        public Rigidbody CachedRigidbody { get; private set; }

        public GameObject collectEffect;

        public GameObject CachedGameObject
        {
            get
            {
                return cachedGameObject;
            }
        }
        public Transform CachedTransform
        {
            get
            {
                return cachedTransform;
            }
        }

        IPlayerControls IPlayerAgent.Controls
        {
            get
            {
                return Controls;
            }
        }

        IPlayerSpawner IPlayerAgent.Spawner
        {
            get
            {
                return Spawner;
            }
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            Buoyancy = GetComponent<Buoyancy>();
            Controls = GetComponent<GhostControls>();
            // Bend components are searched in children; the others must be on this object.
            Bend = GetComponentInChildren<DolphinBend>();
            BendController = GetComponentInChildren<DolphinBendController>();
            CachedRigidbody = GetComponent<Rigidbody>();
            // GhostSpawner is not among the required components, so the object must carry it for
            // Initialize to work.
            Spawner = GetComponent<GhostSpawner>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (Settings.GhostCollision)
            {
                IPlayerAgent player = other.GetComponentInParent<IPlayerAgent>();
                if (player != null)
                {
                    // Unit vector pointing from the other agent toward the ghost.
                    Vector3 direction = (cachedTransform.position - player.CachedTransform.position).normalized;
                    // A positive difference means the ghost is faster, so the player is pushed
                    // away from it: ghost speed 5 against player 3 bounces the player. On
                    // equal or lower speed the ghost bounces off instead.
                    float speedDifference = GhostManager.CurrentGhostData.Speed - player.Player.PlayerCostume.Speed;
                    if (speedDifference > 0)
                    {
                        player.Controls.Bounce(-direction * Settings.BounceForce);
                    }
                    else
                    {
                        Controls.Bounce(direction * Settings.BounceForce);
                    }

                    Debug.Log(string.Format("{0} (Speed: {1}) bounced into {2} (Speed: {3})",
                                                name,
                                                GhostManager.CurrentGhostData.Speed,
                                                player.CachedGameObject.name,
                                                player.Player.PlayerCostume.Speed));
                }
            }
        }

        /// <summary>
        /// The costume is set before Controls.Initialize, which computes speed and down force from
        /// the ghost data's buffs.
        /// </summary>
        public void Initialize(GhostData ghostData)
        {
            Spawner.SetCostume(ghostData.CostumeId, ghostData.Equip);
            Controls.Initialize();
        }

        private void OnCollected(GameObject go)
        {
            GameObject fx = GameObjectPool.Instantiate(collectEffect);
            fx.transform.position = go.transform.position;
        }

        /// <summary>
        /// Covers every tween on the ghost's transform, including the return-to-path tween started
        /// by Bounce.
        /// </summary>
        public void ToggleAllTweens(bool play)
        {
            var tweens = Go.tweensWithTarget(cachedTransform);
            for (int i = 0; i < tweens.Count; i++)
            {
                if (play)
                {
                    tweens[i].play();
                }
                else
                {
                    tweens[i].pause();
                }
            }
        }
    }
}
