using UnityEngine;

/// <summary>
/// A horizontal swipe, reported on the frame the pointer is released and read on access so
/// callers do not depend on update order.
/// </summary>
public class SwipeControl : MonoBehaviour
{
    [SerializeField]
    private float minSwipeDistance = 50f;

    private Vector3 startPosition;

    public SwipeDirection Direstion
    {
        get
        {
            var move = Input.mousePosition.x - startPosition.x;
            if (!Input.GetMouseButtonUp(0) || Mathf.Abs(move) <= minSwipeDistance)
                return SwipeDirection.None;
            return move < 0 ? SwipeDirection.Left : SwipeDirection.Right;
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            startPosition = Input.mousePosition;
    }
}
