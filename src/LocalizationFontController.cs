using UnityEngine;

public class LocalizationFontController : MonoBehaviour
{
    public static LocalizationFontController Instance;

    [SerializeField]
    private Font cyrillicFont; // for Russian / Ukrainian / BG localization
    [SerializeField]
    private Font latinFont; // for French / German / Italian / Polish /Spainish / Turkey / English

    [SerializeField]
    private Font chineseFont;

    void Awake()
    {
        // Persistent singleton: later copies destroy their own GameObject.
        if (Instance == null) { Instance = this; }
        else if (Instance != this) { Destroy(gameObject); }
        DontDestroyOnLoad(gameObject);
    }

    public Font CurrentFont
    {
        get
        {
            // The Russian setting selects cyrillicFont and the Chinese one chineseFont. Every other
            // language gets latinFont.
            if (LocalizationManager.Instance.LocaleValue.Equals("MS_Settings_Languages_russian"))
            {
                return cyrillicFont;
            }
            else if (LocalizationManager.Instance.LocaleValue.Equals("MS_Settings_Languages_chinese"))
            {
                return chineseFont;
            }
            else
            {
                return latinFont;
            }
        }
    }
}
