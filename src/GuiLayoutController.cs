/*
 * Forces one immediate layout rebuild of its RectTransform in Start, using the reference cached in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiLayoutController : MonoBehaviour {
    private RectTransform target;

    private void Awake () {
        target = GetComponent<RectTransform>();
    }

    private void Start () {
        LayoutRebuilder.ForceRebuildLayoutImmediate(target);
    }
}
