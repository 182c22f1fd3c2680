/// <summary>
/// Rate prompt that RateManager opens once; its close button hides it.
/// </summary>
public class GuiRateScreen : GuiBase
{
    public void Close()
    {
        SetActive(false);
    }
}
