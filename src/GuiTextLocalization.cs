/*
 * Keeps a Text component in the current language. On Start and on each locale change, it applies
 * the locale font, looks up its key and then rebuilds the parent's layout so that sizes follow the
 * new text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiTextLocalization : MonoBehaviour
{
    [SerializeField]
    private string key;
    private Text target;

    public string Key
    {
        get { return key; }
        set { key = value; }
    }

    void Awake()
    {
        LocalizationManager.OnLocalChanged += UpdateLocalization;
    }

    void Start()
    {
        UpdateLocalization();
    }

    void OnDestroy()
    {
        LocalizationManager.OnLocalChanged -= UpdateLocalization;
    }

    public Text Target
    {
        get { return target ?? (target = GetComponent<Text>()); }
    }

    public void UpdateLocalization()
    {
        Target.font = LocalizationFontController.Instance.CurrentFont;
        // An empty key still receives the font but keeps its existing text.
        if (key == string.Empty)
        {
            return;
        }

        Target.text = LocalizationManager.GetText(key);

        LayoutRebuilder.ForceRebuildLayoutImmediate(transform.parent.GetComponent<RectTransform>());
    }
}
