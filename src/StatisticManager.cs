/*
 * Counts per-run statistics from static events on BarrelController, PlayerController and
 * GameController, and rebroadcasts each running total through its own static events. Live barrels
 * are kept sorted by height with renumbered IDs, so destroying consecutive IDs counts as a streak.
 * A real-time accumulator raises OnSecondTick once per second of wall time while the game runs.
 * Subscriptions last from Awake to OnDestroy, and totals and the barrel list reset on GameEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomTools.Extensions.Core.Action;
using CustomTools.Extensions.Core.Array;
using UnityEngine;

public class StatisticManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one referenced.
    /// </summary>
    public static StatisticManager Instance;
    
    public static event Action<int> OnPointsUpdate;
    public static event Action<int> OnDestroyedAnyObstaclesInRow;
    public static event Action<int> OnDestroyedAnyObstacles;
    public static event Action<int> OnGetShields;
    public static event Action<int> OnGetAnchors;
    public static event Action<int> OnGetShieldUsingShield;
    public static event Action<int> OnDestroyedLightObstacles;
    public static event Action<int> OnDestroyedMediumObstacles;
    public static event Action<int> OnDestroyedHardObstacles;
    public static event Action<int> OnDestroyBarrelWithShield;
    public static event Action OnSecondTick;

    private float points;
    private int anchors;
    private int shields;
    private int shieldUsingShields;
    private int anyObstaclesInRow;
    private int anyObstalces;
    private int lightObstacles;
    private int mediumOnstacles;
    private int hardObstacles;
    private int secondsInGame;
    private int obstaclesWithShield;

    private float accumulator;

    private float lastRealTime;
    private float realTimeErrorAccumulator;
    
    private BarrelController[] barrels = new BarrelController[0];
    private int barrelsCount;
    /// <summary>
    /// ID of the most recently destroyed barrel; 0 after reset, so a first kill of ID 1 starts a
    /// streak of 1.
    /// </summary>
    private int lastKilledId;

    private void Awake()
    {
        Instance = this;
        
        BarrelController.OnSpawn += AddBarrel;
        BarrelController.OnKilled += UpdateDestroyedBarrels;
        BarrelController.OnReturnToPool += RemoveBarrel;
        PlayerController.OnGetShield += UpdateShields;
        PlayerController.OnGetAnchor += UpdateAnchors;
        PlayerController.OnGetShieldUsingShield += UpdateShieldUsingShield;
        PlayerController.OnDestroyBarrelUsingShield += UpdateDestroyedObstaclesWithShield;
        GameController.OnPointsUpdate += UpdatePoints;
    }

    private void OnDestroy()
    {
        BarrelController.OnSpawn -= AddBarrel;
        BarrelController.OnKilled -= UpdateDestroyedBarrels;
        BarrelController.OnReturnToPool -= RemoveBarrel;
        PlayerController.OnGetShield -= UpdateShields;
        PlayerController.OnGetAnchor -= UpdateAnchors;
        PlayerController.OnGetShieldUsingShield -= UpdateShieldUsingShield;
        PlayerController.OnDestroyBarrelUsingShield -= UpdateDestroyedObstaclesWithShield;
        GameController.OnPointsUpdate -= UpdatePoints;
    }
    
    private void ResetOnStart()
    {
        lastKilledId = 0;
        barrelsCount = 0;
        ArrayExtensions.Clear(ref barrels);
    }
    
    private void Start()
    {
        // Listeners run in this order, so the totals reset before the barrel list.
        GameController.Instance.GameEnd.AddListener(ResetStatictic);
        GameController.Instance.GameEnd.AddListener(ResetOnStart);
    }
    
    private void UpdateDestroyedObstaclesWithShield()
    {
        obstaclesWithShield++;
        OnDestroyBarrelWithShield.SafeInvoke(obstaclesWithShield);
    }

    private void UpdatePoints(float point)
    {
        points += point;
        // Listeners get the rounded total; for example, 2.4 plus 0.3 reports 3.
        OnPointsUpdate.SafeInvoke(Mathf.RoundToInt(points));
    }

    private void Update()
    {
        if (GameController.Instance.CurrentGameStatus == GameStatus.Game)
        {
            accumulator += CalculateDelta();
            
            CheckSecond();
        }
    }
    
    private void UpdateShields()
    {
        shields++;
        OnGetShields.SafeInvoke(shields);
    }
    
    private void UpdateAnchors()
    {
        anchors++;
        OnGetAnchors.SafeInvoke(anchors);
    }

    private void UpdateShieldUsingShield()
    {
        shieldUsingShields++;
        OnGetShieldUsingShield.SafeInvoke(shieldUsingShields);
    }

    /// <summary>
    /// IDs are reassigned from barrelsCount downward over the height-sorted array, so the highest
    /// barrel gets the newest ID. For example, barrelsCount 5 with barrels at y = 2, 8 and 5 gives
    /// IDs 3, 5 and 4.
    /// </summary>
    private void AddBarrel(BarrelController barrel)
    {
        barrelsCount++;
        barrel.ID = barrelsCount;
        ArrayExtensions.Add(ref barrels, barrel);
        var copyBarrelById = barrels.OrderBy(controller => controller.transform.position.y).ToList();
        ArrayExtensions.Clear(ref barrels);
        ArrayExtensions.AddRange(ref barrels, copyBarrelById.ToArray());
        var copyId = barrelsCount;
        for (var i = barrels.Length - 1; i >= 0; i--)
        {
            barrels[i].ID = copyId;
            copyId--;
        }
    }

    private void RemoveBarrel(BarrelController barrel)
    {
        ArrayExtensions.Remove(ref barrels, barrel);
    }
    
    private void UpdateDestroyedBarrels(BarrelController barrel)
    {
        anyObstalces++;
        
        // A difficulty outside these three cases still counts toward the overall total.
        switch (barrel.BarrelDifficult)
        {
            case Difficulty.Easy:
                lightObstacles++;
                OnDestroyedLightObstacles.SafeInvoke(lightObstacles);
                break;
            case Difficulty.Normal:
                mediumOnstacles++;
                OnDestroyedMediumObstacles.SafeInvoke(mediumOnstacles);
                break;
            case Difficulty.Hard:
                hardObstacles++;
                OnDestroyedHardObstacles.SafeInvoke(hardObstacles);
                break;
        }

        // A kill whose ID is exactly one above the previous kill extends the streak, and any other
        // kill restarts it at 1; for example, kills 3, 4 and 5 make 3, then 7 makes 1.
        if (lastKilledId == barrel.ID - 1)
        {
            anyObstaclesInRow++;
        } else
        {
            anyObstaclesInRow = 1;
        }

        lastKilledId = barrel.ID;
        
        OnDestroyedAnyObstacles.SafeInvoke(anyObstalces);
        OnDestroyedAnyObstaclesInRow.SafeInvoke(anyObstaclesInRow);
    }

    public void ResetStatictic()
    {
        anyObstaclesInRow = 0;
        shields = 0;
        shieldUsingShields = 0;
        points = 0;
        anyObstalces = 0;
        lightObstacles = 0;
        mediumOnstacles = 0;
        hardObstacles = 0;
        anchors = 0;
        obstaclesWithShield = 0;
    }
    
    private void CheckSecond()
    {
        if (accumulator >= 1f) {
            // Modulo keeps the leftover fraction, and at most one tick fires per frame.
            accumulator %= 1f;
            OnSecondTick.SafeInvoke();
        }
    }
    
    /// <summary>
    /// Returns real time elapsed since the last call, quantized to 0.00001-second steps with the
    /// remainder carried forward and capped at 1 second. For example, 0.0166667 gives 0.01666,
    /// carrying 0.0000067. lastRealTime advances only while the game runs, so the first frame after
    /// other states can add up to the full second.
    /// </summary>
    private float CalculateDelta()
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        float delta = realtimeSinceStartup - lastRealTime;
        realTimeErrorAccumulator += Mathf.Max(0f, delta);
        delta = 1E-05f * (int)(realTimeErrorAccumulator * 100000f);
        realTimeErrorAccumulator -= delta;
        if (delta > 1f) {
            delta = 1f;
        }
        lastRealTime = realtimeSinceStartup;
        return delta;
    }
}
