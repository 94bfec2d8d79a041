/*
 * Shows the player's coin income per hour and a badge for the purchased double-coins boost. The
 * label stays transparent until the first spell slot holds something other than the empty spell,
 * which is checked at start and on each spell slot update. The text is rebuilt at start, on level
 * completion and once the boost appears. A coroutine polls the saved purchase flag every second
 * until it is set.
 */
using UnityEngine;
using TMPro;
using PathologicalGames;
using System.Collections;
using I2.Loc;
using QuataVik;

public class FarmingLabel : MonoBehaviour
{
    #region REFERENCES
    [SerializeField] TextMeshProUGUI farmingLabel;
    [SerializeField] TextMeshProUGUI x2ActiveLabel;
    [SerializeField] CanvasGroup canvas;
    #endregion

    void Start()
    {
        canvas.alpha = 0;

        GameController.Instance.spellCaster.onSpellSlotsUpdate += UpdateState;
        GameController.Instance.gameLevel.onLevelComplete += UpdateLabel;

        UpdateState();
        UpdateLabel();
        
        StartCoroutine("x2ActiveRoutine");
    }

    private void OnDestroy()
    {
        GameController.Instance.spellCaster.onSpellSlotsUpdate -= UpdateState;
        GameController.Instance.gameLevel.onLevelComplete -= UpdateLabel;
    }
    
    IEnumerator x2ActiveRoutine()
    {
        x2ActiveLabel.gameObject.SetActive(false);

        while (!PersistentDataSync.Instance.GameData().playerData.x2CoinsPurchased)
        {
            yield return new WaitForSeconds(1f);
        }

        x2ActiveLabel.gameObject.SetActive(true);

        UpdateLabel();
    }
    
    void UpdateState()
    {
        string spellId = GameController.Instance.player.data.GetSpellIdAtIndex(0);
        if (spellId != SpellRegistryHelper.GetSpellConfig("EmptySpell").id)
        {
            canvas.alpha = 1;
            // Once shown, the label stops listening, so the later removal of this handler in
            // OnDestroy is a no-op.
            GameController.Instance.spellCaster.onSpellSlotsUpdate -= UpdateState;
        }
    }

    void UpdateLabel()
    {
        int coinsPotionMultiplier = PotionsUpgradeHelper.IsActive("Coins Potion") ? 2 : 1;
        int x2CoinsMultiplier = GameController.Instance.player.data.x2CoinsPurchased ? 2 : 1;

        // Example: 500 per hour with both the coins potion and the boost active gives 500 × 2 × 2
        // = 2000/h.
        double coinPerHour = GameController.Instance.gameLevel.world.FarmingPerHour() * coinsPotionMultiplier * x2CoinsMultiplier;
        farmingLabel.text = "<sprite=\"currencies_60\" name=\"coin\"> " + BigNumberHelper.ToString(coinPerHour) + "/h";
    }
}
