/*
 * Moves, turns and renders the player boat in one of two modes. Under player control it advances
 * along the hull's up vector at currentSpeed and turns by the handwheel while the game is running.
 * In demo mode it steers toward a queue of waypoints filled by LoadNextDemoPoints. Collisions
 * relayed by PlayerCollider are sorted by layer name: coast and barrels crash the boat unless the
 * shield absorbs them, while shields and anchors are collected. Static events report pickups and
 * shield use to listeners. SetAliveStatus keeps the sprites, bubbles, trail and explosion in step
 * with IsAlive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CustomTools.Extensions.Core.Action;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] private ParticleSystem boatBubblesParticleSystem;
    [SerializeField] private ParticleSystem boatExplosionParticleSystem;
    [SerializeField] private Transform ship;
    [SerializeField] private Transform shipDown;
    [SerializeField] private Transform shipShadow;
    [SerializeField] private PlayerCollider playerCollider;
    
    public static event Action OnGetShield;
    public static event Action OnGetAnchor;
    public static event Action<Vector3> OnGetAnchorPos;
    public static event Action OnGetShieldUsingShield;
    public static event Action OnDestroyBarrelUsingShield;

    public Transform CachedTransform => cachedTransform;

    public bool IsAlive { get; private set; }


    private Handwheel handWheel;

    /// <summary>
    /// Fetches the Handwheel singleton on first use if Start has not assigned it yet.
    /// </summary>
    private Handwheel HandWheel => handWheel ?? (handWheel = Handwheel.Instance);

    private float currentSpeed;
    private GameController gameController;
    private TrailRenderer trailRenderer;
    private SpriteRenderer boatSprite;
    private SpriteRenderer boatDownSprite;
    private SpriteRenderer boatShadowSprite;
    private CameraController cameraController;
    private SoundController soundController;
    private PlayerShield playerShield;
    private Rigidbody2D rgb;
    private Transform cachedTransform;

    /// <summary>
    /// Starts in demo mode, so Update steers by waypoints until ResetAndStart switches to player
    /// control.
    /// </summary>
    private ControlledBy controlledByStatus = ControlledBy.ByDemo;
    private float angle;
    private Vector3 moveRotation;
    

    private float timeThatIsNeedToAriveToDestinationPoint = 2f;
    /// <summary>
    /// Waypoint queue consumed from the front; index 0 is always the current demo target.
    /// </summary>
    private List<Vector3> targetPositions = new List<Vector3>(); 
    /// <summary>
    /// Time of the last coast vibration, used to allow at most one such haptic per 0.05 seconds.
    /// </summary>
    private float lastVibrationTime = 0;

    private void Awake()
    {
        gameController = GameController.Instance;
        cameraController = CameraController.Instance;
        soundController = SoundController.Instance;
        trailRenderer = GetComponentInChildren<TrailRenderer>();
        playerShield = GetComponentInChildren<PlayerShield>();
        rgb = GetComponent<Rigidbody2D>();

        boatSprite = ship.GetComponent<SpriteRenderer>();
        boatDownSprite = shipDown.GetComponent<SpriteRenderer>();
        boatShadowSprite = shipShadow.GetComponent<SpriteRenderer>();
        // Subscribed in Awake, so collisions are handled even before Start runs.
        playerCollider.OnObjectCollision += OnCollision;
        cachedTransform = transform;
    }

    private void Start()
    {
        ChangeBoatSprite(gameController.GetPlayerBoat());
        gameController.PlayerBoatHasBeenUpdated.AddListener(ChangeBoatSprite);
        handWheel = Handwheel.Instance;
    }

    private void ChangeBoatSprite(Boat boat)
    {
        boatSprite.sprite = boat.BoatSprite;
        boatDownSprite.sprite = boat.BoatBulkSprite;
        boatShadowSprite.sprite = boat.ShadowSprite;
    }

    public void ResetAndStart()
    {
        targetPositions.Clear();

        ship.localEulerAngles = Vector3.zero;
        shipDown.localEulerAngles = Vector3.zero;
        shipShadow.localEulerAngles = Vector3.zero;

        controlledByStatus = ControlledBy.ByPlayer;
        // Dynamic body for real play so physics contacts occur; demo mode uses a kinematic body
        // instead.
        rgb.bodyType = RigidbodyType2D.Dynamic;
        
        // Places the boat behind the origin so that at currentSpeed it reaches y = 0 after
        // TimeBeforeStart; for example, speed 5 and 2 seconds start it at y = -10. SetUpSpeed must
        // therefore run before this.
        var yPos = -currentSpeed * gameController.TimeBeforeStart;
        cachedTransform.position = new Vector2(0, yPos);
        cachedTransform.eulerAngles = Vector3.zero;
        
        TurnOnParticles();
        
        SetAliveStatus(true);
    }

    public void ResetAndStartDemo()
    {
        controlledByStatus = ControlledBy.ByDemo;
        
        ship.localEulerAngles = Vector3.zero;
        shipDown.localEulerAngles = Vector3.zero;
        shipShadow.localEulerAngles = Vector3.zero;
        
        rgb.bodyType = RigidbodyType2D.Kinematic;
        // Drops the first nine queued points, then reads indices 0 and 1, so the queue must hold
        // at least eleven points here or the list calls throw.
        targetPositions.RemoveRange(0, 9);
        
        boatBubblesParticleSystem.Play();

        cachedTransform.position = targetPositions[0];
        // Faces the hull toward the second remaining point, so the boat starts heading along the
        // path.
        var dir = targetPositions[1] - ship.position;
        ship.up = dir;

        SetAliveStatus(true);
    }

    private void SetAliveStatus(bool status)
    {
        IsAlive = status;
        // The emission module is a struct handle, but setting enabled on it still changes the
        // particle system itself.
        var emission = boatBubblesParticleSystem.emission;
        emission.enabled = status;

        boatSprite.enabled = IsAlive;
        boatDownSprite.enabled = IsAlive;
        boatShadowSprite.enabled = IsAlive;

        trailRenderer.enabled = status;
        if (!status)
        {
            boatExplosionParticleSystem.Play();
        }

        // After a respawn or teleport, the trail is hidden briefly so it does not draw a streak
        // from the old position.
        if (IsAlive)
        {
            StartCoroutine(ReswitchTrailAfterOneFrame());
        }
    }

    public void TurnOffParticles()
    {
        boatBubblesParticleSystem.Stop();
    }

    public void TurnOnParticles()
    {
        boatBubblesParticleSystem.Play();
    }

    private IEnumerator ReswitchTrailAfterOneFrame()
    {
        // Keeps the configured trail time, zeroes it for 0.1 seconds so the trail is cleared, then
        // restores it.
        var time = trailRenderer.time;
        trailRenderer.time = 0;
        yield return new WaitForSeconds(0.1f);
        trailRenderer.time = time;
    }

    public void LoadNextDemoPoints(List<Vector3> positions)
    {
        targetPositions.AddRange(positions);
    }

    private void Update()
    {
        // In Police status, speed eases toward zero, losing about deltaTime of its value each
        // frame.
        if (GameController.Instance.CurrentGameStatus == GameStatus.Police )
        {
             currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime);
        }
        
        switch (controlledByStatus)
        {
            case ControlledBy.ByPlayer:
                MovementInGame();
                break;
            case ControlledBy.ByDemo:
                MovementInDemo();
                break;
        }
    }

    private void MovementInGame()
    {
        if (IsAlive)
        {
            // Moves the root along ship.up, because turning is applied only to the child sprites
            // and not to the root.
            cachedTransform.position = cachedTransform.position + ship.up.normalized * currentSpeed * Time.deltaTime;
        }

        if (IsAlive && gameController.CurrentGameStatus == GameStatus.Game)
        {
            angle = HandWheel.CurrentWheelRotation;
            // The rotation is angle × deltaTime × BoatRotationPower around z; for example, wheel
            // 30, delta 0.02 and power 2 turn the boat 1.2 degrees this frame.
            moveRotation = angle * Vector3.forward * Time.deltaTime * gameController.BoatRotationPower;
            Rotate(moveRotation);
        }
    }

    private void Rotate(Vector3 rot)
    {
        // World-space rotation on all three layers keeps the hull, bulk and shadow aligned.
        ship.Rotate(rot, Space.World);
        shipDown.Rotate(rot, Space.World);
        shipShadow.Rotate(rot, Space.World);
    }

    private void MovementInDemo()
    {
        cachedTransform.position = cachedTransform.position + ship.up.normalized * currentSpeed * Time.deltaTime;
        // Indexes the front waypoint every frame, so the queue must not run empty while in demo
        // mode.
        var dir = targetPositions[0] - ship.position;
        // Blends the heading toward the target with t = 5 × deltaTime, about 0.083 at 60 fps,
        // giving a smooth turn instead of a snap.
        ship.up = Vector3.Lerp(ship.up, dir, Time.deltaTime * 5.0f);
        shipDown.eulerAngles = ship.eulerAngles;
        shipShadow.eulerAngles = ship.eulerAngles;

        // Pops the waypoint once the boat is within 0.75 units, so the next point becomes the
        // target.
        if(Vector3.Distance(cachedTransform.position, targetPositions[0]) <= 0.75f)
        {
            targetPositions.RemoveAt(0);
        }
    }

    private void OnCollision(Collision2D other)
    {
        // Ignores all contacts when dead or outside the Game status, so demo runs and post-crash
        // contacts have no effect.
        if (!IsAlive || gameController.CurrentGameStatus != GameStatus.Game)
        {
            return;
        }
        
        if (LayerMask.LayerToName(other.gameObject.layer) == "Coast")
        {
            if (playerShield.IsCoveredByShield)
            {
                // Coast contacts arrive on every stay frame, so the vibration is throttled while
                // the shield soaks them.
                if (Time.time - lastVibrationTime >= 0.05f)
                {
                    MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                    lastVibrationTime = Time.time;
                }

                // The shield only starts subsiding here, and IsCoveredByShield stays true for its
                // one-second fade, so repeated coast contacts in that time do not crash the boat.
                playerShield.SetShieldStatus(false);
            } else
            {
                OnCrashingIntoObject(GameOverReason.CrashedOnCoast);
            }
        }
        
        if (LayerMask.LayerToName(other.gameObject.layer) == "Barrel")
        {
            if (playerShield.IsCoveredByShield)
            {
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                OnDestroyBarrelUsingShield.SafeInvoke();
                playerShield.SetShieldStatus(false);
                // Damage of 100 is passed to the barrel the shield breaks.
                other.gameObject.GetComponentInParent<BarrelController>().PlayerClicked(100);
                soundController.PlayAdditionalSound(AdditionalSoundEnum.BarrelExplosion, 0.5f);
            } else
            {
                OnCrashingIntoObject(GameOverReason.CrashedOnBarrel);
            }
        }

        if (LayerMask.LayerToName(other.gameObject.layer) == "Shield")
        {
            SoundController.Instance.PlayAdditionalSound(AdditionalSoundEnum.ShieldPicked, 0f);
            // Picking up a shield while already shielded raises the extra event before the general
            // pickup event.
            if (playerShield.IsCoveredByShield)
            {
                OnGetShieldUsingShield.SafeInvoke();
            }

            OnGetShield.SafeInvoke();
            playerShield.SetShieldStatus(true);
            // Deactivating the pickup prevents it from being collected twice.
            other.gameObject.SetActive(false);
        }

        if (LayerMask.LayerToName(other.gameObject.layer) == "Anchor")
        {
            SoundController.Instance.PlayAdditionalSound(AdditionalSoundEnum.AnchorPicked, 0f);

            OnGetAnchor.SafeInvoke();
            // Each anchor adds one unit of currency.
            gameController.AddCurrency(1);
            other.gameObject.SetActive(false);
            OnGetAnchorPos.SafeInvoke(other.transform.position);
        }
    }

    public string CurrentTailName
    {
        get{
            return currentTailName;
        }
    }

    void OnTriggerEnter2D(Collider2D other){
        if ( LayerMask.LayerToName(other.gameObject.layer) == "Tail" ){
            // Remembers the name of the last trigger on the "Tail" layer; CurrentTailName stays
            // null until the first one.
            currentTailName = other.name;
        }
    }
    private string currentTailName;

    /// <summary>
    /// Crash sequence: clearing IsAlive stops movement and turning, and zeroing speed keeps the
    /// wreck in place.
    /// </summary>
    private void OnCrashingIntoObject(GameOverReason reason)
    {
        MMVibrationManager.Haptic(HapticTypes.Failure);
        SetAliveStatus(false);
        gameController.EndGameAfterDestroy(reason);
        currentSpeed = 0;
        cameraController.ShakeCamera();
        soundController.PlayAdditionalSound(AdditionalSoundEnum.BoatExplosion, 0.75f);
    }

    public void TurnOffShield()
    {
        playerShield.SetShieldStatus(false);
    }

    public void SetUpSpeed(float speed)
    {
        // This speed drives both movement modes and the start offset computed in ResetAndStart.
        currentSpeed = speed;
    }
}
