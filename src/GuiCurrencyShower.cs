/*
 * Keeps a Text showing the player's currency. It subscribes to GameController's update event in
 * Start and also rereads the amount when enabled or when the app regains focus.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GuiCurrencyShower : GuiBase {
    private Text currencyText;

    protected override void Start() {
        base.Start();

        currencyText = GetComponent<Text>();
        gameController.CurrencyHasBeenUpdated.AddListener(OnCurrencyUpdated);
        OnCurrencyUpdated(gameController.CurrentAmountOfCurrency);
    }

    private void OnCurrencyUpdated(int currencyAmount) {
        currencyText.text = currencyAmount.ToString();
    }


    private void OnEnable()
    {
        // Skipped while gameController is unset, in which case Start does the first read.
        if(gameController != null)
        OnCurrencyUpdated(gameController.CurrentAmountOfCurrency);
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus && gameController != null)
        {
            OnCurrencyUpdated(gameController.CurrentAmountOfCurrency);
        }
    }
}
