/// <summary>
/// Screen that pops in and out with a GuiScaleAnimation, which the derived class fetches in Awake.
/// </summary>
public abstract class GuiPopup : GuiBase
{
    protected GuiScaleAnimation guiScaleAnimation;

    public void SetPopupActive(bool status)
    {
        if (status)
        {
            // Activating first runs Awake (which sets guiScaleAnimation) and lets the coroutine start.
            gameObject.SetActive(true);
            guiScaleAnimation.StartAnimation(true);
        }
        else
        {
            guiScaleAnimation.StartAnimation(false, () => gameObject.SetActive(false));
        }
    }
}
