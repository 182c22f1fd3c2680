using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a finished mission's description. The object stays active so MissionManager can find it;
/// only its panel is shown and hidden.
/// </summary>
public class GuiMissionSucceessPopup : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Text descriptionText;

    public void Show(string description)
    {
        descriptionText.text = description;
        panel.SetActive(true);
    }

    public void Close()
    {
        panel.SetActive(false);
    }
}
