/*
 * Enables the buy-gems button once the highest level reached exceeds 20, re-checking at each level
 * start, and can jump the shop content to half its height.
 */
using UnityEngine;

public class BuyGemsPanel : MonoBehaviour
{
    [SerializeField] RectTransform conrentRTShopView;
    [SerializeField] ScaleDownButton button;
    // Start is called before the first frame update
    void Start()
    {
        button.interactable = false;
        GameController.Instance.gameLevel.onLevelStart += UpdateView;
        UpdateView();
    }

    private void OnDestroy()
    {
        GameController.Instance.gameLevel.onLevelStart -= UpdateView;
    }


    void UpdateView()
    {
        if (GameController.Instance.player.data.highestLevelReached > 20)
        {
            // Nothing here disables it again, so once level 21 is reached it stays on.
            button.interactable = true;
        }
    }
    public void ScrollDownShopView()
    {
        conrentRTShopView.anchoredPosition = new Vector2(conrentRTShopView.anchoredPosition.x, conrentRTShopView.sizeDelta.y / 2);
    }
}
