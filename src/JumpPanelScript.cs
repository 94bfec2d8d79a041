/*
 * Offers the player a paid jump several levels ahead. Show computes the target level and, on the
 * first display, prices it, sets the buy button state and bounces the panel in. Affordability also
 * reruns on every level start through the subscription made in Start and removed in OnDestroy. Buy
 * spends the second currency type, writes the new level, restarts the level and calls Hide, which
 * locks the button and animates the panel out in a coroutine.
 */
using DG.Tweening;
using QuataVik;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JumpPanelScript : MonoBehaviour
{
    public CanvasGroup parentCanvas;
    [SerializeField]
    private Image progressBarImage;
    [SerializeField]
    private float progressTimer;
    [SerializeField]
    private ScaleDownButton buyButton;
    [SerializeField]
    private Image buyButtonImage;
    [SerializeField]
    private TextMeshProUGUI jumpLabel;
    [SerializeField]
    private TextMeshProUGUI priceLabel;

    private bool shown;

    private double gemCost;
    private int levelToJump;

    private void Start()
    {
        progressBarImage.transform.localScale = new Vector2(0f, progressBarImage.transform.localScale.y);
        GameController.Instance.gameLevel.onLevelStart += Affordability;
        // Deactivating after subscribing keeps price and button updates coming while the panel is
        // hidden.
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= Affordability;
    }

    /// <summary>
    /// Показывает панель перепрыга уровня
    /// </summary>
    /// <param name="jumpLevels">Количество уровней для перепрыга</param>
    public void Show(int jumpLevels)
    {
        levelToJump = GameController.Instance.player.data.Level + jumpLevels;
        jumpLabel.text = "JUMP to level " + levelToJump.ToString();

        // A repeated call while shown only changes the target and its label, so gemCost and the
        // price stay as they were until the next level start.
        if (!shown)
        {
            shown = true;
            Affordability();
            gameObject.SetActive(true);
            DOTWeenAnimations.ShowBouncingAnimation(parentCanvas, gameObject);
        }  
    }

    public void Hide()
    {
        shown = false;
        // Locked at once so Buy cannot fire again during the 0.4 seconds before the panel
        // deactivates.
        buyButton.interactable = false;
        StartCoroutine(HideRoutine());
    }

    /// <summary>
    /// Проверка возможности купить
    /// </summary>
    private void Affordability()
    {
        // Integer division happens before conversion to double, so level 250 gives 2 and any
        // target below 100 gives 0, which is raised to the minimum of 1 below.
        gemCost = levelToJump / 100;
        if (gemCost < 1)
        {
            gemCost = 1;
        }
        priceLabel.text = Wallet.Instance.GetCurrencyIconAssets60ToString(CurrencyType.Type_2) + " " + gemCost.ToString();

        if (Wallet.Instance.CanAfford(CurrencyType.Type_2, gemCost))
        {
            buyButton.interactable = true;
            buyButtonImage.color = new Color(buyButtonImage.color.r, buyButtonImage.color.g, buyButtonImage.color.b, 1f);
        }
        else
        {
            buyButton.interactable = false;
            buyButtonImage.color = new Color(buyButtonImage.color.r, buyButtonImage.color.g, buyButtonImage.color.b, 0.5f);
        }
    }

    private IEnumerator HideRoutine()
    {
        yield return new WaitForSeconds(0.2f);
        DOTWeenAnimations.HideBouncingAnimation(parentCanvas, this.gameObject, false);
        yield return new WaitForSeconds(0.2f);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Анимация заполнения полоски жизни
    /// </summary>
    private void ProgressBarAnimation()
    {
        // Stretches the bar to full width over progressTimer seconds, then resets it to zero
        // width, hides the panel and starts the level.
        progressBarImage.transform.DOScaleX(1f, progressTimer).OnComplete(delegate ()
        {
            shown = false;
            progressBarImage.transform.localScale = new Vector2(0f, progressBarImage.transform.localScale.y);
            DOTWeenAnimations.HideBouncingAnimation(parentCanvas, gameObject, false);
            GameController.Instance.gameLevel.StartLevel();
        });
    }

    /// <summary>
    /// Покупка перепрыга
    /// </summary>
    public void Buy()
    {
        // When the purchase fails, nothing changes and the panel stays open.
        if (Wallet.Instance.TryPurchase(CurrencyType.Type_2, gemCost))
        {
            GameController.Instance.player.data.Level = levelToJump;
            GameController.Instance.ForceRestartLevel(0.3f);
            Hide();
        }
    }
}
