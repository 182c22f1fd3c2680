/*
 * Fills one daily bonus card. All three visuals are hidden first. A ship bonus then shows the
 * sprite of the boat with its shipId, and an anchor bonus shows the anchor icon and amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiDailyBonusItem : MonoBehaviour {
    [SerializeField]
    private Text anchorAmount;
    [SerializeField]
    private Image anshorIcon;
    [SerializeField]
    private Image shipImage;

    private DailyBonus currentBonus;

    public void Init(DailyBonus bonus) {
        currentBonus = bonus;

        anchorAmount.gameObject.SetActive(false);
        shipImage.gameObject.SetActive(false);
        anshorIcon.gameObject.SetActive(false);

        // Any other bonus type leaves the card empty.
        switch (bonus.bonusType) {
            case BonusType.Ship:
                shipImage.gameObject.SetActive(true);
                shipImage.sprite = BoatManager.Instanse.GetBoat(bonus.shipId).BoatSprite;
                break;
            case BonusType.Anchor:
                anchorAmount.gameObject.SetActive(true);
                anshorIcon.gameObject.SetActive(true);
                anchorAmount.text = bonus.anchorAmount.ToString();
                break;
        }
    }
}
