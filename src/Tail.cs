using System.Collections.Generic;
using System.Linq;
using CustomTools.Extensions.Core.Array;
using UnityEngine;

/// <summary>
/// One pooled river section: places barrels, the shield and anchors on its own points and starts
/// where another section's end point is.
/// </summary>
public class Tail : MonoBehaviour
{
    [SerializeField]
    private Difficulty difficulty;
    [SerializeField]
    private Transform[] barrelPoints;
    [SerializeField]
    private BarrelController[] barrelPrefabs;
    [SerializeField]
    private GameObject shield;
    [SerializeField]
    private GameObject[] anchors;
    [SerializeField]
    private Transform[] policePoints;
    [SerializeField]
    private Transform endPoint;

    public Difficulty Difficulty => difficulty;

    /// <summary>
    /// Shared by all sections. Barrels are root objects, so a section going back to its pool does
    /// not take them along; destroyed ones (after a scene load) are skipped.
    /// </summary>
    private static BarrelController[] pooledBarrels = new BarrelController[0];
    private BarrelController[] placedBarrels = new BarrelController[0];

    private void Awake()
    {
        // A barrel broken or returned anywhere is forgotten, so a reused one is never hidden by
        // the section that placed it before.
        BarrelController.OnReturnToPool += ForgetBarrel;
        HideAll();
    }

    private void OnDestroy()
    {
        BarrelController.OnReturnToPool -= ForgetBarrel;
    }

    private void ForgetBarrel(BarrelController barrel)
    {
        ArrayExtensions.Remove(ref placedBarrels, barrel);
    }

    /// <summary>
    /// Places the current setting's amount of barrels on distinct random points, at most one a
    /// point.
    /// </summary>
    public void Spawn()
    {
        var setting = GameController.Instance.GetCurrentBarrelDifficultSetting();
        var amount = Mathf.Min(Random.Range(setting.MinAmount, setting.MaxAmount + 1), barrelPoints.Length);
        foreach (var point in barrelPoints.OrderBy(p => Random.value).Take(amount))
        {
            var barrelDifficulty = setting.AvailableDifficulties[Random.Range(0, setting.AvailableDifficulties.Count)];
            var barrel = GetPooledBarrel(barrelPrefabs.Find(prefab => prefab.BarrelDifficult == barrelDifficulty));
            barrel.transform.position = point.position;
            ArrayExtensions.Add(ref placedBarrels, barrel);
            barrel.Spawn();
        }
    }

    private static BarrelController GetPooledBarrel(BarrelController prefab)
    {
        var barrel = pooledBarrels.Find(b => b != null && !b.gameObject.activeSelf && b.name.Equals(prefab.name + "(Clone)"));
        if (barrel == null)
        {
            barrel = Instantiate(prefab);
            ArrayExtensions.Add(ref pooledBarrels, barrel);
        }
        barrel.gameObject.SetActive(true);
        return barrel;
    }

    public void SpawnShieldSomeWhere()
    {
        shield.SetActive(true);
    }

    public void SpawnAnchors(int amount)
    {
        foreach (var anchor in anchors.OrderBy(a => Random.value).Take(amount))
        {
            anchor.SetActive(true);
        }
    }

    public void SetTailAfterAnotherTail(Tail other)
    {
        transform.position = other.endPoint.position;
    }

    public List<Vector3> GetPoliceMovementPoints()
    {
        return policePoints.Select(point => point.position).ToList();
    }

    /// <summary>
    /// The lowest placed barrel still on the river, or null when none is left.
    /// </summary>
    public BarrelController GetFirstBarrel()
    {
        return placedBarrels.OrderBy(barrel => barrel.transform.position.y).FirstOrDefault();
    }

    /// <summary>
    /// Returns its barrels to the pool and hides the shield and anchors. A demo section may have
    /// no shield.
    /// </summary>
    public void HideAll()
    {
        foreach (var barrel in placedBarrels.ToArray())
        {
            barrel.ReturnToPool();
        }
        if (shield != null)
            shield.SetActive(false);
        foreach (var anchor in anchors)
        {
            anchor.SetActive(false);
        }
    }

    public void ReturnToPool()
    {
        HideAll();
        gameObject.SetActive(false);
    }
}
