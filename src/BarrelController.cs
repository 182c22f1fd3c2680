using System;
using CustomTools.Extensions.Core.Action;
using UnityEngine;

/// <summary>
/// A pooled barrel on the river. Taps and shield rams take its health; at 0 it breaks with its
/// difficulty's effect and goes back to the pool.
/// </summary>
public class BarrelController : MonoBehaviour
{
    public static event Action<BarrelController> OnSpawn;
    public static event Action<BarrelController> OnKilled;
    public static event Action<BarrelController> OnReturnToPool;

    [SerializeField]
    private Difficulty barrelDifficult;
    [SerializeField]
    private int amountOfHealth = 1;

    public Difficulty BarrelDifficult => barrelDifficult;
    public int ID { get; set; }
    public int CurrentAmountOfHealth { get; private set; }

    /// <summary>
    /// Called by the section that placed it: health starts full again, then OnSpawn is raised.
    /// </summary>
    public void Spawn()
    {
        CurrentAmountOfHealth = amountOfHealth;
        OnSpawn.SafeInvoke(this);
    }

    public void PlayerClicked(int damage)
    {
        CurrentAmountOfHealth -= damage;
        if (CurrentAmountOfHealth > 0)
            return;
        OnKilled.SafeInvoke(this);
        // The three destroy effects follow the Difficulty order in EffectType.
        EffectsHolder.Instance.StartEffect(EffectType.EasyBarrelDestroy + (int)barrelDifficult, transform.position);
        ReturnToPool();
    }

    public void ReturnToPool()
    {
        OnReturnToPool.SafeInvoke(this);
        gameObject.SetActive(false);
    }
}
