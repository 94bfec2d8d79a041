/*
 * Shows VIP progress as a masked bar and a count, and unlocks a collect button when the VIP system
 * reports it is full. Collecting raises the VIP level, saves, and queues a reward popup with the
 * coins and gems captured at unlock time. When the VIP system fires its reward event, the bar
 * empties with an animation and the lock panel returns. The view refreshes in Start and after each
 * successful ad.
 */
using DG.Tweening;
using QuataVik;
using System.Collections;
using TMPro;
using UnityEngine;

public class VIPPanelScript : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI progressionLabel = null;
    [SerializeField]
    private RectTransform progression = null;
    [SerializeField]
    private RectTransform progressionMask = null;
    [SerializeField]
    private GameObject lockPanel = null;
    [SerializeField]
    private ScaleDownButton collectButton = null;

    private double coins;
    private int gems;

    private void Start()
    {
        // Both subscriptions are added here and removed in OnDestroy.
        AdsDispenser.Instance.onAdSuccessfullyShown += UpdateView;
        GameController.Instance.vipSystem.onVIPReward += OnVipReward;
        UpdateView();
    }

    private void OnDestroy()
    {
        AdsDispenser.Instance.onAdSuccessfullyShown -= UpdateView;
        GameController.Instance.vipSystem.onVIPReward -= OnVipReward;
    }

    private void UpdateView()
    {
        // Mask width scales with progress: a full width of 400, a requirement of 10 and a
        // progression of 3 give 400 / 10 * 3 = 120.
        progressionMask.sizeDelta = new Vector2(progression.sizeDelta.x / VIPSystem.FillRequirement() * GameController.Instance.vipSystem.Progression(), progressionMask.sizeDelta.y);
        progressionLabel.text = GameController.Instance.vipSystem.Progression() + "/" + VIPSystem.FillRequirement();
        if (GameController.Instance.vipSystem.IsFull())
        {
            UnlockReward();
        }
        else
        {
            LockReward();
        }
    }

    private void UnlockReward()
    {
        lockPanel.SetActive(false);
        // Rewards are cached here because Collect raises the level before the popup shows them.
        coins = GameController.Instance.vipSystem.CoinsReward();
        gems = GameController.Instance.vipSystem.GemsReward();
        collectButton.gameObject.SetActive(true);
    }

    private void LockReward()
    {
        lockPanel.SetActive(true);
        collectButton.gameObject.SetActive(false);
    }

    public void Collect()
    {
        collectButton.gameObject.SetActive(false);
        GameController.Instance.vipSystem.IncreaseLevel();
        PersistentDataSync.Instance.SaveData();
        var vipRewardPopup = NavigationPopup.Instance.AddPopupToQueue("VIPRewardPopup", Priority.ForceShow) as VIPRewardPopup;
        vipRewardPopup.Initialize(coins, gems);
    }

    private void OnVipReward()
    {
        StartCoroutine("ResetProgressionRoutine");
    }

    private IEnumerator ResetProgressionRoutine()
    {
        yield return new WaitForSeconds(.3f);
        progressionLabel.text = string.Empty;
        float deltaTime = 0.05f;
        // The mask shrinks to zero over 0.05 * 50 = 2.5 seconds, and the label comes back only
        // when the tween completes.
        progressionMask.DOSizeDelta(new Vector2(0, progressionMask.sizeDelta.y), deltaTime * 50f).OnComplete(() =>
        {
            progressionLabel.text = GameController.Instance.vipSystem.Progression() + "/" + VIPSystem.FillRequirement();
        });
        // This wait does not await the tween, so the lock panel reappears while the bar is still
        // shrinking.
        yield return new WaitForSeconds(.3f);
        lockPanel.SetActive(true);
        QuataVik.DOTWeenAnimations.BounceAnimation(lockPanel.transform);
    }
}
