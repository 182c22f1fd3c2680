using UnityEngine;

/// <summary>
/// The tutorial hand; GameController parents it to the first barrel before showing it.
/// </summary>
public class TutorialBarrelHandController : MonoBehaviour
{
    public void Show(Vector3 localPosition)
    {
        gameObject.SetActive(true);
        transform.localPosition = localPosition;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
