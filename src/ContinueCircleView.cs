using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The continue screen's countdown circle.
/// </summary>
public class ContinueCircleView : MonoBehaviour
{
    [SerializeField]
    private Image circle;

    public float FillAmount
    {
        get { return circle.fillAmount; }
        set { circle.fillAmount = value; }
    }
}
