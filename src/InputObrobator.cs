using UnityEngine;

/// <summary>
/// The screen positions of taps that began this frame, read from Input on access so callers do
/// not depend on update order.
/// </summary>
public class InputObrobator : MonoBehaviour
{
    public static InputObrobator Instance;

    public Vector3[] ClickPositions => Input.GetMouseButtonDown(0) ? new[] { Input.mousePosition } : new Vector3[0];

    private void Awake()
    {
        Instance = this;
    }
}
