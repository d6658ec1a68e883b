/*
 * Moves the ghost along a recorded path and decides when physics takes over. While input is
 * enabled, a kinematic rigidbody is moved along X and Y curves built from the recording. When
 * input is off (paused, bounced or past the recording's end), buoyancy and gravity take over, with
 * speed clamping and extra downward force in the air. Update computes a facing rotation from
 * submersion and velocity, which FixedUpdate applies. StartGhost loads a recording, and Initialize
 * reads the buff settings that UpdateConfig loads, so those must be loaded first for the balanced
 * limits to hold.
 */
using CYVATRA.Events;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using UnityEngine;
using UnityEngine.Serialization;

namespace CYVATRA.Multiplayer
{
    [AddComponentMenu("CYVATRA/Multiplayer/GhostControls"), RequireComponent(typeof(Ghost))]
    public sealed class GhostControls : AgentComponent, IPlayerControls
    {
        public Ghost CachedGhost { get; private set; }

        public Vector3 StartPosition { get; private set; }
        public Quaternion StartRotation { get; private set; }

        public Quaternion LookRotation { get; set; }

        public bool UpdateRotation
        {
            get
            {
                return this.updateRotation;
            }
            set
            {
                this.updateRotation = value;
            }
        }
        private bool updateRotation = true;

        /// <summary>
        /// True makes the body kinematic with no gravity or buoyancy so it follows the path; false
        /// hands it to physics. Every set also resets buoyancy and bend state.
        /// </summary>
        public bool InputEnabled
        {
            get
            {
                return this.inputEnabled;
            }
            set
            {
                this.inputEnabled = value;

                CachedGhost.Buoyancy.EnableBuoyancy = !value;
                CachedGhost.Buoyancy.Reset();
                CachedGhost.BendController.Reset();

                CachedGhost.CachedRigidbody.useGravity = !value;
                CachedGhost.CachedRigidbody.isKinematic = value;
            }
        }

        /// <summary>
        /// Velocity multiplier for the step the ghost drops from air into water, applied only under
        /// physics; waterAirVelocityModifier does the same for leaving the water.
        /// </summary>
        [FormerlySerializedAs("AirWaterVelocityModifier")]
        [SerializeField]
        private float airWaterVelocityModifier = 0.75f;

        [FormerlySerializedAs("WaterAirVelocityModifier")]
        [SerializeField]
        private float waterAirVelocityModifier = 1.0f;



        [FormerlySerializedAs("MaxSpeed")]
        [SerializeField]
        private float maxSpeed = 25f;
        public float MaxSpeed
        {
            get 
            {
                return maxSpeed;
            }
        }

        [FormerlySerializedAs("AirDownForce")]
        [SerializeField]
        private float airDownForce = 40f;

        [FormerlySerializedAs("StartIdleVelocity")]
        [SerializeField]
        private float startIdleVelocity = 3.0f;

        [FormerlySerializedAs("IdleTimeOut")]
        [SerializeField]
        private float idleTimeOut = 1.0f;

        [FormerlySerializedAs("IdleTurnSpeed")]
        [SerializeField]
        private float idleTurnSpeed = 0.5f;

        [FormerlySerializedAs("IdleYawnPossiblity")]
        [SerializeField]
        private float idleYawnPossibility = 0.05f;

        [FormerlySerializedAs("TurnBackSpeed")]
        [SerializeField]
        private float turnBackSpeed = 3.0f;

        [FormerlySerializedAs("MinTurnbackVelocity")]
        [SerializeField]
        private float minTurnBackVelocity = 15f;

        [FormerlySerializedAs("AirYawnPorpability")]
        [SerializeField]
        private float airYawnPropability = 0.05f;

        [SerializeField]
        private float turnInterpolation = 4.0f;

        /// <summary>
        /// Height from the previous airborne step; float.MinValue means none recorded, so the next
        /// step records one.
        /// </summary>
        private float maxHeight = float.MinValue;
        private float currentIdleTime = 0;

        private float lastSubmerged = 0f;
        /// <summary>
        /// The four buff values are loaded by UpdateConfig and read by Initialize's speed and
        /// down-force calculations.
        /// </summary>
        private float buffsAirTimeRange;

        private float buffsAirTimeMultiplier;

        private float buffsSpeedRange;

        private float buffsSpeedMultiplier;

        private float cachedAirDownForce;
        /// <summary>
        /// Limits fixed by Initialize; until it runs both are 0, so velocity clamps to zero.
        /// </summary>
        private float cachedMaxSpeed;

        // Fixed path to follow for ghost
        private GhostTricksetRecording ghostRecording;
        /// <summary>
        /// Curves map recording time to x and y; z is always 0.
        /// </summary>
        private AnimationCurve ghostPathX;
        private AnimationCurve ghostPathY;
        private float ghostTime;
        /// <summary>
        /// Largest time key in the recording; path following stops once ghostTime passes it.
        /// </summary>
        private float recordDuration;
        private bool recordFinished;
        private bool inputEnabled;

        /// <summary>
        /// Faces toward x=0 and toward -z: at x=3 the sign is -1, giving (-1, 0, -1); at x=0
        /// Mathf.Sign returns 1, so it also gives (-1, 0, -1).
        /// </summary>
        private Vector3 IdleLookRotation
        {
            get
            {
                float sign = Mathf.Sign(cachedTransform.position.x) * -1f;
                return new Vector3(sign, 0, -1);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            CachedGhost = GetComponent<Ghost>();
        }

        private void Start()
        {
            StartPosition = cachedTransform.position;
            // Captures LookRotation as it was before the idle facing is assigned below.
            StartRotation = LookRotation;

            LookRotation = Quaternion.LookRotation(IdleLookRotation, Vector3.up);

            UpdateConfig();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EventSystem.Instance.AddListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
            EventSystem.Instance.AddListener<GamePauseEvent>(HandleGamePauseEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<GlobalsChangedEvent>(HandleGlobalsChangedEvent);
            EventSystem.Instance.RemoveListener<GamePauseEvent>(HandleGamePauseEvent);
        }

        private void Update()
        {
            if (!CYVATRAGame.Paused && CachedGhost.CachedRigidbody != null)
            {
                float dt = Time.unscaledDeltaTime;
                Quaternion targetLookRotation = Quaternion.identity;
                float interpolation = turnInterpolation * dt;

                if (CachedGhost.Buoyancy.submerged > 0)
                {
                    Quaternion targetRotation = CachedGhost.CachedRigidbody.rotation;
                    Vector3 velocity = CachedGhost.CachedRigidbody.velocity;
                    // Squared speeds are compared: with startIdleVelocity 3, sqrMagnitude under 9
                    // counts as idle. After idleTimeOut seconds of idling, the ghost turns slowly
                    // to the idle facing and may yawn.
                    if (velocity.sqrMagnitude < startIdleVelocity * startIdleVelocity)
                    {
                        if (currentIdleTime > idleTimeOut)
                        {
                            targetRotation = Quaternion.LookRotation(IdleLookRotation, Vector3.up);
                            interpolation *= idleTurnSpeed;
                            CachedGhost.Bend.TryYawn(idleYawnPossibility * dt);
                        }
                        else
                        {
                            currentIdleTime += Time.deltaTime;
                        }
                    }
                    else
                    {
                        currentIdleTime = 0f;
                        Vector3 up = Vector3.up;
                        // Above minTurnBackVelocity the ghost keeps its own up vector so fast
                        // swimming holds its roll; below that world up is used. Either way z is
                        // zeroed to keep up in the XY plane.
                        if (CachedGhost.CachedRigidbody.velocity.sqrMagnitude > minTurnBackVelocity * minTurnBackVelocity)
                        {
                            up = CachedGhost.CachedRigidbody.transform.up;
                        }
                        targetRotation = Quaternion.LookRotation(CachedGhost.CachedRigidbody.velocity.normalized,
                                                                 new Vector3(up.x, up.y, 0));
                        interpolation *= turnBackSpeed;
                    }

                    // Clamp01 keeps the slerp from overshooting when a long frame pushes the
                    // interpolation above 1.
                    targetLookRotation =
                        Quaternion.Slerp(CachedGhost.CachedRigidbody.rotation, targetRotation, Mathf.Clamp01(interpolation));
                }
                else
                {
                    if (CachedGhost.CachedRigidbody.velocity.y > 0)
                    {
                        CachedGhost.Bend.TryYawn(airYawnPropability * Time.deltaTime);
                    }

                    // v starts at zero each frame, so SmoothDamp carries no smoothing velocity
                    // between frames and only blends forward toward the velocity.
                    Vector3 v = Vector3.zero;
                    Vector3 direction = Vector3.SmoothDamp(CachedGhost.CachedRigidbody.transform.forward,
                                                            CachedGhost.CachedRigidbody.velocity,
                                                            ref v,
                                                            Mathf.Clamp01(16.0f * dt));
                    targetLookRotation = Quaternion.LookRotation(direction, 
                                                                    new Vector3(CachedGhost.CachedRigidbody.transform.up.x, 
                                                                                CachedGhost.CachedRigidbody.transform.up.y,
                                                                                0));
                }

                LookRotation = targetLookRotation;
            }
        }

        private void FixedUpdate()
        {
            if (!CYVATRAGame.Paused && CachedGhost.CachedRigidbody != null)
            {
                Vector3 targetVelocity = CachedGhost.CachedRigidbody.velocity;
                Vector3 targetAngularVelocity = CachedGhost.CachedRigidbody.angularVelocity;
                Quaternion lookRotation = LookRotation;

                // ghostTime is advanced before sampling, so the curve gives the next position, and
                // targetVelocity is the difference from the current position.
                if (InputEnabled && ghostRecording != null)
                {
                    if (ghostTime <= recordDuration)
                    {
                        ghostTime += UnityEngine.Time.fixedDeltaTime;
                        Vector3 nextPosition = new Vector3(ghostPathX.Evaluate(ghostTime),
                                                    ghostPathY.Evaluate(ghostTime), 0f);
                        targetVelocity = nextPosition - CachedGhost.CachedRigidbody.position;
                        // Kinematic bodies are moved directly; otherwise the difference is applied
                        // as velocity below.
                        if (CachedGhost.CachedRigidbody.isKinematic)
                        {
                            CachedGhost.CachedRigidbody.MovePosition(nextPosition);
                        }
                    }
                }

                // Passing the last key hands the ghost to physics once; recordFinished stops this
                // from repeating.
                if (ghostTime > recordDuration && !recordFinished)
                {
                    recordFinished = true;
                    InputEnabled = false;
                }

                // Water-crossing multipliers apply only under physics, on the step submerged
                // crosses zero in either direction; lastSubmerged is updated after the check for
                // the next step.
                if (!InputEnabled || recordFinished)
                {
                    if (lastSubmerged <= 0 && CachedGhost.Buoyancy.submerged > 0)
                    {
                        if (!CachedGhost.CachedRigidbody.isKinematic)
                        {
                            targetVelocity *= airWaterVelocityModifier;
                        }
                    }
                    else if (lastSubmerged > 0 && CachedGhost.Buoyancy.submerged <= 0 && 
                    !CachedGhost.CachedRigidbody.isKinematic)
                    {
                        targetVelocity *= waterAirVelocityModifier;
                    }
                }
                lastSubmerged = CachedGhost.Buoyancy.submerged;

                if (!CachedGhost.CachedRigidbody.isKinematic)
                {
                    // Limited to cachedMaxSpeed: with a limit of 25, a target of magnitude 30
                    // becomes 25.
                    CachedGhost.CachedRigidbody.velocity = Vector3.ClampMagnitude(targetVelocity, cachedMaxSpeed);
                    CachedGhost.CachedRigidbody.angularVelocity = targetAngularVelocity;
                }

                // In the air, force is applied only when lower than the last recorded height; the
                // height is then reset, so while falling the force lands on every other step.
                if (CachedGhost.Buoyancy.submerged <= 0 && !CachedGhost.CachedRigidbody.isKinematic)
                {
                    if (CachedGhost.CachedRigidbody.position.y < maxHeight)
                    {
                        CachedGhost.CachedRigidbody.AddForce(Vector3.down * cachedAirDownForce, ForceMode.Acceleration);
                        maxHeight = float.MinValue;
                    }
                    else
                    {
                        maxHeight = CachedGhost.CachedRigidbody.position.y;
                    }
                }

                // Applies the rotation computed in Update, so turning takes effect on the physics
                // step.
                if (updateRotation)
                {
                    CachedGhost.CachedRigidbody.MoveRotation(lookRotation);
                }
            }
        }

        /// <summary>
        /// Builds one curve key per time point and sets the duration to the largest time: points at
        /// 0, 1.5 and 3.2 give 3.2. Input is not enabled here.
        /// </summary>
        public void StartGhost(GhostTricksetRecording ghostData)
        {
            this.ghostRecording = ghostData;
            this.ghostTime = 0;
            recordDuration = 0;
            ghostPathX = new AnimationCurve();
            ghostPathY = new AnimationCurve();
            for (int i = 0; i < ghostRecording.TimePoints.Count; i++)
            {
                TimePoint point = ghostRecording.TimePoints[i];
                ghostPathX.AddKey(point.time, point.position.x);
                ghostPathY.AddKey(point.time, point.position.y);

                recordDuration = Mathf.Max(recordDuration, point.time);
            }

            recordFinished = false;

            // The target indicator is optional and is set up only when present.
            CYVATRA.UI.AddTargetIndicator addTarget = GetComponent<CYVATRA.UI.AddTargetIndicator>();
            if (addTarget)
            {
                addTarget.Image = GhostManager.CurrentGhostPlayerData.PlayerCostume.PreviewImage;
                addTarget.Activate();
            }
        }

        public void Initialize()
        {
            cachedMaxSpeed = GetMaxSpeed();
            cachedAirDownForce = GetAirDownForce();          
        }

        /// <summary>
        /// Switches to physics, applies the impulse, then after 0.5 s tweens for 0.5 s back to the
        /// path point at the current ghostTime. ghostTime does not advance while input is off, so
        /// the ghost resumes where it was knocked away, and path following starts again when the
        /// tween completes, unless the recording has ended.
        /// </summary>
        public void Bounce(Vector3 force)
        {
            this.InputEnabled = false;
            Agent.CachedRigidbody.AddForce(force, ForceMode.Impulse);
            elbeRo.General.Coroutine.WaitForSeconds(0.5f, () =>
            {
                Vector3 position = new Vector3(ghostPathX.Evaluate(ghostTime),
                                                               ghostPathY.Evaluate(ghostTime), 0f);
                Go.to(cachedTransform, 0.5f, new GoTweenConfig()
                    .position(position, false)
                    .onComplete((t) =>
                    {
                        this.InputEnabled = !recordFinished;
                    }));
            });
        }

        private void HandleGlobalsChangedEvent(GlobalsChangedEvent @event)
        {
            UpdateConfig();
        }

        private void HandleGamePauseEvent(GamePauseEvent @event)
        {
            // Pausing hands the ghost to physics, and unpausing turns path following back on
            // while the recording has path left.
            InputEnabled = !@event.Paused && !recordFinished;
        }

        private void UpdateConfig()
        {
            buffsAirTimeRange = ConfigGlobals.GetFloat(ControlGlobals.BuffsAirTimeRange);
            buffsAirTimeMultiplier = ConfigGlobals.GetFloat(ControlGlobals.BuffsAirTimeMultiplier);
            buffsSpeedRange = ConfigGlobals.GetFloat(ControlGlobals.BuffsSpeedRange);
            buffsSpeedMultiplier = ConfigGlobals.GetFloat(ControlGlobals.BuffsSpeedMultiplier);
        }

        private float GetMaxSpeed()
        {
            // Speed buff 6 with range 5 and multiplier 0.1 gives a modifier of 0.1, so 25 becomes
            // 27.5; a buff below the range lowers the limit.
            return this.MaxSpeed + (this.MaxSpeed * CalculateBalancedSpeedModifier());
        }

        private float GetAirDownForce()
        {
            // A higher AirTime lowers the down force: AirTime 6, range 5 and multiplier 0.1 turn
            // 40 into 36.
            return airDownForce - (airDownForce * CalculateBalancedAirTimeModifier());
        }

        private float CalculateBalancedSpeedModifier()
        {
            float result = GhostManager.CurrentGhostData.Speed;
            result -= buffsSpeedRange;
            result *= buffsSpeedMultiplier;
            return result;
        }

        private float CalculateBalancedAirTimeModifier()
        {
            float result = GhostManager.CurrentGhostData.AirTime;
            result -= buffsAirTimeRange;
            result *= buffsAirTimeMultiplier;
            return result;
        }
    }
}
