using System;
using CustomTools.Extensions.Core.Action;

/// <summary>
/// Dialog shown when the police have caught the boat; closing it ends the run.
/// </summary>
public class GuiPoliceDialog : GuiBase
{
    public static event Action OnClose;

    public void Close()
    {
        // Hidden at once: a fade-out could be cut short when the game screen around it closes,
        // leaving the dialog to show again on the next game.
        gameObject.SetActive(false);
        OnClose.SafeInvoke();
    }
}
