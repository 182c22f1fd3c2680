using System.Collections;
using CustomTools.Extensions.Core.Array;
using UnityEngine;

/// <summary>
/// Plays pooled copies of the effect prefabs at a point and hides each after effectLifeTime.
/// </summary>
public class EffectsHolder : MonoBehaviour
{
    [System.Serializable]
    public class Effect
    {
        public EffectType Type;
        public ParticleSystem Prefab;
    }

    public static EffectsHolder Instance;

    [SerializeField]
    private Effect[] effects;
    [SerializeField]
    private float effectLifeTime = 1f;

    private ParticleSystem[] pooledEffects = new ParticleSystem[0];

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Reuses an inactive copy of the type's prefab or makes one; the copy keeps the prefab's z.
    /// </summary>
    public void StartEffect(EffectType type, Vector2 position)
    {
        var prefab = effects.Find(effect => effect.Type == type).Prefab;
        var copy = pooledEffects.Find(p => !p.gameObject.activeSelf && p.name.Equals(prefab.name + "(Clone)"));
        if (copy == null)
        {
            copy = Instantiate(prefab);
            ArrayExtensions.Add(ref pooledEffects, copy);
        }
        copy.gameObject.SetActive(true);
        copy.transform.position = new Vector3(position.x, position.y, prefab.transform.position.z);
        copy.Play();
        StartCoroutine(HideAfterLifeTime(copy));
    }

    private IEnumerator HideAfterLifeTime(ParticleSystem copy)
    {
        yield return new WaitForSeconds(effectLifeTime);
        copy.gameObject.SetActive(false);
    }
}
