/*
 * Each frame while the game status is Game, this turns every screen click reported by the input
 * singleton into a world point and raycasts there against the serialized layer mask. Every barrel
 * hit gets a tap sound, an effect at the hit point and one point of damage. A barrel whose health
 * reads 1 also gets an explosion sound. A click whose raycast finds nothing spawns a water effect
 * instead. The singletons are cached in Start, so they must exist before this component starts.
 */
using UnityEngine;

public class MouseInputBarrels : MonoBehaviour
{
    [SerializeField]
    private LayerMask layerMask;
    private GameController gameController;
    private InputObrobator inputObrobator;
    private Camera mainCamera;
    private SoundController soundController;
    private EffectsHolder effectsHolder;

    void Start()
    {
        mainCamera = Camera.main;
        gameController = GameController.Instance;
        inputObrobator = InputObrobator.Instance;
        soundController = SoundController.Instance;
        effectsHolder = EffectsHolder.Instance;
    }

    void Update()
    {
        if (gameController.CurrentGameStatus == GameStatus.Game)
        {
            GetPlayerClick();
        }
    }

    private void GetPlayerClick()
    {
        foreach (var click in inputObrobator.ClickPositions)
        {
            var point = mainCamera.ScreenToWorldPoint(click);
            // RaycastAll returns every collider on the mask, so overlapping barrels under one
            // click are all damaged by that click.
            var hits = Physics2D.RaycastAll(point, new Vector3(0, 0, -1), 25, layerMask);

            for (var i = 0; i < hits.Length; i++)
            {
                var barrel = hits[i].transform.GetComponentInParent<BarrelController>();
                if (barrel != null)
                {
                    // Health is read before PlayerClicked(1) is called, so a value of 1 means the
                    // barrel is on its last point as the sound is chosen.
                    if (barrel.CurrentAmountOfHealth == 1)
                    {
                        soundController.PlayAdditionalSound(AdditionalSoundEnum.BarrelExplosion, 0.5f);
                        soundController.PlayAdditionalSound(AdditionalSoundEnum.BarrelTap, 0f);
                    }
                    else
                    {
                        soundController.PlayAdditionalSound(AdditionalSoundEnum.BarrelTap, 0f);
                    }
                    
                    effectsHolder.StartEffect(EffectType.UserClickOnBarrel, hits[i].point);
                    barrel.PlayerClicked(1);
                }
            }

            // A hit on a non-barrel collider on the mask produces neither barrel handling nor the
            // water effect.
            if (hits.Length == 0)
            {
                effectsHolder.StartEffect(EffectType.UserClickOnWater, point);
            }
        }
    }
}
