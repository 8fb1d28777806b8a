/*
 * Shows the panel and fills it for one card. Item1 carries the per-level defender stats, Item2 the
 * localization keys and per-level unspawn values, and hero supplies the displayed level.
 */
using DFTGames.Localization;
using UnityEngine;
using UnityEngine.UI;

//Panel con las estadisticas de una carta del mazo
public class GeneralPreviewStats : MonoBehaviour
{
    public Image cardImage;
    public Text nameText;
    public Text descriptionText;
    public Text levelText;
    public Text attackTypeText;
    public Text damageText;
    public Text coolDownText;
    public Text rangeText;
    public Text unspawnText;

    public void FillInformation(OwnTuple<DefenderInfos.DefendersInfo, CardLevelController.CardsUpgrades> card, Sprite sprite, HeroCard hero)
    {
        gameObject.SetActive(true);

        // level is used as the row index into upgrades, areasSize and unspawnUpgrade, so it must
        // be in range for each of them or indexing throws.
        int level = CardLevelController.Instance.GetHeroLevel(card.Item2.cardType);
        DefenderInfos.UpgradeDefendersInfo upgrade = card.Item1.upgrades[level];

        cardImage.sprite = sprite;
        nameText.text = LocalizeBase.GetLocalizedString(card.Item2.cardNameLocalizationKey);
        descriptionText.text = LocalizeBase.GetLocalizedString(card.Item2.cardDescriptionLocalizationKey);
        // The shown level comes from hero.cardLevel, not from the index used for the stats.
        levelText.text = hero.cardLevel.ToString();
        attackTypeText.text = LocalizeBase.GetLocalizedString(card.Item2.attackTypeLocalizationKey);
        // Damage of zero or less is shown as "-"; for example, 0 gives "-".
        damageText.text = upgrade.damage <= 0 ? "-" : upgrade.damage.ToString();
        coolDownText.text = upgrade.coolDown.ToString();
        rangeText.text = card.Item1.areasSize[level].areaSize.ToString();
        unspawnText.text = card.Item2.unspawnUpgrade[level].ToString();
    }
}
