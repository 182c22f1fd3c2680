/*
 * Chooses one of two GUI panel sets in Awake, destroys the other and activates the chosen one.
 * ScreenOfIphoneX returns false, so the phone set is used.
 */
using UnityEngine;

public class UiMenuManager : MonoBehaviour
{
    [SerializeField] private GuiMainController panelsForPhones;
    [SerializeField] private GuiMainController panelsForIphoneX;

    private static float diagonalInches = -1;
    
    private GuiMainController currentPanels;

    private void Awake()
    {
        SwitchPanels();
    }

    public static bool ScreenOfIphoneX
    {
        get
        {
            return false;
        }
    }

    private void SwitchPanels()
    {
        if (ScreenOfIphoneX)
        {
            currentPanels = panelsForIphoneX;
            if (panelsForPhones != null) Destroy(panelsForPhones.gameObject);
        }
        else
        {
            currentPanels = panelsForPhones;
            if (panelsForIphoneX != null) Destroy(panelsForIphoneX.gameObject);
        }

        // The chosen field must be assigned, since it is activated without a null check.
        currentPanels.gameObject.SetActive(true);
    }
}
