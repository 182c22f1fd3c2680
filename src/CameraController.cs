using UnityEngine;

/// <summary>
/// Follows the player's boat from offsetY below it, keeping its own z; a shake adds random
/// offsets for shakeTime seconds.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance;

    [SerializeField]
    private float offsetY = 3f;
    [SerializeField]
    private float shakeTime = 0.3f;
    [SerializeField]
    private float shakePower = 0.2f;

    private float shakeTimer;

    private void Awake()
    {
        Instance = this;
    }

    private void LateUpdate()
    {
        var player = GameController.Instance.CurrentPlayer;
        if (player == null)
            return;
        var position = new Vector3(player.transform.position.x, player.transform.position.y + offsetY, transform.position.z);
        if (shakeTimer > 0)
        {
            shakeTimer -= Time.deltaTime;
            position += (Vector3)Random.insideUnitCircle * shakePower;
        }
        transform.position = position;
    }

    public void ShakeCamera()
    {
        shakeTimer = shakeTime;
    }
}
