/*
 * Runs the endless boat run as a singleton with a GameStatus state machine: None, Demo,
 * Preparation, Game, Police and NotInGame. The run keeps a rolling array of three trail segments
 * taken from a pool matched by name. While the status is Game, Update adds points, and the points
 * set boat speed and trail difficulty; a segment far behind the player is returned to the pool and
 * a new one is chained at the front. Sailing backwards for too long starts a police sequence;
 * other endings come through EndGameAfterDestroy. CurrentPlayer is only created in StartNewDemo,
 * so that must run before StartNewGame or ContinueGame. Best score, currency and the chosen boat
 * persist in PlayerPrefs.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CustomTools.Extensions.Core.Array;
using CustomTools.Extensions.Core.Action;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private AnchorSetting anchorSetting;

    /// <summary>
    /// Set true by StartNewGame and false by ContinueGame, so each run allows exactly one continue.
    /// </summary>
    public bool IsContinueAvailable { get; private set; }
    [SerializeField]
    private float pointsForOneSecond = 10f;
    [SerializeField]
    private float startBoatSpeed = 3.5f;
    [SerializeField]
    private float maxBoatSpeed = 4.5f;
    [SerializeField]
    private float amountOfPointsWhenMaxSpeedReached = 500f;
    [SerializeField]
    public float boatRotationPower = 5f;
    public float BoatRotationPower => boatRotationPower;
    /// <summary>
    /// Read from last to first in GetNextTail, so the last entry whose StartPoints has been reached
    /// wins and the list order matters.
    /// </summary>
    [SerializeField]
    private List<TrailDifficultSetting> trailsDifficulty = new List<TrailDifficultSetting>();
    [SerializeField]
    private List<BarrelDifficultSetting> barrelsDifficulty = new List<BarrelDifficultSetting>();
    [SerializeField]
    private List<ShieldSetting> shieldsDifficulty = new List<ShieldSetting>();
    [SerializeField]
    private List<DemoTail> demoPrefabs = new List<DemoTail>();

    [SerializeField]
    private List<Tail> trailPrefabs = new List<Tail>();

    /// <summary>
    /// Assigned in Awake; if several controllers exist, the last one to wake is the one stored.
    /// </summary>
    public static GameController Instance;
    [SerializeField]
    private PlayerController playerPrefab;
    [SerializeField]
    private Tail startTail;
    [SerializeField]
    private PoliceBoatController policeBoat;
    private PoliceBoatController currentPoliceBoat;

    public static event Action<float> OnPointsUpdate;
    public static event Action OnPoliceDialog;

    public PlayerController CurrentPlayer { get; private set; }

    /// <summary>
    /// Ordered oldest first: index 0 is the segment being left behind and is removed in Update, and
    /// index 1 carries the tutorial hand.
    /// </summary>
    private Tail[] trailsInGame = new Tail[0];
    private DemoTail[] demoTrailsInGame = new DemoTail[0];
    private Vector3[] allPoliceMovementPoints = new Vector3[0];
    public float CurrentAmountOfPoints { get; private set; }
    /// <summary>
    /// The setter writes and logs only when the new value beats the stored one, so assigning a
    /// lower score does nothing.
    /// </summary>
    public int BestAmountOfPoints {
        get { return PlayerPrefs.GetInt("BestPointsAmount", 0); }
        set {
            if (value > BestAmountOfPoints)
            {
                AnalyticsManager.Instance.LogNewHighScore(value);
                PlayerPrefs.SetInt("BestPointsAmount", value);
            }
        }
    }

    private AdManager adManager;

    [NonSerialized]
    public UnityEvent GameEnd = new UnityEvent();
    [NonSerialized]
    public GameStatusChangedEvent GameStatusChanged = new GameStatusChangedEvent();
    [Serializable]
    public class GameStatusChangedEvent : UnityEvent<GameStatus> { }

    public GameStatus CurrentGameStatus { get; private set; }
    [SerializeField]
    private float timeBeforeStart = 3f;
    public float TimeBeforeStart => timeBeforeStart;
    private float timeBeforePolice = 3f;

    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
        // Subscribed once in Awake and removed in OnDestroy, so closing the police dialog always
        // clears any police boat.
        GuiPoliceDialog.OnClose += DestroyPoliceBoat;
        CurrentGameStatus = GameStatus.None;
    }
    void OnDestroy()
    {
        GuiPoliceDialog.OnClose -= DestroyPoliceBoat;
        // The barrel events are subscribed only while the tutorial hand waits, so they are removed
        // here in case the object is destroyed mid-tutorial.
        BarrelController.OnReturnToPool -= DestroyHand;
        BarrelController.OnKilled -= DestroyHand;
    }
    void Start()
    {
        adManager = AdManager.Instance;
        PrespawnGameTailsOnStart();
    }

    #region Game
    public void StartNewGame()
    {
        // Only a new game zeroes the score; ContinueGame keeps the current total, so the run
        // resumes from the same points and speed.
        CurrentAmountOfPoints = 0;
        IsContinueAvailable = true;
        ResetGame();
    }

    public void ContinueGame()
    {
        IsContinueAvailable = false;
        ResetGame();
    }

    public void DestroyPoliceBoat()
    {
        if (currentPoliceBoat != null)
            Destroy(currentPoliceBoat.gameObject);
    }
    
    /// <summary>
    /// Hides the hand and police boat even when a game is already running, then returns early in
    /// that case so trails are not rebuilt mid-run. CurrentPlayer must already exist.
    /// </summary>
    void ResetGame()
    {
        if (tutorialHand != null)
            tutorialHand.Hide();
        DestroyPoliceBoat();
        if(CurrentGameStatus == GameStatus.Game)
            return;
        // Seeds the previous position used by AnalyzePlayerPosition for its first velocity sample.
        prevLoc = CurrentPlayer.transform.position;
        ClearAllTrails();

        // GetNextTail adds to trailsInGame before SpawnNewTail checks the length. The first pass
        // (length 1) places the start tail at the origin, and passes two and three (lengths 2 and
        // 3) chain each tail after the previous one.
        for (int i = 0; i < 3; i++)
        {
            SpawnNewTail();
        }
        CurrentPlayer.SetUpSpeed(startBoatSpeed);
        CurrentPlayer.ResetAndStart();

        StartCoroutine(StartGameCoroutineWithPreparation());
    }

    public void StartNewDemo()
    {
        // A demo cannot interrupt a game or restart itself; the player is created on the first
        // call and reused afterwards.
        if (CurrentGameStatus == GameStatus.Game || CurrentGameStatus == GameStatus.Demo)
            return;
        CurrentGameStatus = GameStatus.Demo;
        if (CurrentPlayer == null)
            InstantiateNewPlayer();
        ClearAllTrails();
        // The first demo tail is spawned with start true, so its movement points are not loaded;
        // only the later tails feed points to the player.
        for (int i = 0; i < 3; i++)
        {
            SpawnNewDemoTail(i == 0);
        }
        CurrentPlayer.SetUpSpeed(startBoatSpeed);
        CurrentPlayer.ResetAndStartDemo();
    }

    /// <summary>
    /// Tails go back to the pool but stay in pooledTails or pooledDemoTails for reuse; only the
    /// in-game arrays are emptied.
    /// </summary>
    void ClearAllTrails()
    {
        for (int i = 0; i < trailsInGame.Length; i++)
        {
            trailsInGame[i].ReturnToPool();
        }
        ArrayExtensions.Clear(ref trailsInGame);
        for (int i = 0; i < demoTrailsInGame.Length; i++)
        {
            demoTrailsInGame[i].ReturnToPool();
        }
        ArrayExtensions.Clear(ref demoTrailsInGame);
    }

    public void ShowLooseScreen()
    {
        // Rounded before storing, so a total of 123.6 is saved as 124, and only if it beats the
        // best score.
        BestAmountOfPoints = Mathf.RoundToInt(CurrentAmountOfPoints);
        GameEnd.Invoke();
    }

    public void EndGameAfterDestroy(GameOverReason reason)
    {
        // Ignored outside Game, so a second call after the run has ended does not log or show the
        // lose screen again.
        if(CurrentGameStatus != GameStatus.Game)
            return;
        backwardTimer = 0;
        ShowLooseScreen();
        CurrentPlayer.SetUpSpeed(0);
        CurrentGameStatus = GameStatus.NotInGame;
        GameStatusChanged.Invoke(CurrentGameStatus);
        AnalyticsManager.Instance.LogGameOver(Mathf.RoundToInt(CurrentAmountOfPoints), reason, CurrentPlayer.CurrentTailName);
    }

    public void EndGameWithPolice()
    {
        if (CurrentGameStatus != GameStatus.Game)
            return;
        // The boat's path is every active trail's police points joined in array order, oldest
        // segment first. The trails' contents are hidden as they are read.
        currentPoliceBoat = Instantiate<PoliceBoatController>(policeBoat);
        ArrayExtensions.Clear(ref allPoliceMovementPoints);
        foreach (var trail in trailsInGame)
        {
            ArrayExtensions.AddRange(ref allPoliceMovementPoints, trail.GetPoliceMovementPoints().ToArray());
            trail.HideAll();
        }
        currentPoliceBoat.InitMovePoints(allPoliceMovementPoints);
        currentPoliceBoat.OnEndMove += PoliceBoatEndMove;
        CurrentPlayer.TurnOffParticles();
        CurrentPlayer.TurnOffShield();
        // Leaving Game stops scoring and backward tracking in Update while the police boat moves.
        CurrentGameStatus = GameStatus.Police;
        backwardTimer = 0;
        GameStatusChanged.Invoke(CurrentGameStatus);
        AnalyticsManager.Instance.LogGameOver(Mathf.RoundToInt(CurrentAmountOfPoints), GameOverReason.CatchedByPoliceman, CurrentPlayer.CurrentTailName);
    }

    void PoliceBoatEndMove()
    {
        // Unsubscribes itself so a later police boat does not trigger this twice. Status becomes
        // NotInGame without GameStatusChanged; listeners hear the end through OnPoliceDialog, and
        // closing that dialog destroys the boat through the Awake subscription.
        currentPoliceBoat.OnEndMove -= PoliceBoatEndMove;
        CurrentGameStatus = GameStatus.NotInGame;
        CurrentPlayer.SetUpSpeed(0);
        OnPoliceDialog.SafeInvoke();
    }

    IEnumerator StartGameCoroutineWithPreparation()
    {
        // During Preparation, Update does no scoring, so the countdown of timeBeforeStart seconds
        // earns no points.
        CurrentGameStatus = GameStatus.Preparation;
        GameStatusChanged.Invoke(CurrentGameStatus);

        yield return new WaitForSeconds(timeBeforeStart);

        SetBarrelTutorialHand();

        CurrentGameStatus = GameStatus.Game;
        GameStatusChanged.Invoke(CurrentGameStatus);
    }

    void SetBarrelTutorialHand()
    {
        // ResetGame has already spawned three trails, so index 1, the second segment, exists here.
        // The hand is parented to that segment's first barrel.
        if (trailsInGame[1] != null)
        {
            tutorialHand.transform.SetParent(trailsInGame[1].GetFirstBarrel().transform);
            tutorialHand.Show(new Vector3(0f, 1.4f, 0f));
            // Each event is removed before it is added, so repeated runs never stack duplicate
            // handlers.
            BarrelController.OnReturnToPool -= DestroyHand;
            BarrelController.OnReturnToPool += DestroyHand;
            BarrelController.OnKilled -= DestroyHand;
            BarrelController.OnKilled += DestroyHand;
        }
    }

    void DestroyHand(BarrelController barrel)
    {
        // Reacts only to the barrel the hand is parented to; other barrels leaving the pool or
        // dying are ignored, and the handlers stay in place until that barrel goes.
        if (barrel.transform.Equals(tutorialHand.transform.parent))
        {
            BarrelController.OnReturnToPool -= DestroyHand;
            BarrelController.OnKilled -= DestroyHand;
            if (tutorialHand != null)
            {
                tutorialHand.Hide();
            }
        }
    }
    #endregion Game

    #region Trail Spawn

    void Update()
    {
        if (CurrentGameStatus == GameStatus.Game)
        {
            // Frame-rate independent: at 10 points per second and 60 fps each frame adds about
            // 0.167. Listeners of OnPointsUpdate get this per-frame increment, not the total.
            CurrentAmountOfPoints += Time.deltaTime * pointsForOneSecond;
            OnPointsUpdate.SafeInvoke(Time.deltaTime * pointsForOneSecond);
            AnalyzePointsAndSetUpSpeed();
            AnalyzePlayerPosition();
            // 1255 is a squared distance, about 35.4 units; removing index 0 and spawning one new
            // tail keeps the count at three.
            if ((trailsInGame[0].transform.position - CurrentPlayer.transform.position).sqrMagnitude > 1255) // удаляем трейл только когда он уже очень далеко
            {
                var trail = trailsInGame[0];
                ArrayExtensions.Remove(ref trailsInGame, trail);
                trail.ReturnToPool();
                SpawnNewTail();
            }
        }
        if (CurrentGameStatus == GameStatus.Demo)
        {
            // The demo uses a squared distance of 625, which is 25 units.
            if ((demoTrailsInGame[0].transform.position - CurrentPlayer.transform.position).sqrMagnitude > 625) // удаляем трейл только когда он уже очень далеко
            {
                var trail = demoTrailsInGame[0];
                ArrayExtensions.Remove(ref demoTrailsInGame, trail);
                trail.ReturnToPool();
                SpawnNewDemoTail(false);
            }
        }
    }

    [SerializeField]
    private TutorialBarrelHandController tutorialHand;

    Vector3 prevLoc;
    float backwardTimer = 0;
    float forwardTimer = 0;
    Vector3 currentVelocity;
    /// <summary>
    /// Negative y velocity counts as sailing backwards. backwardTimer sums backward time and
    /// reaching timeBeforePolice (3 s) calls the police. After 2 s of continuous forward travel,
    /// backwardTimer starts draining back toward 0.
    /// </summary>
    void AnalyzePlayerPosition()
    {
        // Only the sign of the y component matters. Any backward frame resets forwardTimer, so
        // backward time keeps building up unless the boat travels forward for 2 s without a break.
        currentVelocity = (CurrentPlayer.transform.position - prevLoc) / Time.deltaTime;
        if (currentVelocity.y >= 0)
        {
            forwardTimer += Time.deltaTime;
            if(forwardTimer >= 2 && backwardTimer > 0)
            {
                backwardTimer -= Time.deltaTime;
                if (backwardTimer <= 0)
                {
                    forwardTimer = 0;
                    backwardTimer = 0;
                }
            }
        }
        else
        {
            forwardTimer = 0;
            backwardTimer += Time.deltaTime;
            if (backwardTimer >= timeBeforePolice)
            {
                // Both timers are zeroed before the police sequence so a later run starts counting
                // from scratch.
                forwardTimer = 0;
                backwardTimer = 0;
                EndGameWithPolice();
            }
        }
        prevLoc = CurrentPlayer.transform.position;
    }

    private float analyzeSpeed;
    void AnalyzePointsAndSetUpSpeed()
    {
        // Linear ramp between the two speeds. With the defaults, 250 points gives 3.5 + 1.0 × 0.5
        // = 4.0, and 500 points or more gives 4.5.
        analyzeSpeed = startBoatSpeed + (maxBoatSpeed - startBoatSpeed) * Mathf.Clamp(CurrentAmountOfPoints / amountOfPointsWhenMaxSpeedReached, 0f,1f);
        CurrentPlayer.SetUpSpeed(analyzeSpeed);
    }

    void InstantiateNewPlayer()
    {
        CurrentPlayer = Instantiate<PlayerController>(playerPrefab);
    }

    private Tail prevTail;
    private DemoTail prevDemoTail;

    void SpawnNewTail()
    {
        var newTrail = GetNextTail();
        if(trailsInGame.Length <= 1)
        {
            newTrail.transform.position = Vector3.zero;
        }
        else
        {
            newTrail.SetTailAfterAnotherTail(prevTail);
        }

        // Random.Range with integers excludes the upper bound, so the roll is 0 to 100. A Chance
        // of 100 succeeds 100 times in 101. First throws if no shield setting matches the tail's
        // difficulty.
        var chance = UnityEngine.Random.Range(0, 101);
        if (chance < shieldsDifficulty.First(sd => sd.TrailDifficulty == newTrail.Difficulty).Chance)
        {
            newTrail.SpawnShieldSomeWhere();
        }

        int amountOfAnchors = 0;
        // The rolls are chained: a second anchor is only tried after the first succeeds, and a
        // third after the second. With 50 and 50, two or more anchors come up about a quarter of
        // the time.
        if(UnityEngine.Random.Range(0,101) < anchorSetting.OneAnchorChange)
        {
            amountOfAnchors++;
            if(UnityEngine.Random.Range(0,101) < anchorSetting.TwoAnchorsChange)
            {
                amountOfAnchors++;
                if(UnityEngine.Random.Range(0,101) < anchorSetting.ThreeAnchorsChange)
                {
                    amountOfAnchors++;
                }
            }
        }
        if (amountOfAnchors > 0)
            newTrail.SpawnAnchors(amountOfAnchors);

        newTrail.Spawn();
        prevTail = newTrail;
    }

    void SpawnNewDemoTail(bool start)
    {
        var newTrail = GetNextDemoTail();
        if (demoTrailsInGame.Length <= 1)
        {
            newTrail.transform.position = Vector3.zero;
        }
        else
        {
            newTrail.SetTailAfterAnotherTail(prevDemoTail);
        }
        if (!start)
            CurrentPlayer.LoadNextDemoPoints(newTrail.GetDemoMovementPoints());
        newTrail.Spawn();
        prevDemoTail = newTrail;
    }

    DemoTail GetNextDemoTail()
    {
        var nextTrail = SpawnPooledDemoTail(demoPrefabs[UnityEngine.Random.Range(0, demoPrefabs.Count)]);
        ArrayExtensions.Add<DemoTail>(ref demoTrailsInGame, nextTrail);
        return nextTrail;
    }
    
    /// <summary>
    /// Creates two inactive instances of each prefab up front so the first spawns during play can
    /// come from the pool.
    /// </summary>
    void PrespawnGameTailsOnStart()
    {
        for (int i = 0; i < trailPrefabs.Count; i++)
        {
            var newTail = Instantiate<Tail>(trailPrefabs[i]);
            newTail.ReturnToPool();
            var newTail2 = Instantiate<Tail>(trailPrefabs[i]);
            newTail2.ReturnToPool();
            ArrayExtensions.Add(ref pooledTails, newTail);
            ArrayExtensions.Add(ref pooledTails, newTail2);
        }
    }

    Tail GetNextTail()
    {
        Tail nextTrail;
        if (trailsInGame.Length == 0)
        {
            // The first segment of a run is always startTail, whatever the difficulty.
            nextTrail = startTail;
        }
        else
        {
            List<Difficulty> difficulties = new List<Difficulty>();
            for (int i = trailsDifficulty.Count - 1; i >= 0; i--)
            {
                if (CurrentAmountOfPoints >= trailsDifficulty[i].StartPoints)
                {
                    difficulties = trailsDifficulty[i].AvailableDifficulties;
                    break;
                }
            }
            // Sorting by a random key shuffles the list, so taking element 0 picks one allowed
            // difficulty at random. If no entry's StartPoints has been reached, the list stays
            // empty and indexing it throws.
            difficulties = difficulties.OrderBy(e => UnityEngine.Random.Range(0f, 100f)).ToList();
            // A prefab is then picked at random among those with that difficulty.
            var availableTrails = trailPrefabs.Where(trailPrefab => trailPrefab.Difficulty == difficulties[0]).ToList();
            nextTrail = availableTrails[UnityEngine.Random.Range(0, availableTrails.Count)];
        }
        var next = SpawnPooledTrail(nextTrail);
        ArrayExtensions.Add<Tail>(ref trailsInGame, next);
        return next;
    }

    private Tail[] pooledTails = new Tail[0];
    private DemoTail[] pooledDemoTails = new DemoTail[0];

    Tail SpawnPooledTrail(Tail tail)
    {
        for (int i = 0; i < pooledTails.Length; i++)
        {
            // Matches inactive instances by the "(Clone)" suffix Unity gives instantiated objects.
            // This relies on returned tails being inactive; when none matches, a new instance is
            // created and added to the pool.
            if (!pooledTails[i].gameObject.activeSelf && pooledTails[i].name.Equals(tail.name + "(Clone)"))
            {
                pooledTails[i].gameObject.SetActive(true);
                return pooledTails[i];
            }
        }
        var res = Instantiate<Tail>(tail);
        ArrayExtensions.Add<Tail>(ref pooledTails, res);
        return res;
    }

    DemoTail SpawnPooledDemoTail(DemoTail tail)
    {
        for (int i = 0; i < pooledDemoTails.Length; i++)
        {
            if (!pooledDemoTails[i].gameObject.activeSelf && pooledDemoTails[i].name.Equals(tail.name + "(Clone)"))
            {
                pooledDemoTails[i].gameObject.SetActive(true);
                return pooledDemoTails[i];
            }
        }
        var res = Instantiate<DemoTail>(tail);
        ArrayExtensions.Add<DemoTail>(ref pooledDemoTails, res);
        return res;
    }
    #endregion Trail Spawn

    public BarrelDifficultSetting GetCurrentBarrelDifficultSetting()
    {
        // Same last-to-first rule as trail difficulty; returns default(BarrelDifficultSetting)
        // when no StartPoints has been reached yet.
        for (int i = barrelsDifficulty.Count - 1; i >= 0; i--)
        {
            if (CurrentAmountOfPoints >= barrelsDifficulty[i].StartPoints)
            {
                return barrelsDifficulty[i];
            }
        }
        return default(BarrelDifficultSetting);
    }

    #region Currency & Ships

    public int CurrentAmountOfCurrency
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a new player starts with zero
        // currency.
        get { return PlayerPrefs.GetInt(playerCurrencyPrefsKey); }
        private set
        {
            // Each change is saved and then broadcast with the new total.
            PlayerPrefs.SetInt(playerCurrencyPrefsKey, value);
            CurrencyHasBeenUpdated.Invoke(value);
        }
    }
    private const string playerCurrencyPrefsKey = "PlayerCurrency";
    private const string playerBoatPrefsKey = "PlayerBoat";

    public class CurrencyHasBeenChanged : UnityEvent<int> { }
    public class PlayerBoatHasBeenChanged : UnityEvent<Boat> { }
    public CurrencyHasBeenChanged CurrencyHasBeenUpdated = new CurrencyHasBeenChanged();
    public PlayerBoatHasBeenChanged PlayerBoatHasBeenUpdated = new PlayerBoatHasBeenChanged();

    public void AddCurrency(int amount)
    {
        CurrentAmountOfCurrency += amount;
    }

    public void AddShip(int shipNumber)
    {
        BoatManager.Instanse.GetBoat(shipNumber).Unlock();
    }

    /// <summary>
    /// вычет валюты из количества валюты игрока
    /// если валюты не хватает, исключение кинет
    /// </summary>
    public void WithdrawCurrency(int amount)
    {
        if (CurrentAmountOfCurrency < amount)
            throw new Exception("Can`t withdraw: not enough currency");
        CurrentAmountOfCurrency -= amount;
    }

    public bool IsEnoughtCurrency(int amount)
    {
        return CurrentAmountOfCurrency >= amount;
    }

    private int playerBoatNumber;
    public Boat GetPlayerBoat()
    {
        // Boat number 2 is used when no choice is stored. SetBoatAsDefault then saves it and
        // unlocks it, and every call raises PlayerBoatHasBeenUpdated.
        playerBoatNumber = PlayerPrefs.GetInt(playerBoatPrefsKey,2);
        var boat = BoatManager.Instanse.GetBoat(playerBoatNumber);
        SetBoatAsDefault(boat);
        return boat;
    }

    public void SetBoatAsDefault(Boat boat)
    {
        // The boat choice is logged only when the stored number differs. With no stored key the
        // comparison is against 0.
        if(PlayerPrefs.GetInt(playerBoatPrefsKey) != boat.Number)
        {
            AnalyticsManager.Instance.LogBoatChoosed(boat);
        }
        PlayerPrefs.SetInt(playerBoatPrefsKey, boat.Number);
        boat.Unlock();
        PlayerBoatHasBeenUpdated.Invoke(boat);
    }

    #endregion Currency & Ships
} 
